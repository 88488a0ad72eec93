// Stand-in for the TextMesh Pro add-on (TMPro): a UI text that holds its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        [field: SerializeField] public string text { get; set; }

        public void SetText(string sourceText) => text = sourceText;
    }
}
