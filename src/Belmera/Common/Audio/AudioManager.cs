/*
 * Plays music and sound effects from AudioSource components on the manager's own GameObject. There
 * is one music source, and a pool of sound sources that grows only when every existing one is
 * still playing. SceneMusic hands its clip and volume to the manager.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Audio
{
    public enum MusicSwitchType
    {
    }

    /// <summary>
    /// One music source and as many sound sources as play at once.
    /// </summary>
    public class AudioManager : SceneSingleton<AudioManager>
    {
        /// <summary>
        /// Sound sources are reused and never removed, so the pool only grows, up to the most
        /// sounds that were ever playing at once.
        /// </summary>
        private readonly List<AudioSource> sounds = new List<AudioSource>();
        private AudioSource music;

        private void Awake()
        {
            // The music source exists only after Awake, so PlayMusic and PauseMusic need Awake to
            // have run first.
            music = gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// A new clip starts from its beginning; the clip already set resumes.
        /// </summary>
        public void PlayMusic(AudioClip clip, MusicSwitchType switchType, float volume)
        {
            // The volume is applied even when the clip is unchanged.
            music.volume = volume;
            if (music.clip != clip)
            {
                music.clip = clip;
                music.Play();
            }
            else if (!music.isPlaying)
            {
                // The same clip, when stopped or paused, resumes with UnPause instead of
                // restarting.
                music.UnPause();
            }
        }

        public void PauseMusic()
        {
            music.Pause();
        }

        public void PlaySound(object source, AudioData audioData)
        {
            // This takes the first source that is not playing. Only when none is free is a new one
            // added.
            var sound = sounds.FirstOrDefault(s => !s.isPlaying);
            if (sound == null)
            {
                sounds.Add(sound = gameObject.AddComponent<AudioSource>());
            }
            sound.clip = audioData.Clip;
            sound.volume = audioData.Volume;
            sound.Play();
        }

        public void StopAllSounds()
        {
            // This stops only the pooled sound sources; the music keeps playing.
            sounds.ForEach(s => s.Stop());
        }
    }

    /// <summary>
    /// The music of its scene.
    /// </summary>
    public class SceneMusic : MonoBehaviour
    {
        [SerializeField] private AudioClip music;
        [SerializeField] private MusicSwitchType switchType;
        /// <summary>
        /// Volume defaults to 1 unless the scene sets it.
        /// </summary>
        [SerializeField] private float volume = 1;

        public void PlayMusic()
        {
            AudioManager.Instance.PlayMusic(music, switchType, volume);
        }
    }
}

namespace Belmera.Game.LevelObject.Components.AudioComponent
{
    /// <summary>
    /// A sound and its volume.
    /// </summary>
    [System.Serializable]
    public class AudioData
    {
        [SerializeField] private AudioClip clip;
        [SerializeField] private float volume = 1;

        public AudioClip Clip => clip;

        public float Volume => volume;
    }
}
