/*
 * Gives an animal a jump: Act spends 10 endurance, fires the "jump" animator trigger and sets the
 * body's velocity to an up-and-forward vector. AbilityStart registers the ability as its own
 * activator, and UpdateLevel picks the player's multiplier by level.
 */
using UnityEngine;

public class JumpAbility : ActiveAbility {

    Rigidbody rb;
    public float jumpHeight = 5;
    public float jumpLength = 3;

    public float jumpMultiplier = 1;

    MoveAbility moveAbility;
    Endurance endurance;

    public float[] perLevelMultiplier;

    public override void AbilityStart()
    {
        base.AbilityStart();
        rb = animal.GetComponent<Rigidbody>();
        moveAbility = GetAbility<MoveAbility>();
        endurance = GetAbility<Endurance>();
        AddActivator(this);
    }

    public override void Act()
    {
        base.Act();
        endurance.Value -= 10;
        animal.animator.SetTrigger("jump");
        // With height 5, length 3 and multiplier 1, the body gets 5 up plus 3 along its forward
        // direction.
        rb.velocity = (Vector3.up * jumpHeight + animal.transform.forward * jumpLength) * jumpMultiplier;
    }

    public override void UpdateLevel()
    {
        base.UpdateLevel();
        if (playerAbility && perLevelMultiplier != null && perLevelMultiplier.Length > 0)
        {
            // level is used directly as an index, so it must lie inside perLevelMultiplier.
            jumpMultiplier = perLevelMultiplier[level];
        }
    }
}
