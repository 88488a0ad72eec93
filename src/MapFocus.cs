using UnityEngine;

/// <summary>
/// Moves the map so that one of its places is in view.
/// </summary>
public class MapFocus : MonoBehaviour
{
    [SerializeField] private RectTransform map;

    public void FocusOn(RectTransform target)
    {
        map.anchoredPosition = Vector2.zero - target.anchoredPosition;
    }
}
