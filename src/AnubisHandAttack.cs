/*
 * Any collider entering this trigger switches the Anubis level object from "Idle" to "HandAttack";
 * any other state is left as it is.
 */
using Belmera.Game.LevelObject;
using UnityEngine;

public class AnubisHandAttack : MonoBehaviour
{
    [SerializeField] private GameObject anubis;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var lvlObj = anubis.GetComponent<LevelObject>();
        if (lvlObj?.CurrentStateName == "Idle")
        {
            lvlObj.CurrentStateName = "HandAttack";
        }
    }
    
}
