using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Profiles;
using Profile;
using UnityEngine;

/// <summary>
/// A quest: a count kept in the profile under the quest's name, and the thresholds that unlock
/// its achievements.
/// </summary>
[CreateAssetMenu(fileName = "Quest", menuName = "Cleopatra/Quest")]
public class QuestTable : ScriptableObject
{
    [SerializeField] private List<int> thresholds;
    [SerializeField] private Sprite icon;

    public static event Action<int, Sprite> QuestHandler;

    private static CleopatraPlayerProfile PlayerProfile => ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();

    private int Count => (int)PlayerProfile.GetPersistentResourceCount(name);

    public void AddCount(int count)
    {
        PlayerProfile.SavePersistentResourceCount(name, Count + count);
        QuestHandler?.Invoke(count, icon);
    }

    public int GetUnlockedAchievementsCount()
    {
        return thresholds.Count(threshold => Count >= threshold);
    }
}
