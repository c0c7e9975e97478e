/*
 * Lets an animal pick up food inside its trigger, carry it at the mouth, and drop it or feed it to
 * young. CheckItem takes the first piece of food small enough as the target and registers it as an
 * activator. It also collects active young when MakeChildAbility is present, and UncheckItem
 * undoes both and rescans the trigger. Act toggles between grabbing and releasing, and it turns
 * AttackAbility off while food is carried. Update puts attack back once the mouth is empty and
 * picks the feed or release button sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrabAbility : ActiveAbility
{
    [Header("Grab")]

    public PlayerTriggerCollider triggerCollider;

    [ColorBackground(ColorBackground.ColorType.ModelDependent)]
    public Transform mouth;

    public UnityEngine.UI.Image buttonImage;

    public Sprite grabSprite;
    public Sprite releaseSprite;
    public Sprite feedSprite;
    EatAbility eatAbility;

    AttackAbility attackAbility;
    MakeChildAbility makeChildAbility;
    List<ChildAbility> childs;
    Food food;

    public Food foodInMouth;

    public override void AbilityStart()
    {
        base.AbilityStart();         
        eatAbility = GetAbility<EatAbility>();
        attackAbility = GetAbility<AttackAbility>();
        triggerCollider.itemCheckers.Add(this);

        makeChildAbility = GetAbility<MakeChildAbility>();
        if (makeChildAbility !=null)
        {
            // The list exists only when MakeChildAbility is present, so the feeding and young checks
            // test makeChildAbility first.
            childs = new List<ChildAbility>();
        }
    }

    public override void Act()
    {
        base.Act();
        // foodInMouth decides the branch. Null means grab the current target; anything else means
        // release what is carried.
        if (foodInMouth == null)
        {
            if (food != null)
            {
                foodInMouth = food;
                // The attack ability is turned off while carrying, with this grab ability as the
                // deactivator.
                attackAbility.AddDeactivator(this);
                if (attackAbility.enemyHealthBar != null)
                {
                    attackAbility.enemyHealthBar.gameObject.SetActive(false);
                }
                // Parenting the food to the mouth at zero local offset and identity rotation makes
                // it follow the mouth. SetTrigger gets true while carried and false on release.
                foodInMouth.transform.parent = mouth;
                foodInMouth.transform.localPosition = Vector3.zero;
                foodInMouth.transform.localRotation = Quaternion.identity;
                foodInMouth.SetTrigger(true);

                if (playerAbility)
                {
                    buttonImage.sprite = releaseSprite;
                }
            }            
        }
        else
        {
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;

                if (makeChildAbility != null && childs.Count > 0)
                {
                    // Feeding moves the carried food to the fixed point (0, -9999, 0) instead of
                    // dropping it at the mouth, then counts one feeding through Fed.
                    foodInMouth.transform.position = Vector3.down * 9999;
                    makeChildAbility.Fed();
                }
            }

            foodInMouth.SetTrigger(false);
            foodInMouth.transform.parent = null;
            // Release removes the food object as a deactivator. The entry that uses this ability
            // itself is removed by Update or UncheckItem once the mouth is empty.
            attackAbility.RemoveDeactivator(foodInMouth);
            foodInMouth = null;           

            // Rescans objects still inside the trigger so a new target is found without them
            // having to re-enter. The scan stops once a food target is set.
            foreach (GameObject collidedObject in triggerCollider.collidedObjects) 
            {
                if (CheckItem(collidedObject) && food != null)
                {
                    break;
                }
            }            
        }
    }

    protected override void Update()
    {
        base.Update();

        // Each frame with an empty mouth, this ability is removed from attack's deactivators. When
        // it is not listed, the call changes nothing.
        if (foodInMouth == null)
        {
            attackAbility.RemoveDeactivator(this);
        }
        else
        {
            if (makeChildAbility != null && childs.Count > 0)
            {
                buttonImage.sprite = feedSprite;
            }
            else
            {
                buttonImage.sprite = releaseSprite;
            }
        }
    }

    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("food"))
        {
            // Only the first acceptable food becomes the target. Later food items are still added
            // as activators while food stays unchanged.
            if (food == null)
            {
                food = Food.Check(item);
                // Food more than 3 units of size larger than the animal is rejected. For an animal
                // of size 2, food of size 5.5 gives 2.5 > 2 and is rejected, while food of size 5
                // gives 2 and is kept.
                if (food.size - 3f > animal.size)
                {
                    food = null;
                    return false;
                }
            }            
            AddActivator(item);
        }
        else
        if (item.CompareTag("ally"))
        {
            Animal chkItm = item.GetComponent<Animal>();
            if (chkItm != null)
            {
                ChildAbility ch = chkItm.GetAbility<ChildAbility>();

                if (ch != null && makeChildAbility != null)
                {
                    // Only young whose object is active count as feedable, each listed once.
                    if (ch.gameObject.activeSelf && !childs.Contains(ch))//grown
                    {
                        childs.Add(ch);
                    }
                }
            }
        }
                
        // Items that are not rejected above return whatever the base returns, which is true in
        // Ability.
        return base.CheckItem(item);
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("ally"))
        {
            Animal chkItm = item.GetComponent<Animal>();
            if (chkItm != null)
            {
                ChildAbility ch = chkItm.GetAbility<ChildAbility>();

                if (ch != null && makeChildAbility != null)
                {
                    // The young is removed whether or not its object is still active.
                    childs.Remove(ch);
                }
            }
        }


        if (RemoveActivator(item))
        {
            // With no current target this returns early, which also skips the attack cleanup and
            // base.UncheckItem below.
            if (food == null)
            {
                return;
            }
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;
            }
            // Any departing activator clears the target, not only the one that was the target. The
            // rescan then picks the first acceptable food still in the trigger.
            food = null;
        
            // check again
            foreach (GameObject collidedObject in triggerCollider.collidedObjects)
            {
                if (CheckItem(collidedObject) && food != null)
                {
                    break;
                }
            }
        }

        if (foodInMouth == null)
        {
            attackAbility.RemoveDeactivator(this);
        }
        
        base.UncheckItem(item);
    }
    


}
