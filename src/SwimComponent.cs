/*
 * Sets the Animator's "Water" bool while this 2D trigger overlaps a collider tagged waterTag, and
 * clears it on exit.
 */
using UnityEngine;

public class SwimComponent : MonoBehaviour
{
    [SerializeField]
    private string waterTag;

    [SerializeField]
    private Animator animator = null;
   
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals(waterTag))
        {
            animator.SetBool("Water", true);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals(waterTag))
        {
            // Leaving any one water collider clears the flag, even if another one still overlaps.
            animator.SetBool("Water", false);
        }
    }
}
