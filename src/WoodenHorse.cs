/*
 * Declares OnEnable, OnDisable and a LevelObjectEvent handler, all with empty bodies, so adding it
 * to an object changes no behaviour.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class WoodenHorse : MonoBehaviour
{
    void OnEnable()
    {
        
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        
    }

    void OnDisable()
    {
        
    }
}
