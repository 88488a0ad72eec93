using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// сам блок с иконкой сета в лабе, в котором отобразии иконку в зависимости от набранного сета 
/// </summary>
public class SetIcon : MonoBehaviour
{
    [SerializeField]
    private Sprite _enabledSprite;

    [SerializeField]
    private Sprite _disabledSprite;

    [SerializeField]
    private Image _icon;

    /// <summary>
    /// Set of the item chosen in this block; Show lights the icon only for a matching set.
    /// </summary>
    Set _set = Set.Empty;

    /// <summary>
    /// этот метод вызывается при нажатии на кнопку предмета для обновления иконки сета
    /// </summary>
    public void SetSet(Set set = Set.Empty)
    {
        _set = set;
    }

    public void Show(Set set)
    {
        if (set == _set)
        {
            _icon.sprite = _enabledSprite;
        }
        else
        {
            _icon.sprite = _disabledSprite;
        }
    }
}
