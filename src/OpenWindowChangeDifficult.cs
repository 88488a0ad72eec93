using Belmera.Utils.Singleton;
using Belmera.Common.Profiles;
using UnityEngine;
using UnityEngine.UI;

public class OpenWindowChangeDifficult : MonoBehaviour
{
    [SerializeField] private GameObject windowChangeDifficult;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }
    private void TaskOnClick()
    {
        // The window opens only when GameMode is Hard or higher; other clicks do nothing.
        if (ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>().GameMode >= GameMode.Hard)
        {
            windowChangeDifficult.SetActive(true);
        }

    }
}
