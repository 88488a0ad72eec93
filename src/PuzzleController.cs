/*
 * Tracks one puzzle, chosen by puzzleNum, by counting PuzzlePiece.PiecePlacedHandler events that
 * carry the same number. When the count reaches piecesCount, or the profile already holds a
 * completion flag for this puzzle, Complete makes the play button load sceneName and saves that
 * flag. The static event is subscribed in Awake and removed in OnDestroy. Every piece outside this
 * puzzle reports through the same event, so the number filter is what keeps the counts apart.
 */
using Profile;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleController : MonoBehaviour
{
    [SerializeField] private int piecesCount;

    [SerializeField] private Button playButton;
    [SerializeField] private string sceneName;

    [Header("Номер пазла от 0 до 5")]
    [SerializeField] private int puzzleNum;
    
    private int placedCount;
    
    private bool isInited;

    private void OnEnable()
    {
        // Returns until Awake has run; after that, each re-enable syncs the button with the saved
        // flag.
        if (!isInited)
        {
            return;
        }
        
        if (playButton != null)
        {
            playButton.interactable = (int)ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>().GetPersistentResourceCount($"PuzzleCompleted{puzzleNum}") > 0;
        }
    }

    void Awake()
    {
        // The event is static and shared by all pieces, so the OnDestroy unsubscribe is needed to
        // stop a destroyed controller being called.
        PuzzlePiece.PiecePlacedHandler += OnPiecePlaced;
        placedCount = 0;
        if (playButton != null)
        {
            playButton.interactable = false;
        }

        // An already finished puzzle unlocks the button straight away, without waiting for piece
        // events.
        if ((int)ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>().GetPersistentResourceCount($"PuzzleCompleted{puzzleNum}") > 0)
        {
            Complete();
        }

        isInited = true;
    }

    private void OnDestroy()
    {
        PuzzlePiece.PiecePlacedHandler -= OnPiecePlaced;
    }

    private void OnPiecePlaced(int puzzleNum)
    {
        if (this.puzzleNum != puzzleNum)
        {
            return;
        }
        
        placedCount++;

        // The exact equality fires once when, for example, the 9th of 9 pieces lands; further
        // events push placedCount past piecesCount and do not fire again.
        if (placedCount == piecesCount)
        {
            Complete();
        }
    }

    private void Complete()
    {
        if (playButton != null)
        {
            playButton.interactable = true;
            // Clearing first means repeated Complete calls leave a single scene-switch listener.
            playButton.onClick.RemoveAllListeners();
            playButton.onClick.AddListener(() => { SceneSwitcher.Instance.SwitchScene(sceneName); });
            
            // Writes the flag that Awake, OnEnable and PuzzlePiece.Start read back.
            ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>().SavePersistentResourceCount($"PuzzleCompleted{puzzleNum}", 1);
        }
    }
}
