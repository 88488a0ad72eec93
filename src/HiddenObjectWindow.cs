/*
 * Slides a panel in and back out each time MetaObject.HiddenObjectFoundHandler fires. Show moves
 * the panel right by speed each fixed step until its x reaches -5, then waits delay seconds of
 * real time. Hide then moves it left until x falls to -260.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belmera.Game.LevelObject;
using UnityEngine;

public class HiddenObjectWindow : MonoBehaviour
{
    RectTransform rectTransform;
    [SerializeField, Range(2, 10)] private float speed;
    [SerializeField, Range(0.1f, 3)] private float delay;
    
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        MetaObject.HiddenObjectFoundHandler += OnObjectFound;
    }

    void Update()
    {

    }
    
    private void OnObjectFound(int count)
    {
        // Each find stops the slide under way and starts a new one from where the panel is.
        StopAllCoroutines();
        StartCoroutine(Show());
    }
    
    void OnDestroy()
    {
        MetaObject.HiddenObjectFoundHandler -= OnObjectFound;
    }

    private IEnumerator Show()
    {
        // Steps are whole multiples of speed, so the stop point depends on speed: from -260 with
        // speed 4, the panel stops at -4.
        while (rectTransform.anchoredPosition.x < -5)
        {
            rectTransform.anchoredPosition += Vector2.right * speed;
             yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSecondsRealtime(delay);
        // Hide runs as a separate coroutine on this object, so a later find's StopAllCoroutines
        // also stops it partway.
        StartCoroutine(Hide());
    }
    private IEnumerator Hide()
    {
        while (rectTransform.anchoredPosition.x > -260)
        {
            rectTransform.anchoredPosition -= Vector2.right * speed;
            yield return new WaitForFixedUpdate();
        }
    }
}
