using UnityEngine;

namespace Level.ContextMenu
{
    /// <summary>
    /// The task menu opened over the base.
    /// </summary>
    public class ContextMenu : MonoBehaviour
    {
        [SerializeField] private GameObject menu;

        /// <summary>
        /// The menu of the old base closes.
        /// </summary>
        public void BaseChanged()
        {
            menu.SetActive(false);
        }
    }
}
