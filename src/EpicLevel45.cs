/*
 * Runs a repeating boss cycle. It picks a random active jackal, puts it in the prepare state and
 * waits castTime. If the jackal is still active, it is set idle and a desert storm starts, runs
 * for stormTime and pauses for timeBetweenStorms before the next cast. Jackals found inactive are
 * removed from the list, so the cycle ends once none remain. Waits use scaled game time.
 */
using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Audio;
using Belmera.Game.LevelObject;
using UnityEngine;

public class EpicLevel45 : MonoBehaviour
{
    [SerializeField] private List<LevelObject> jackals;
    [SerializeField] private string prepareAnubisState;
    [SerializeField] private string idleAnubisState;


    [Space(2f)][SerializeField] private LevelObject desertStorm;
    [SerializeField] private string stormStartState;
    [SerializeField] private string stormStopState;
    [SerializeField] private float stormTime;

    [SerializeField] private float castTime;

    [SerializeField] private float timeBetweenStorms;

    public int NextJackalIndex
    {
        get => nextJackalIndex;
        // Clamped to the range 0 to jackals.Count; the Random.Range calls already give 0 to Count
        // - 1.
        set => nextJackalIndex = Mathf.Clamp(value, 0, jackals.Count);
    }

    private int nextJackalIndex;
    private LevelObject currentJackal;

    public void StartEpic()
    {
        StartCoroutine(PrepareCast());
    }
    
    IEnumerator PrepareCast()
    {
        if (!SelectRandomJackal())
        {
            yield break;
        }
        currentJackal = jackals[NextJackalIndex];
        currentJackal.CurrentStateName = prepareAnubisState;
 
        yield return new WaitForSeconds(castTime);
        
        if (currentJackal.gameObject.activeSelf)
        {
            StartCoroutine(DesertStorm());
            currentJackal.CurrentStateName = idleAnubisState;
        }
        else
        {
            // A jackal deactivated during the cast is dropped and a new cast starts at once, with
            // no storm.
            jackals.RemoveAt(NextJackalIndex);
            StartCoroutine(PrepareCast());
        }
    }
    
    private bool SelectRandomJackal()
    {
        if (jackals.Count == 0)
        {
            return false;
        }
        NextJackalIndex = Random.Range(0, jackals.Count);
        while(!jackals[NextJackalIndex].gameObject.activeSelf)
        {
            // Each inactive pick is removed before the reroll, so the loop stops after at most
            // Count removals.
            jackals.RemoveAt(NextJackalIndex);
            if (jackals.Count == 0)
            {
                return false;
            }
            NextJackalIndex = Random.Range(0, jackals.Count);
        }

        return true;
    }
    
    IEnumerator DesertStorm()
    {
        desertStorm.CurrentStateName = stormStartState;
 
        yield return new WaitForSeconds(stormTime);
        
        desertStorm.CurrentStateName = stormStopState;
        
        yield return new WaitForSeconds(timeBetweenStorms);
        
        StartCoroutine(PrepareCast());
    }
}
