/*
 * Turns a global puzzle flag on and off with F2, but only if the general cheat switch was on at
 * start. Turning it on reactivates every listed piece. PuzzlePiece.Start reads the same static
 * flag to unlock pieces.
 */
using Profile;
using Belmera.Common;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

public class PuzzleCheat: MonoBehaviour
{
    public static bool Enabled;
    
    [SerializeField] private GameObject[] puzzlePieces;

    void Start()
    {
        if (!Cheats.Enabled)
        {
            // With the component disabled, Update no longer runs, so F2 does nothing for the rest
            // of the scene.
            enabled = false;
            return;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Enabled = !Enabled;
            Debug.LogError($"Puzzle cheat enabled ={Enabled}");
            // Only switching the flag on touches the pieces; switching it off leaves active pieces
            // active.
            if (Enabled)
            {
                foreach (var piece in puzzlePieces)
                {
                    piece.SetActive(true);
                }
            }
        }
    }
}
