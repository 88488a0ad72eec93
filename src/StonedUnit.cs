/*
 * Raises the static UnstonedHandler event when this object is destroyed, but only after the level
 * has started.
 */
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using System;
using UnityEngine;

public class StonedUnit : MonoBehaviour
{
	public static event Action UnstonedHandler = null;

    private void OnDestroy()
    {
        if (!SceneSingleton<Belmera.Game.Level.Level>.Instance.Started) return;
        UnstonedHandler?.Invoke();
    }
}
