/*
 * Announces each object through the static SpawnHandler event when it starts.
 */
using System;
using UnityEngine;

public class UpgradableComponent : MonoBehaviour 
{
	public static event Action<GameObject> SpawnHandler = null;

    private void Start()
    {
        SpawnHandler?.Invoke(gameObject);
    }
}
