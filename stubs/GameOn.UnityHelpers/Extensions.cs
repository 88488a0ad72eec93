// Stand-in for the GameOn.UnityHelpers add-on: the array and animator helpers Rotator calls.
using UnityEngine;

namespace GameOn.UnityHelpers
{
    public static class ArrayExtensions
    {
        public static bool Contains<T>(this T[] array, T item) => System.Array.IndexOf(array, item) >= 0;
    }

    public static class AnimatorExtensions
    {
        // Replays the current state from that point of its length.
        public static void ForceStateNormalizedTime(this Animator animator, float normalizedTime)
            => animator.normalizedTime = normalizedTime;
    }
}
