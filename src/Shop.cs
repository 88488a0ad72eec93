/*
 * Shop is marked Obsolete, and its Start and Open have empty bodies, so calling them changes
 * nothing.
 */
using Profile;
using Belmera.Game.Resources;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Obsolete]
public class Shop : MonoBehaviour
{
    #region Start/Stop Logic
    private void Start()
    {

    }
    #endregion

    public void Open(EquipItem equip)
    {
    }
}
