/*
 * Switches the view from the map to one puzzle. OpenPuzzle hides the map objects and shows the
 * puzzle at the given index and the puzzle canvas. ClosePuzzle reverses this.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleOpener : MonoBehaviour
{
    [SerializeField] private List<GameObject> mapObjects;
    [SerializeField] private List<GameObject> puzzleObjects;
    [SerializeField] private GameObject puzzleCanvas;

    private int puzzleIndex;
    
    public void OpenPuzzle(int num)
    {
        foreach (var obj in mapObjects)
        {
            obj.SetActive(false);
        }

        // Stored so that ClosePuzzle hides the same puzzle. A close before any open uses index 0.
        puzzleIndex = num;
        // num must be a valid index into puzzleObjects, or the list indexer throws.
        puzzleObjects[puzzleIndex].SetActive(true);
        puzzleCanvas.SetActive(true);
    }

    public void ClosePuzzle()
    {
        foreach (var obj in mapObjects)
        {
            obj.SetActive(true);
        }
        puzzleObjects[puzzleIndex].SetActive(false);
        puzzleCanvas.SetActive(false);
    }
}
