/*
 * Counts registered units that are running and raises AchievementCompleteHandler when exactly
 * three are. Units register through RunningUnit.UnitSpawnHandler, and each UnitChangeStateHandler
 * call triggers a recount over the whole list.
 */
using System;
using System.Collections.Generic;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

[Obsolete]
public class RunningUnitsCounter : MonoBehaviour
{
    public static Action AchievementCompleteHandler;
    
    private int runningUnitsCount;

    private List<RunningUnit> runningUnits;

    private void Awake()
    {
        ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>();
        
        runningUnits = new List<RunningUnit>();
        RunningUnit.UnitSpawnHandler += OnUnitSpawn;
        RunningUnit.UnitChangeStateHandler += OnUnitChangeState;
    }
    
    private void OnUnitChangeState()
    {
        CountUnits();
    }

    private void OnUnitSpawn(RunningUnit unit)
    {
        // Units are never removed, so destroyed ones stay in the list; CountUnits skips them.
        runningUnits.Add(unit);
    }

    private void OnDestroy()
    {
        RunningUnit.UnitSpawnHandler -= OnUnitSpawn;
        RunningUnit.UnitChangeStateHandler -= OnUnitChangeState;
    }
    
    private void CountUnits()
    {
        // Recomputed from zero each time, so a unit that has stopped running drops out of the
        // count; a unit's IsRunning changes only on its own behavior events.
        runningUnitsCount = 0;
        foreach (var unit in runningUnits)
        {
            if (unit != null && unit.IsRunning)
            {
                runningUnitsCount++;
            }
        }
        
        // Exact equality: the handler fires on every recount that finds three, possibly more than
        // once, and not at four or more.
        if (runningUnitsCount == 3)
        {
            AchievementCompleteHandler?.Invoke();
        }
    }
}
