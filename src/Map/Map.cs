using UnityEngine;

namespace Map
{
    /// <summary>
    /// The map screen; locked, it takes no input.
    /// </summary>
    public class Map : MonoBehaviour
    {
        [SerializeField] private GameObject inputBlocker;

        public void Lock()
        {
            inputBlocker.SetActive(true);
        }

        public void Unlock()
        {
            inputBlocker.SetActive(false);
        }
    }
}
