/*
 * Turns the serialized reward list into a lookup from each achievement's text to its reward as a
 * float.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The reward of each achievement.
/// </summary>
[CreateAssetMenu(fileName = "Reward Table", menuName = "Cleopatra/Reward table")]
public class RewardTable : ScriptableObject
{
    [SerializeField] private List<RewardForAchievement> rewards;

    public Dictionary<string, float> GetDictionary()
    {
        // Two entries for the same achievement make ToDictionary throw ArgumentException.
        return rewards.ToDictionary(r => r.Achievement.ToString(), r => (float)r.Reward);
    }
}
