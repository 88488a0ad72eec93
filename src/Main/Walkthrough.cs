/*
 * Holds every level's guide and fills the walkthrough page with one guide's level name and hints.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Main
{
    /// <summary>
    /// The walkthrough: every level's guide, and the page that shows one.
    /// </summary>
    public class Walkthrough : MonoBehaviour
    {
        [SerializeField] private List<Guide> guides;
        [SerializeField] private GameObject page;
        [SerializeField] private TextMeshProUGUI levelName;
        [SerializeField] private TextMeshProUGUI hints;

        public List<Guide> Guides => guides;

        public void ShowFromLevel(Guide guide)
        {
            levelName.SetText(guide.LevelName);
            // Every string of every page, in page order, passes through Guide.Page.GetString and
            // goes on its own line. Nothing separates one page from the next.
            hints.SetText(string.Join("\n", guide.Pages.SelectMany(p => p.Strings).Select(Guide.Page.GetString)));
            page.SetActive(true);
        }
    }
}
