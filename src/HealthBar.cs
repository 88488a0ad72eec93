/*
 * Fills an Image by the ratio of a resource's current count to its starting count on the level.
 * Awake subscribes to resource value events. Start reads the starting count from the level config
 * and hides the bar's parent when the level has no such resource.
 */
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    private Image image;
    [SerializeField] private Resource resource;
    private int health;
    private int maxHealth;
    
    private void Awake()
    {
        image = GetComponent<Image>();
        UpdateHealth();
    }

    private void Start()
    {
        if (!Belmera.Game.Level.Level.Instance.LevelConfig.OnLevelResources.Any( x=> x.Resource == resource))
        {
            transform.parent.gameObject.SetActive(false);
            return;
        }
        transform.parent.gameObject.SetActive(true);

        foreach (var res in Belmera.Game.Level.Level.Instance.LevelConfig.OnLevelResources)
        {
            if (res.Resource == resource)
            {
                health = (int) res.Count;
            }
        }

        // maxHealth starts at 0, so this sets it to the starting count.
        if (health > maxHealth)
        {
            maxHealth = health;
        }
    }

    private void UpdateHealth()
    {
        EventManager.Instance.AddEventListener<ResourceValueEvent>(Health);
    }

    private void Health(ResourceValueEvent resValueEvent)
    {
        if (resValueEvent.Target.Resource == resource)
        {
            health = (int)resValueEvent.Target.Count;
            // For example, 3 left out of a starting 5 gives a fill of 0.6.
            image.fillAmount = (float)health/maxHealth;
        }
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(Health);
    }

    
}
