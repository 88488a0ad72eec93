/*
 * Loads RenderScene additively when this object wakes, checking the load each frame. It then
 * raises the static LoadCompleteHandler, which RenderedUnit instances use to attach their render
 * cameras.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public static event Action LoadCompleteHandler;
    void Awake()
    {
        StartCoroutine(SceneLoading());
    }

    IEnumerator SceneLoading()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("RenderScene", LoadSceneMode.Additive);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        LoadCompleteHandler?.Invoke();
    }
}
