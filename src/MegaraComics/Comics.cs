/*
 * Plays a timed comic. Each frame it feeds the Animator's "Time" parameter with elapsed time
 * divided by duration. When elapsed time passes the next entry in timeSteps, it stops all sounds,
 * plays the audio clip for the new step and asks the scene's ComicsWindow to update its text.
 * MoveToNextStep jumps ahead by one step. Running past the last step, or reaching five seconds
 * after the last time step, tells the ComicsWindow to skip. audioClips is indexed by the same step
 * counter as timeSteps.
 */
using Belmera.Common.Audio;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MegaraComics
{
    public class Comics : MonoBehaviour
    {
        [SerializeField]
        private List<float> timeSteps = null;

        [SerializeField]
        private List<AudioData> audioClips = null;

        [SerializeField]
        private float duration;
        
        private Animator animator;

        private int currentStep;
        private float time;
        private bool isPaused;


        private void OnEnable()
        {
            currentStep = 0;
            time = 0;
            animator = GetComponent<Animator>();
            PlayAudio();
        }

        void Update()
        {
            animator.SetFloat("Time", time/duration);
            time += Time.deltaTime;

            // Closes five seconds after the last time step; timeSteps must be non-empty, or Last
            // throws.
            if(time > timeSteps.Last() + 5)
            {
                Close();
                return;
            }

            // Once currentStep reaches timeSteps.Count, the indexing throws and the empty catch
            // ignores it, so steps stop advancing until the close check fires.
            try
            {
                if (time > timeSteps[currentStep]) 
                {
                    currentStep++;
                    SceneSingleton<AudioManager>.Instance.StopAllSounds();
                    PlayAudio();
                    UpdateText();
                }
            }
            catch { }
        }

        private void PlayAudio()
        {
            SceneSingleton<AudioManager>.Instance.PlaySound(null, audioClips[currentStep]);
        }

        public void UpdateText () 
        {
            FindObjectOfType<Map.ComicsWindow>().UpdateText();
        }

        public void Close()
        {
           FindObjectOfType<Map.ComicsWindow>().Skip();
        }

        public void MoveToNextStep()
        {
            if (currentStep >= timeSteps.Count)
            {
                Close();
                return;
            }

            SceneSingleton<AudioManager>.Instance.StopAllSounds();
            UpdateText();
            // Time is set just below the passed step's time so Update does not advance it again;
            // with steps 2 and 5 at step 0, time becomes 1.9 and currentStep becomes 1.
            time = timeSteps[currentStep] - 0.1f;
            currentStep++;
            if (currentStep >= timeSteps.Count)
            {
                Close();
                return;
            }
            PlayAudio();
        }
    }
}
