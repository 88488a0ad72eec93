/*
 * Public hook that pauses music through the AudioManager singleton, for wiring from UI events.
 */
using UnityEngine;
using Belmera.Common.Audio;
using Belmera.Utils.Singleton;

public class PauseMusic : MonoBehaviour
{
    public void MusicPause()
    {
        AudioManager.Instance.PauseMusic();
    }
}
