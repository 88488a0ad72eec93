/*
 * Tracks the player's charm level and draws it as a bar. The total is the persistent charm plus
 * the on-level charm. Persistent charm is read at start and after each store upgrade, and on-level
 * charm on every redraw. The level is the 1-based index of the last threshold in charmLevels that
 * the total reaches. If that level is higher than the stored charm level resource, the resource is
 * raised by the difference. The bar, the level text and UpdateCharmLevelHandler subscribers then
 * receive the level.
 */
using System;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharmMeter : MonoBehaviour
{
    [SerializeField] private int[] charmLevels;
    [SerializeField] private Resource persistentCharmResource;
    [SerializeField] private Resource onLevelCharmResource;
    [SerializeField] private Resource charmLevelResource;
    [SerializeField] private Image barImage;
    [SerializeField] private TextMeshProUGUI charmLevelText;
    [SerializeField] private TextMeshProUGUI charmCountText;
    private int persistentCharmCount;
    private int onLevelCharmCount;
    private int charmLevel;
    public static event Action<int> UpdateCharmLevelHandler;

    void Start()
    {
        SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(UpdateBar);
        CharmStore.CharmUpgradeHandler += UpdateBar;
        persistentCharmCount = ResourceMarket.GetResource(persistentCharmResource);
        UpdateBar(null);
        charmCountText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs on CharmStore.CharmUpgradeHandler and re-reads persistent charm, which Start otherwise
    /// reads only once, before redrawing.
    /// </summary>
    private void UpdateBar()
    {
        persistentCharmCount = ResourceMarket.GetResource(persistentCharmResource);
        UpdateBar(null);
    }

    private void UpdateBar(ResourceValueEvent obj = null)
    {
       
        // && binds tighter than ||, so a null event (the startup and upgrade calls) always
        // redraws, while a real event redraws only for a Changed value of the on-level charm
        // resource.
        if (obj == null || obj.EventSubtype == ResourceValueEventType.Changed && obj.Target.Resource == onLevelCharmResource)
        {
            onLevelCharmCount = ResourceMarket.GetResource(onLevelCharmResource);
            //Определяем уровень очарования
            for (int i = 0; i < charmLevels.Length;i++)
            {
                if (charmLevels[i] <= onLevelCharmCount + persistentCharmCount)
                {
                    charmLevel = i + 1; 
                }
            }
            var currentCharmLevel = ResourceMarket.GetResource(charmLevelResource);
            // Only raises the level resource and never lowers it. The singleton check skips the
            // write when no Level instance exists.
            if (currentCharmLevel < charmLevel && SceneSingleton<Belmera.Game.Level.Level>.Instance)
            {
                SceneSingleton<Belmera.Game.Level.Level>.Instance.ModifyResourceCount(charmLevelResource,charmLevel - currentCharmLevel);  
            }  
            
            //Стартовая заливка
            var fillAmount = 1f;
            
            if (charmLevel <= 4)
            {
                // Fraction of the way from the reached threshold to the next: with thresholds 0,
                // 100 and 250 and a total of 175, level 2 gives (175 - 100) / (250 - 100) = 0.5.
                // Above level 4 the bar stays full.
                fillAmount = (onLevelCharmCount + persistentCharmCount - (float) charmLevels[charmLevel - 1]) / ((float) charmLevels[charmLevel] - (float) charmLevels[charmLevel - 1]);
            }
            

            barImage.fillAmount = fillAmount;
            charmLevelText.SetText(charmLevel.ToString());
            UpdateCharmLevelHandler?.Invoke(charmLevel);
        }   
    }

    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<ResourceValueEvent>(UpdateBar);
        CharmStore.CharmUpgradeHandler -= UpdateBar;
    }
}
