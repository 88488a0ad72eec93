/*
 * Shows how many of the persistent resource named resourceName the active profile holds, against a
 * fixed maximum of 50, as "current/50".
 */
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

public class HiddenObjectCounter : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI counter;

    [SerializeField] private string resourceName = "HiddenObject";
    void Start()
    {
        int maxCount = 50;
        int currentCount = SceneSingleton<Belmera.Common.Profiles.ProfileManager>.Instance
            .GetActiveProfile<Profile.CleopatraPlayerProfile>().GetPersistentResourcesCount(resourceName);
        counter.SetText(currentCount + "/" + maxCount);
    }
}
