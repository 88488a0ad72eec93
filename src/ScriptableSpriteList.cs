using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of sprites kept as an asset.
/// </summary>
[CreateAssetMenu(fileName = "Sprite List", menuName = "Cleopatra/Sprite list")]
public class ScriptableSpriteList : ScriptableObject
{
    [SerializeField] private List<Sprite> spriteList;

    public List<Sprite> SpriteList => spriteList;
}
