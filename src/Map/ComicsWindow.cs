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

        /// <summary>
        /// Shows the caption of the next step.
        /// </summary>
        public void UpdateText()
        {
            if (++step < captionKeys.Count)
            {
                caption.SetText(LocalizationManager.Instance.GetString(captionKeys[step]));
            }
        }

        public void Skip()
        {
            step = 0;
            comics.SetActive(false);
        }
    }
}
