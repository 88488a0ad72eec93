/*
 * Shows a message by setting the label text and activating this object; Close only deactivates it
 * and leaves the text in place.
 */
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : MonoBehaviour
{
    [SerializeField] private  TextMeshProUGUI textLabel;
    public void Show(string msg)
    {
        textLabel.SetText(msg);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
