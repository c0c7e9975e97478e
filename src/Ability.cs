/*
 * Switches an ability on or off from a list of deactivator objects, so it is active only while
 * that list is empty. AbilityAwake sets the menu and player flags and creates the list.
 * AbilityStart marks the ability initialized and applies the first state. Adding or removing a
 * deactivator recomputes the state, and ChangeState runs only when the state flips. ChangeState
 * may toggle the GameObject and then calls the OnActivate or OnDeactivate hook.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ability : MonoBehaviour
{
    [HideInInspector]
    public Animal animal;
    [HideInInspector]
    public bool playerAbility;
    public bool inMenu;

    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public bool active;

    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public List<Object> deactivators;
    bool initialized;

    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public int level;

    [Header("Ability")]
    public bool disableAbilityItself = true;

    public virtual void AbilityAwake()
    {
        // Scene index 0 counts as the menu. This class sets inMenu to true here and in OnActivate
        // and never sets it back to false.
        if (Application.loadedLevel == 0)
        {
            inMenu = true;
        }

        if (animal == Player.Instance)
        {
            playerAbility = true;
        }
        // AbilityAwake must run before AbilityStart, AddDeactivator or RemoveDeactivator, because
        // all of them read this list.
        deactivators = new List<Object>();
    }

    public virtual void AbilityStart()
    {
        initialized = true;
        CheckState();
        ChangeState();        
    }

    public void ForceStart()
    {
        // The initialized guard lets other code start an ability early without AbilityStart
        // running twice.
        if (!initialized)
        {
            AbilityStart();
        }
    }

    protected virtual void OnEnable()
    {
        // Enable and disable callbacks do nothing before AbilityStart, so AbilityStart is what
        // applies the first state.
        if (initialized)
        {
            CheckState();
            ChangeState();
        }
    }

    protected virtual void OnDisable()
    {
        if (initialized)
        {
            active = false;
            OnDeactivate();
        }
    }

    protected virtual void OnActivate()
    {
        if (Application.loadedLevel == 0)
        {
            inMenu = true;
        }

        if (inMenu)
        {
            return;
        }
    
    }

    protected virtual void OnDeactivate()
    {
        if (inMenu)
        {
            return;
        }
    }

    protected virtual void CheckState()
    {
        // One entry is enough to turn the ability off. With two deactivators, both must be removed
        // before it turns back on.
        active = deactivators.Count == 0;
    }

    protected virtual void UpdateState()
    {
        bool was = active;
        CheckState();
        // Only a real change calls ChangeState. Adding a second deactivator while already inactive
        // fires no hook.
        if (active != was)
        {
            ChangeState();
        }        
    }

    protected virtual void ChangeState()
    {
        if (disableAbilityItself)
        {
            gameObject.SetActive(active);
        }

        if (active)
        {
            OnActivate();
        }
        else
        {
            OnDeactivate();
        }
    }

    public void AddDeactivator(Object deactivator)
    {
        // Duplicates are ignored, so an object counts once and a single RemoveDeactivator clears
        // it.
        if (!deactivators.Contains(deactivator))
        {
            deactivators.Add(deactivator);
            UpdateState();            
        }
    }

    public bool RemoveDeactivator(Object deactivator)
    {
        // UpdateState runs even when nothing was removed, but ChangeState still runs only when the
        // state changes.
        bool removed = deactivators.Remove(deactivator);
        UpdateState();
        return removed;   
    }

    public virtual void Act()
    {

    }

    
    public T GetAbility<T>() where T : Ability
    {
        return animal.GetAbility<T>();
    }

    public virtual bool CheckItem(GameObject item)
    {
        return true;
    }

    public virtual void UncheckItem(GameObject item)
    {
        
    }

    public virtual void UpdateLevel()
    {
    }
    protected virtual void OnDestroy()
    {
        
    }

    


}
