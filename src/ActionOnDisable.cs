/*
 * Fires the configured UnityEvent every time this object gets disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActionOnDisable : MonoBehaviour
{
    [SerializeField] private UnityEvent _event;

    private void OnDisable()
    {
        _event.Invoke();
    }

}
