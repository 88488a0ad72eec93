/*
 * A single jigsaw piece that can be dragged and is rotated by clicking. The piece shows only if
 * its level was completed with at least three stars, or if the puzzle cheat is on. On Start the
 * piece creates its target slot at its authored position. It then either snaps into that slot,
 * when progress is saved, or scrambles itself with a random rotation and position. Dragging it
 * within minDistance of the slot while it is upright places it: the piece saves a per-piece flag
 * and raises PiecePlacedHandler, which PuzzleController counts.
 */
using System;
using Profile;
using Belmera.Common.Profiles;
using UnityEngine;
using UnityEngine.EventSystems;

public class PuzzlePiece : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    [SerializeField] private string puzzleResourceName;
    
    [Header("Номер пазла от 0 до 5")]
    [SerializeField] private int puzzleNum;
    
    private static readonly int OutlineThickness = Shader.PropertyToID("_OutlineThinkness");
    private static readonly int OutlineColor = Shader.PropertyToID("_OutlineColor");
    private static readonly int OutlineEnabled = Shader.PropertyToID("_OutlineEnabled");
    [SerializeField] [ColorUsage(true, true)] private Color color;
    [SerializeField] private float minDistance;
    
    private Material material;
    [SerializeField] private GameObject placePrefab;

    private const float MAX_Y_POS = 10f;
    
    private bool isDragged;
    private bool isPlaced;
    
    private float outlineThickness;
    
    /// <summary>
    /// Target slot, created from placePrefab where the piece stood in the scene before Start moved
    /// it.
    /// </summary>
    private Transform place;

    /// <summary>
    /// Static and shared by every piece of every puzzle; it carries puzzleNum so listeners can
    /// filter.
    /// </summary>
    public static Action<int> PiecePlacedHandler;

    private bool isUnlocked;

    private int pieceIndex;
    private int levelNum;

    private Vector2 lastMousePosition;
    
    // Start is called before the first frame update
    void Start()
    {

        
        
        // The GameObject name must be an integer, such as "3", or int.Parse throws.
        pieceIndex = int.Parse(gameObject.name);
        // Example: puzzle 2, piece 3 gives 23.
        levelNum = puzzleNum * 10 + pieceIndex;
        
        // Puzzle 5, piece 1 gives 51, which maps to "Level bonus 1"; piece 0 gives 50, which stays
        // "Level 50".
        var levelName = levelNum > 50 ? $"Level bonus {pieceIndex}" : $"Level {levelNum}";
        var playerProfile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        LevelResult levelResult = playerProfile.GetLevelResult(levelName);
        
        isUnlocked = levelResult.Complete && levelResult.StarsCount >= 3;
        isUnlocked |= PuzzleCheat.Enabled;
        
        gameObject.SetActive(isUnlocked);

        // The piece counts as placed if either the whole puzzle or this one piece is saved as
        // complete.
        isPlaced = (int)playerProfile.GetPersistentResourceCount($"PuzzleCompleted{puzzleNum}") > 0;
        isPlaced |= (int)playerProfile.GetPersistentResourceCount($"PieceCompleted{levelNum}") > 0;

        material = GetComponent<SpriteRenderer>().material;

        // Creating the slot before the random move at the end of Start is what pins it to the
        // authored spot.
        if (place == null)
        {
            place = Instantiate(placePrefab, transform.position, Quaternion.identity).transform;
        }
        
        if (isPlaced)
        {
            // Re-placing raises PiecePlacedHandler again, so a loaded puzzle's controller recounts
            // saved pieces.
            PlacePiece();
            return;
        }
        
        GetComponent<PolygonCollider2D>().enabled = true;
        // Loose pieces stack by index above placed pieces, which PlacePiece sets to -1.
        GetComponent<SpriteRenderer>().sortingOrder = pieceIndex;
        material.SetFloat(OutlineEnabled, 1);

        // The int overload yields 1 to 3 quarter turns, so a loose piece never starts upright and
        // must be clicked round before it can snap.
        Rotate(UnityEngine.Random.Range(1, 4));
        
        // x falls in -0.5 to 1.5 and y in -1.5 to 2.5 world units.
        transform.position = new Vector3(UnityEngine.Random.Range(1f, 3f) - 1.5f, UnityEngine.Random.Range(1f, 5f) - 2.5f, 0);
        
        outlineThickness = material.GetFloat(OutlineThickness);

        material.SetColor(OutlineColor, color);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stored as a Vector2, so only x and y of the world point carry into the drag delta.
        lastMousePosition = Camera.main.ScreenToWorldPoint(eventData.position);
        isDragged = true;
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        
        if (isPlaced)
        {
            return;
        }



        Vector3 mousePos = Camera.main.ScreenToWorldPoint(eventData.position);
        Vector3 delta = mousePos - (Vector3)lastMousePosition;

        // Outside ±5.2 world units the move is skipped and lastMousePosition is not updated, so
        // the first move back inside includes all travel made outside.
        if (Math.Abs(mousePos.x) > 5.2f || Math.Abs(mousePos.y) > 5.2f)
        {

            return;
        }


        transform.position = transform.position + new Vector3(delta.x, delta.y, transform.position.z);


        lastMousePosition = mousePos;

        // The distance is measured in 3D, so z differences also count against minDistance.
        if (Vector3.Distance(transform.position, place.position) < minDistance)
        {
            
            
            // Snaps only when upright, within float error either side of 0/360 degrees; a rotated
            // piece near its slot stays free.
            if (Math.Cos(transform.rotation.ToEuler().z) > 0.999)
            {
                PlacePiece();
            }
        }
    }

    private void PlacePiece()
    {
        // The collider is turned off so a placed piece takes no more clicks or drags.
        transform.position = place.position;
        GetComponent<PolygonCollider2D>().enabled = false;
        PiecePlacedHandler?.Invoke(puzzleNum);
        isPlaced = true;
        
        // Placed pieces drop behind the loose ones, which use sortingOrder 0 and up.
        GetComponent<SpriteRenderer>().sortingOrder = -1;
        material.SetFloat(OutlineEnabled, 0);

        var levelNum = puzzleNum * 10 + pieceIndex;
        ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>().SavePersistentResourceCount($"PieceCompleted{levelNum}", 1);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void Unlock()
    {
        isUnlocked = true;
        gameObject.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A drag start sets isDragged, so the click that ends a drag does not rotate; the flag is
        // then cleared for the next click.
        if (!isDragged)
        {
            Rotate();
        }

        isDragged = false;
    }

    private void Rotate(float count = 1)
    {
        // Negative angles about +z turn the piece clockwise about its own centre; a count of 3
        // gives -270.
        transform.RotateAround(transform.position, Vector3.forward, -90 * count);

        // If the local y is above 10, the piece is pulled down one unit.
        if (transform.localPosition.y > MAX_Y_POS)
        {
            transform.localPosition -= Vector3.up;
        }
    }

    /// <summary>
    /// Swaps local positions only; rotation and placed state stay with each piece.
    /// </summary>
    public void SwapPosition(PuzzlePiece other)
    {
        var pos = transform.localPosition;

        transform.localPosition = other.transform.localPosition;
        other.transform.localPosition = pos;
    }
}
