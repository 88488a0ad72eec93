/*
 * One row in the achievement list: Show picks the gold cup sprite for a completed achievement or
 * the gray one otherwise, then writes the given description text.
 */
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class AchievementInList : MonoBehaviour
{
    [SerializeField] private Image cupImage;

    [SerializeField] private TextMeshProUGUI text;
    
    [SerializeField] private Sprite goldCupSprite;
    
    [SerializeField] private Sprite grayCupSprite;

    public void Show(bool isCompleted, string description)
    {
        if (isCompleted)
        {
            cupImage.sprite = goldCupSprite;
        }
        else
        {
            cupImage.sprite = grayCupSprite;
        }

        text.SetText(description);
    }
    
    
}
