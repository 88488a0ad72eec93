/*
 * Shows the tooltip object while the pointer is over this UI element and hides it when the pointer
 * leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MetaButtonTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private GameObject tooltipMeta;

    public void OnPointerEnter(PointerEventData eventData)
    {
        tooltipMeta.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltipMeta.SetActive(false);
    }
}
