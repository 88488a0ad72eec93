/*
 * Moves this object 100 units along x on each event for the move resource, and restores the
 * position captured in Start on each event for the move-back resource.
 */
using Belmera.Utils.Singleton;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using UnityEngine;

public class MovableObjects : MonoBehaviour
{
    [SerializeField] private ResourceValue moveResourceValue, moveBackResourceValue;
    
    private Vector3 prevPosition;
    // Start is called before the first frame update
    protected virtual void Start()
    {
        prevPosition = transform.position;
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
    }

    protected virtual void OnResourceValueEvent(ResourceValueEvent obj)
    {
        if (obj.Target.Resource == moveResourceValue.Resource)
        {
            // Offsets accumulate: two move events put the object 200 units away, and only the
            // move-back event undoes them.
            transform.position = transform.position + new Vector3(100, 0);
        }
        if (obj.Target.Resource == moveBackResourceValue.Resource)
        {
            transform.position = prevPosition;
        }
    }

    protected virtual void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
    }
}
