/*
 * Deactivates its own GameObject in Awake, when the object first becomes active.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableOnOldShaders : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
