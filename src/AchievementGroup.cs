/*
 * Serializable pairing of achievement resources with scene objects, editable in the Inspector.
 */
using System.Collections.Generic;
using Belmera.Game.Resources;
using UnityEngine;

[System.Serializable]
public class AchievementGroup
{
    public List<Resource> achievements;
    public List<GameObject> objects;
}
