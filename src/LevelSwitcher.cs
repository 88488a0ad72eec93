/*
 * Switches the level between two bases in stages. The trigger condition on an even state, or
 * reaching resourceValue1, runs EnableSecond. Reaching resourceValue2 runs EnableFirst, and the
 * trigger on an odd state runs EnableFour. Each transition swaps the active bases and object sets,
 * sends every unit to its new base and increments state. The parity of state decides the next
 * trigger action and where newly spawned upgradables are recorded. The two coroutine transitions
 * also cancel all tasks and give a timed speed bonus behind a screen fade.
 */
using Belmera.Utils.Singleton;
using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Common.Triggers;
using UnityEngine;

public class LevelSwitcher : MonoBehaviour
{
    [SerializeField] Bonus speedBonus;
    [SerializeField] List<GameObject> bases1, bases2;
    [Header("First transition 1->2")]
    [SerializeField] List<GameObject> objects1;
    [SerializeField] private float pauseBeforeTransition1;
    private float pause2;
    [SerializeField] private float pauseAfterSwitchingBase;
    [SerializeField] private float runToNewBaseTime;
    [SerializeField] private ResourceValue resourceValue1;
    [SerializeField] private GameObject blocker1_2;
    [SerializeField] List<GameObject> objects2;

    [Header("Second transition 3->4")]
    [SerializeField] List<GameObject> objects3;
    [SerializeField] List<GameObject> objects4;
    [SerializeField] float pause3, pause4;
    [SerializeField] private GameObject blocker2_1;
    [SerializeField] private BaseTrigger trigger;
    [SerializeField] private ResourceValue resourceValue2;

    [SerializeField] private Animator animator;

    [SerializeField] private Resource resourceFinal;

    /// <summary>
    /// Counts completed transitions from 0. The first trigger therefore runs EnableSecond, and at
    /// state 1 the trigger runs EnableFour.
    /// </summary>
    private int state;

    void Start()
    {
        EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
        UpgradableComponent.SpawnHandler += OnUpgradableSpawned;
    }

    private void OnResourceValueEvent(ResourceValueEvent obj)
    {
        // Both thresholds are checked on every resource event with >=, so each event at or above a
        // threshold starts a new coroutine.
        if (obj.Target.Resource == resourceValue1.Resource && obj.Target.Count >= resourceValue1.Count)
        {
            StartCoroutine(EnableSecond());
        }

        if (obj.Target.Resource == resourceValue2.Resource && obj.Target.Count >= resourceValue2.Count)
        {
            StartCoroutine(EnableFirst());
        }
    }

    private void OnUpgradableSpawned(GameObject obj)
    {
        // On an even state, spawns join objects1, which EnableSecond hides. On an odd state they
        // join objects3, which EnableFour hides. An object already in the list is not added again.
        if (state % 2 == 0)
        {
            if (!objects1.Contains(obj))
                objects1.Add(obj);
        }
        else
        {
            if(!objects3.Contains(obj))
                objects3.Add(obj);
        }
    }

    private void OnLevelConditionEvent(LevelConditionEvent obj)
    {
        if (obj.Target.Trigger == trigger)
        {
            if (state % 2 == 0)
            {
                StartCoroutine(EnableSecond());
            }
            else
            {
                EnableFour();
            }
        }
    }

    private IEnumerator EnableSecond()
    {
        // Only this transition waits before swapping bases; EnableFirst starts swapping at once.
        yield return new WaitForSeconds(pauseBeforeTransition1);
        foreach (var baseGO in bases1)
        {
            if (baseGO != null)
                baseGO.SetActive(false);
        }
        foreach (var baseGO in bases2)
        {
            baseGO.SetActive(true);

        }
        if (blocker1_2)
            blocker1_2.SetActive(false);
        SwitchBaseForAllUnits();
        yield return new WaitForSeconds(pauseAfterSwitchingBase);

        animator.Play("FadeScreen");

        // Tasks are cancelled once the fade has started, and the speed bonus lasts
        // runToNewBaseTime seconds.
        TaskManager.Instance.CancelAll();
        speedBonus.Activate();
        yield return new WaitForSeconds(runToNewBaseTime);

        speedBonus.Deactivate();

        // The context menu hears of the base change only after the speed bonus ends, and
        // FindObjectOfType needs one to exist in the scene.
        FindObjectOfType<Level.ContextMenu.ContextMenu>().BaseChanged();

        foreach (var go in objects1)
        {
            if(go!=null)
                go.SetActive(false);
        }

        foreach (var go in objects2)
        {
            go.SetActive(true);

        }
        // state rises only at the end, after the object sets are swapped.
        state++;

        animator.Play("UnFadeScreen");
    }

    private IEnumerator EnableFirst()
    {
        foreach (var baseGO in bases2)
        {
            if (baseGO != null)
                baseGO.SetActive(false);
        }
        foreach (var baseGO in bases1)
        {
            if (baseGO != null)
                baseGO.SetActive(true);
        }

        if (blocker2_1)
            blocker2_1.SetActive(false);
        SwitchBaseForAllUnits();
        yield return new WaitForSeconds(pauseAfterSwitchingBase);

        animator.Play("FadeScreen");

        TaskManager.Instance.CancelAll();
        speedBonus.Activate();
        yield return new WaitForSeconds(runToNewBaseTime);

        speedBonus.Deactivate();
        FindObjectOfType<Level.ContextMenu.ContextMenu>().BaseChanged();
        foreach (var go in objects2)
        {
            if (go != null)
            {
                try
                {
                    go.SetActive(false);
                }
                catch
                {
                    Debug.Log("Err");
                }
            }
        }

        foreach (var go in objects1)
        {
            if(go!=null)
                go.SetActive(true);
        }
        state++;
        animator.Play("UnFadeScreen");
        // After returning to the first base, one resourceFinal is saved if it is assigned.
        if(resourceFinal)
            ResourceMarket.SaveResource(resourceFinal, 1);
    }

    /// <summary>
    /// Runs in a single call with no fade, task cancel or speed bonus. It swaps bases, switches
    /// units, hides objects3 and shows objects4.
    /// </summary>
    private void EnableFour()
    {
        foreach (var baseGO in bases2)
        {
            if (baseGO != null)
                baseGO.SetActive(false);
        }
        foreach (var baseGO in bases1)
        {
            baseGO.SetActive(true);
        }

        var switchBases = FindObjectsOfType<SwitchBaseComponent>();
        foreach (var switchBase in switchBases)
        {
            switchBase.SwitchBase();
        }

        foreach (var go in objects3)
        {
            go.SetActive(false);
        }

        foreach (var go in objects4)
        {
            if(go!=null)
                go.SetActive(true);
        }
        state++;
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so units on inactive objects are not
    /// switched.
    /// </summary>
    private void SwitchBaseForAllUnits()
    {
        var switchBases = FindObjectsOfType<SwitchBaseComponent>();
        foreach (var switchBase in switchBases)
        {
            switchBase.SwitchBase();
        }
    }

    private void OnDestroy()
    {
        // Instance may be null during teardown, hence the null-conditional calls. The static
        // SpawnHandler must be unsubscribed, or it keeps referencing this destroyed object.
        EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
        UpgradableComponent.SpawnHandler -= OnUpgradableSpawned;
    }
}
