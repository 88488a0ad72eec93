using System.Collections.Generic;
using UnityEngine;

namespace Level
{
    /// <summary>
    /// The menu shown when a level is won, with one lit star per star won.
    /// </summary>
    public class WinMenu : MonoBehaviour
    {
        [SerializeField] private GameObject menu;
        [SerializeField] private List<GameObject> stars;

        public void Show(int starsCount)
        {
            for (int i = 0; i < stars.Count; i++)
            {
                stars[i].SetActive(i < starsCount);
            }
            menu.SetActive(true);
        }
    }
}
