/*
 * Fades a sprite's alpha to zero after a real-time delay, then fires the serialized UnityEvent.
 * The fade starts when a triggering level object enters the configured state, or when Dissapear is
 * called directly. Both entry points start the same coroutine, so two calls run two fades at once.
 */
using Belmera.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components;

public class DisappearObject : TriggeredLevelObject
{
    [SerializeField] private UnityEvent unityEvent;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private float speed;
    [SerializeField] private float delay;

    [SerializeField] private string state = "Defeat";

    protected override void TriggeredEvent(LevelObjectEvent obj)
    {
        if (obj.Target.CurrentStateName == state)
        {
            StartCoroutine(Disappearing());
        }
    }

    public void Dissapear()
    {
        StartCoroutine(Disappearing());
    }

    private IEnumerator Disappearing()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay still runs while time is
        // paused.
        yield return new WaitForSecondsRealtime(delay);

        while (sprite.color.a > 0)
        {
            var color = sprite.color;
            // Alpha drops by speed units per second, so a speed of 2 fades from 1 to 0 in about
            // half a second. The loop ends only if speed is positive.
            color.a -= speed * Time.deltaTime;
            sprite.color = color;
            yield return null;
        }
        unityEvent?.Invoke();
    }
}
