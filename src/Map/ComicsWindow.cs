using System.Collections.Generic;
using Belmera.Common.Localization;
using TMPro;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// The window a comic plays in, with one caption per step of the comic.
    /// </summary>
    public class ComicsWindow : MonoBehaviour
    {
        [SerializeField] private GameObject comics;
        [SerializeField] private TextMeshProUGUI caption;
        [SerializeField] private List<string> captionKeys;

        private int step;

        private void Start()
        {
            ShowCaption();
        }

        /// <summary>
        /// Shows the caption of the next step.
        /// </summary>
        public void UpdateText()
        {
            if (++step < captionKeys.Count)
            {
                ShowCaption();
            }
        }

        /// <summary>
        /// Closes the comic; the next viewing starts from the caption of step 0.
        /// </summary>
        public void Skip()
        {
            step = 0;
            ShowCaption();
            comics.SetActive(false);
        }

        private void ShowCaption()
        {
            caption.SetText(LocalizationManager.Instance.GetString(captionKeys[step]));
        }
    }
}
