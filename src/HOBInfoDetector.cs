using System;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;

public class HOBInfoDetector : MonoBehaviour
{
    [SerializeField] private GameObject hobLabel;
    
    // Start is called before the first frame update
    void Start()
    {
        // Hides the label for level numbers that contain "b".
        if ((Belmera.Game.Level.Level.Instance?.LevelConfig as Level.CleopatraLevelConfig).LevelNum.Contains("b"))
            hobLabel.SetActive(false);
    }
}
