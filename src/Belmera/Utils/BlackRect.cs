/*
 * Shows and hides the dim layer's object. Window.Close hides it through the scene's instance once
 * no window is left open.
 */
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Utils
{
    /// <summary>
    /// The dim layer behind windows.
    /// </summary>
    public class BlackRect : SceneSingleton<BlackRect>
    {
        [SerializeField] private GameObject rect;

        public void Show()
        {
            rect.SetActive(true);
        }

        public void Hide()
        {
            rect.SetActive(false);
        }
    }
}
