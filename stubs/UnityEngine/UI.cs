// Stand-in for the Unity engine (UnityEngine): events, pointer handlers and the UI components the
// scripts use. The host clicks a button through OnPointerClick.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public SpriteState spriteState { get; set; }
        [field: SerializeField] public UnityEvent onClick { get; private set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Image : MonoBehaviour
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public bool raycastTarget { get; set; } = true;
        [field: SerializeField] public float fillAmount { get; set; } = 1;
    }

    public class Toggle : MonoBehaviour
    {
        /// <summary>
        /// Setting isOn fires no event here, while Unity's Toggle invokes onValueChanged when the
        /// value changes.
        /// </summary>
        [field: SerializeField] public bool isOn { get; set; }
    }
}
