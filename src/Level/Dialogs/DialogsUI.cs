/*
 * Shows and hides the dialog panel. DialogEvent holds no data, so only its type carries meaning.
 */
using UnityEngine;

namespace Level.Dialogs
{
    /// <summary>
    /// The characters' dialog panel.
    /// </summary>
    public class DialogsUI : MonoBehaviour
    {
        [SerializeField] private GameObject panel;

        public void ForceShow()
        {
            panel.SetActive(true);
        }

        public void Hide()
        {
            panel.SetActive(false);
        }
    }

    public class DialogEvent
    {
    }
}
