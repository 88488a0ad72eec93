using Belmera.Common.Audio;
using UnityEngine;

public class ContinueMusic : MonoBehaviour
{
    /// <summary>
    /// Resumes scene music by calling PlayMusic on the first SceneMusic found.
    /// </summary>
    public void MusicContinue()
    {
        FindObjectOfType<SceneMusic>().PlayMusic();
    }
}
