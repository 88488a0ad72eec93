/*
 * Half a second of real time after start, plays the configured clip with its switch type and
 * volume, unless a Comics object exists in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using MegaraComics;
using Belmera.Common.Audio;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;

public class CustomSceneMusic : MonoBehaviour
{
    [SerializeField] private AudioClip _musicClip;
    [SerializeField] private float _musicVolume;
    [SerializeField] private MusicSwitchType _musicSwitchType;
    private IEnumerator Start()
    {
        yield return new WaitForSecondsRealtime(.5f);
        if (!FindObjectOfType<Comics>())
        {
            SceneSingleton<AudioManager>.Instance.PlayMusic(_musicClip, _musicSwitchType, _musicVolume);  
        }  
    }
}
