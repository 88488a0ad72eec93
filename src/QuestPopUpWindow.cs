using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slides a reward popup in from the left, holds it for delay seconds, then slides it back out.
/// </summary>
public class QuestPopUpWindow : MonoBehaviour
{
    private RectTransform rectTransform;

    [SerializeField, Range(2, 10)] private float speed;
    [SerializeField, Range(0.1f, 3)] private float delay;

    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI countLabel;
    
    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        QuestTable.QuestHandler += OnQuestCompleted;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnQuestCompleted(int count, Sprite sprite)
    {
        countLabel.SetText($"+{count}");
        icon.sprite = sprite;
        // Each quest event stops the slide under way and starts its own from where the popup is.
        StopAllCoroutines();
        StartCoroutine(Show());
    }

    private void OnDestroy()
    {
        QuestTable.QuestHandler -= OnQuestCompleted;
    }

    private IEnumerator Show()
    {
        // Moves speed units per fixed step until x reaches -5, then hides back to -260.
        while (rectTransform.anchoredPosition.x < -5)
        {
            rectTransform.anchoredPosition += Vector2.right * speed;
            yield return new WaitForFixedUpdate();
        }
        
        // Realtime wait, so the hold is not changed by time scale.
        yield return new WaitForSecondsRealtime(delay);

        StartCoroutine(Hide());
    }

    private IEnumerator Hide()
    {
        while (rectTransform.anchoredPosition.x > -260)
        {
            rectTransform.anchoredPosition -= Vector2.right * speed;
            yield return new WaitForFixedUpdate();
        }
    }
    
}
