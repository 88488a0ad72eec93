/*
 * Feeds a quest table with gains in one resource. It keeps the last known count and adds only
 * positive differences reported by ResourceValueEvent. Example: from 5, an event of 8 adds 3, then
 * 6 adds nothing and resets the baseline to 6, then 7 adds 1.
 */
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

public class QuestControllerResources : MonoBehaviour
{
    [SerializeField] private QuestTable quest;

    [SerializeField] private Resource targetResource;

    private int oldCount;
    
    // Start is called before the first frame update
    void Start()
    {
        
        oldCount = 0;
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceEvent);

        // The baseline comes from the level's current count, so amounts held before start never
        // count as progress.
        oldCount = (int) Belmera.Game.Level.Level.Instance.GetResourceCount(targetResource);
    }

    private void OnResourceEvent(ResourceValueEvent obj)
    {
        if (obj.EventSubtype == ResourceValueEventType.ChangeCount)
        {
            if (obj.Target.Resource == targetResource)
            {
                // The cast truncates fractional counts before the difference is taken.
                int count = (int)obj.Target.Count;
                int change = count - oldCount;
                if (change > 0)
                {
                    quest.AddCount(change);
                }

                // The baseline updates on drops as well, so a loss followed by regaining the same
                // amount still counts the regain.
                oldCount = count;
            }
        }
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceEvent);
    }
}
