/*
 * Serializable pair of an achievement id and an integer reward, with properties that read and
 * write the serialized fields.
 */
using System;
using UnityEngine;

[Serializable]
public struct RewardForAchievement
{
    [SerializeField] private Achievements achievement;
    [SerializeField] private int reward;

    public Achievements Achievement
    {
        set => achievement = value;
        get => achievement;
    }

    public int Reward
    {
        set => reward = value;
        get => reward;
    }
}
