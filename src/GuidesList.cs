/*
 * Labels the child toggles with the walkthrough's guide level names in order. On request, it opens
 * the guide that matches the first toggle that is on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuidesList : MonoBehaviour {
    [SerializeField] private Main.Walkthrough walkthrough;
    private List<Guide> guides;
    private List<Toggle> toggles;
    [SerializeField] private Window window;

    void Start() {
        toggles = transform.GetComponentsInChildren<Toggle>().ToList();
        guides = walkthrough.Guides;
        foreach (var toggle in toggles) {
            var text = toggle.GetComponentInChildren<TextMeshProUGUI>();
            var index = toggles.IndexOf(toggle);
            // Toggles and guides pair by index. At the first toggle with no guide, the error is
            // logged and labeling stops, so later toggles stay unlabeled.
            if (guides.Count > index) {
                text.SetText(guides[index].LevelName);
            } else {
                Debug.LogError( $"Guide #{index} is null");
                return;
            }
        }
    }

    public void ShowSelectedGuide() {
        foreach (var toggle in toggles) {
            if (toggle.isOn) {
                var index = toggles.IndexOf(toggle);
                // A toggle that is on but has no matching guide is skipped, and the search
                // continues.
                if (guides.Count > index) {
                    walkthrough.ShowFromLevel(guides[index]);
                    return;
                }
            }
        }
    }
}
