/*
 * Shows one bonus card. Start fills the title from the bonus name and the description from
 * "Active_" plus that name. On each ResourceLevelModified event the image swaps between the normal
 * and locked sprites depending on whether the level's charm resource has reached targetCharmLevel.
 * Visibility is driven by MetaAbilityController: it hides every card, then raises
 * BonusUnlockedHandler, and this card turns itself back on when the raised bonus is its own.
 */
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Game.Bonuses;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MetaAbility : MonoBehaviour
{
    [SerializeField]
    private Bonus bonus;
    [SerializeField]
    private Resource charmLevelResource;
    [SerializeField]
    private int targetCharmLevel;
    [SerializeField]
    private Sprite normalSprite;
    [SerializeField]
    private Sprite lockedSprite;
    [Space]
    [SerializeField]
    private TextMeshProUGUI titleText;
    [SerializeField]
    private TextMeshProUGUI descriptionText;
    [SerializeField]
    private Image image;

    public Bonus Bonus
    {
        get { return bonus; }
        set { bonus = value; }
    }

    private void Awake()
    {
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourcesChange);
        // The static subscription stays live while the object is inactive, which is what lets a
        // hidden card show itself again; OnDestroy removes it.
        MetaAbilityController.BonusUnlockedHandler += OnBonusUnlocked;
    }

    private void Start()
    {
        titleText.SetText(LocalizationManager.Instance.GetString(Bonus.name));
        descriptionText.SetText(LocalizationManager.Instance.GetString("Active_" + Bonus.name));
    }

    private void Check()
    {
        // The count is truncated first, so 2.9 against a target of 3 shows the locked sprite.
        // Check runs only from OnResourcesChange, so the sprite set in the scene shows until the
        // first such event.
        if((int)Belmera.Game.Level.Level.Instance.GetResourceCount(charmLevelResource) >= targetCharmLevel)
        {
            image.sprite = normalSprite;
        }
        else
        {
            image.sprite = lockedSprite;
        }
    }

    private void OnResourcesChange(ResourceValueEvent obj)
    {
        if (obj.EventSubtype == ResourceValueEventType.ResourceLevelModified)
        {
            Check();
        }
    }

    /// <summary>
    /// The controller hides every card before it raises the unlocked bonuses; the card of each one
    /// shows again.
    /// </summary>
    private void OnBonusUnlocked(Bonus unlocked)
    {
        if (unlocked == Bonus)
        {
            gameObject.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        // The ?. skips the removal when EventManager.Instance is null at teardown.
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourcesChange);
        MetaAbilityController.BonusUnlockedHandler -= OnBonusUnlocked;
    }
}
