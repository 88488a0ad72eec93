/*
 * Starts "Roll" on the animator and "MoveBall" on the parent animator, then for three seconds
 * drives their Progress parameters. The child gets the curve value and the parent the linear
 * fraction, and at the end the child switches to "Empty".
 */
using System.Collections;
using UnityEngine;

public class AnimationByCurve : MonoBehaviour
{
   [SerializeField] private AnimationCurve curve;
   [SerializeField] private Animator animator;
   [SerializeField] private Animator parentAnimator;
   private float time;

   public void Play()
   {
      animator.Play("Roll");
      parentAnimator.Play("MoveBall");
      StartCoroutine(Playing());
   }

   IEnumerator Playing()
   {
      time = 0;
      while (time<=3)
      {
         // At 1.5 s, for example, the parent gets 0.5 and the child gets curve(0.5).
         animator.SetFloat("Progress", curve.Evaluate(time/3));
         parentAnimator.SetFloat("Progress", time/3);
         Debug.LogError(curve.Evaluate(time/3));
         time += Time.deltaTime;
         yield return null;
      }
      
      animator.Play("Empty");
   }
}
