/*
 * Runs breeding and raising of young. CheckItem registers a Home object as an activator when an
 * active ally without ChildAbility exists. Act moves a random such ally to the home and starts a
 * coroutine that locks movement, plays effects and fades, spawns young, removes that ally from the
 * allies and pays money. Counts of young and the positions of grown young are stored under
 * PlayerPrefs keys and rebuilt in AbilityStart. Fed counts feedings and grows every young on the
 * third one, while AllDie destroys the young and their mother.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MakeChildAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;

    public GameObject effectCamera;

    public StatBar childsTimerBar;

    GetAllysAbility getAllysAbility;

    MoveAbility moveAbility;

    Transform home;

    List<ChildAbility> childs;

    List<GrownChild> grownChilds;

    public int childsCount;

    public int childsPerBirth = 1;

    public class GrownChild
    {
        public ChildAbility child;
        public Vector3 position;

        public GrownChild(ChildAbility _child, Vector3 _position)
        {
            child = _child;
            position = _position;
        }
    }

    public override void AbilityStart()
    {
        base.AbilityStart();

        // In scene 0 the method returns before the lists are created or the collider registration
        // happens.
        if (Application.loadedLevel == 0)
        {
            return;
        }

        childs = new List<ChildAbility>();
        grownChilds = new List<GrownChild>();

        triggerCollider.itemCheckers.Add(this);
        getAllysAbility = GetAbility<GetAllysAbility>();
        moveAbility = GetAbility<MoveAbility>();        

        // A missing key reads as 0, so a fresh game restores no young.
        childsCount = PlayerPrefs.GetInt("childsCount");

        for (int i = 0; i < childsCount; i++)
        {
            // Restored young get no parentFemale. MakeChild adds each child as a deactivator of
            // this ability.
            ChildAbility ch = MakeChild(null);            
            ch.animal.transform.position = ch.animal.transform.position.RandomizeXZ(1);
        }

        foreach (ChildAbility chld in childs)
        {            
            chld.ForceStart();
        }
        LoadGrownsChilds();

        // LoadGrownsChilds also fills childs through MakeChild, so this runs whenever any saved
        // young or grown young exist. StartGrowUp then grows them all and empties the list.
        if (childs.Count > 0)
        {
            StartGrowUp();
        }
    }

    
    public override void Act()
    {
        base.Act();

        // The first activator is taken as home. A non-GameObject would give null here and throws
        // when .transform is read.
        home = (activators[0] as GameObject).transform;

        // A candidate female is an active ally that has no ChildAbility.
        AllyAbility female = getAllysAbility.allies.FindAll(a => a.gameObject.activeSelf && a.GetAbility<ChildAbility>() == null).RandomItem();
        if (female == null || home == null)
        {
            ClearActivators();            
            return;
        }
        female.animal.transform.position = home.position;        

        // This ability stays its own activator during the coroutine, and the coroutine's final
        // loop drains it.
        AddActivator(this);
        StartCoroutine(MakeChildCoroutine(female));        
        
    }

    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("Home") && getAllysAbility.allies.Count > 0)
        {
            // check if there is a female somewhere
            bool hasFemale = false;
            // The scan stops at the first ally that exists, is active and has no ChildAbility.
            foreach (AllyAbility v in getAllysAbility.allies) 
            {
                AllyAbility a = v.GetAbility<AllyAbility>();
                ChildAbility ch = v.GetAbility<ChildAbility>();
                if (a == null)
                {
                    continue;
                }
                if (!a.gameObject.activeSelf)
                {
                    continue;
                }
               if (ch != null)// is the female free
                {
                    continue;
                }
                hasFemale = true;
                break;
                
            }
            
            if (hasFemale)
            {
                Mission.Progress(TaskType.MoveFemaleToHome,1);
                AddActivator(item);
            }
        }        
        // The method returns false in every case, even after registering the Home object.
        return false;        
    }

    public void Restart()
    {
        // Only the three counters are zeroed. The grownChild_ strings stay, but LoadGrownsChilds
        // reads none while grownChildsCount is 0.
        PlayerPrefs.SetInt("alliesCount",0);
        PlayerPrefs.SetInt("childsCount", 0);
        PlayerPrefs.SetInt("grownChildsCount",0);
    }

    public override void UncheckItem(GameObject item)
    {
        base.UncheckItem(item);
        
        if (item.CompareTag("Home"))
        {
            RemoveActivator(item);
        }
    }
    



    IEnumerator MakeChildCoroutine(AllyAbility female)
    {        
        animal.transform.LookAt(female.transform.position.XZ(animal.transform.position));

        moveAbility.AddDeactivator(this);
        button.gameObject.SetActive(false);
        female.GetAbility<PathFindAbility>().target = animal.transform;
        female.AddDeactivator(this);

        effectCamera.SetActive(true);
        Instantiate(GamePrefabs.Instance.makeChildParticles, female.animal.transform.position, Quaternion.identity);


        // The coroutine waits about 2 seconds frame by frame, fades to black, waits 4 seconds,
        // then fades back.
        float finish = Time.time + 2;
        while (finish > Time.time)
        {
            yield return 0;
        }
        UIController.Instance.FadeTo(Color.black,1);

        yield return new WaitForSeconds(4);

        UIController.Instance.FadeTo(Color.clear, 1);

        // Random.Range over ints excludes the maximum, so a birth makes 1 to childsPerBirth young.
        int childsCount = UnityEngine.Random.Range(1 , childsPerBirth + 1);
        for (int i = 0; i < childsCount; i++)
        {
            MakeChild(female);
        }
        // The saved count covers every young in the list, including any from earlier births.
        PlayerPrefs.SetInt("childsCount", childs.Count);

        if (female!=null)
        {
            getAllysAbility.allies.Remove(female);
            // Each birth removes one ally and saves the lowered count.
            getAllysAbility.alliesCount--;
            PlayerPrefs.SetInt("alliesCount", getAllysAbility.alliesCount);
        }
        LANRIDOR.GameManager.Instance.AddMoney(100);
        moveAbility.RemoveDeactivator(this);
        // The loop removes activators until the list is empty, including the Home object and this
        // ability.
        while (activators.Count > 0) 
        {
            RemoveActivator(activators[0]);
        }
        
        effectCamera.SetActive(false);

        childsTimerBar.gameObject.SetActive(true);

        Mission.Progress(TaskType.MakeAChild, 1);        
    }

    public void LoadGrownsChilds()
    {
        // Entries are read from keys grownChild_0 up to grownChild_(count - 1).
        int grownC = PlayerPrefs.GetInt("grownChildsCount");
        for (int i = 0; i < grownC; i++)
        {
            string savedPosition = PlayerPrefs.GetString("grownChild_" + i);
            Vector3 position = savedPosition.Vector3FromString();
            ChildAbility ch = MakeChild(null);
            ch.ForceStart();
            ch.animal.transform.position = position;
            GrownChild n = new GrownChild(ch, position);
            grownChilds.Add(n);
            ch.GrowUp();
        }
    }

    public void AddGrownChild(ChildAbility grownChild)
    {
        // The new count is the saved count plus one. The loop then rewrites every index from
        // grownChilds, so the list must hold at least that many entries. With 2 saved and one
        // added, indices 0 to 2 are written.
        int grownC = PlayerPrefs.GetInt("grownChildsCount") + 1;
        GrownChild n = new GrownChild(grownChild, grownChild.animal.transform.position);
        grownChilds.Add(n);

        PlayerPrefs.SetInt("grownChildsCount", grownC);

        for (int i = 0; i < grownC; i++)
        {
            // "G4" keeps four significant digits per component, so 123.456 becomes 123.5.
            PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString("G4"));            
        }
    }

    /// <summary>
    /// Only the first matching entry is removed. Indices 0 to Count-1 are rewritten using the
    /// default ToString format, and the key one past the new count is left as it was.
    /// </summary>
    public void RemoveGrownChild(ChildAbility grownChild)
    {
        for (int i = 0; i < grownChilds.Count; i++)
        {
            if (grownChilds[i].child == grownChild)
            {
                grownChilds.RemoveAt(i);
                break;
            }
        }        

        PlayerPrefs.SetInt("grownChildsCount", grownChilds.Count);

        for (int i = 0; i < grownChilds.Count; i++)
        {            
            PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
        }
    }

    ChildAbility MakeChild(AllyAbility female )
    {
        // Each young spawns 0.1 above RandomizeXZ(1) applied to the animal's position.
        GameObject childBot = Instantiate(GamePrefabs.Instance.childBot, animal.transform.position.RandomizeXZ(1) + Vector3.up * 0.1f, Quaternion.identity);
        Animal chl = childBot.GetComponent<Animal>();
        ChildAbility child = chl.GetAbility<ChildAbility>();
        childs.Add(child);
        // home is null on load, because only Act assigns it.
        child.home = home;
        if (female != null)
        {
            child.parentFemale = female.animal;
        }
        child.parent = this;
        AddDeactivator(child);
        return child;
    }

    int feedTimes = 0;

    /// <summary>
    /// Every feeding resets childsBirthTime for all young to the current time. The first two calls
    /// only do that, and the third grows them all and resets the counter.
    /// </summary>
    public void Fed()
    {
        feedTimes++;
        foreach (ChildAbility child in childs) 
        {
            child.childsBirthTime = Time.time;
        }

        if (feedTimes > 2)
        {
            feedTimes = 0;
            AllGrowUp();
        }        
    }

    /// <summary>
    /// Grown young are saved as grown, but unlike in StartGrowUp they are not made allies here.
    /// </summary>
    public void AllGrowUp()
    {
        foreach (ChildAbility child in childs)
        {
            child.GrowUp();
            AddGrownChild(child);            
        }
        childs.Clear();
        PlayerPrefs.SetInt("childsCount", 0);
        Mission.Progress(TaskType.GrowAChild,1);
        childsTimerBar.gameObject.SetActive(false);        
        
    }

    public void StartGrowUp()
    {        
        foreach (ChildAbility child in childs)
        {
            
            child.GrowUp();
            AllyAbility ally = child.GetAbility<AllyAbility>();
            if (ally != null)
            {
                ally.ForceStart();
                // Young already recorded as grown are grown again but are not added as allies.
                if (!grownChilds.Exists(o => o.child == child))
                {
                    ally.SetAlly(this.animal);
                    getAllysAbility.allies.Add(ally);
                }
            }          
            
        }
        childs.Clear();
        childsTimerBar.gameObject.SetActive(false);
    }

    public void AllDie()
    {
        // This needs at least one young whose parentFemale is set, and only the first young's
        // mother is removed and destroyed.
        getAllysAbility.allies.Remove(childs[0].parentFemale.GetAbility<AllyAbility>());
        Destroy(childs[0].parentFemale.gameObject);
        foreach (ChildAbility child in childs)
        {
            // Each young takes 100000 damage with the true flag before its map mark and object are
            // destroyed.
            child.animal.GetAbility<Health>().ApplyDamage(100000f, true);
            Destroy(child.animal.mapMark);
            Destroy(child.gameObject);
        }
        childs.Clear();
        PlayerPrefs.SetInt("childsCount", 0);
        LANRIDOR.GameManager.Instance.ShowInfo("All your childs starved to death.");
        MissionManager.Instance.Reset();
        childsTimerBar.gameObject.SetActive(false);
    }

    
    
    
    

}
