/*
 * Checks map screens built in code. These are a guide list with its walkthrough hints and window,
 * and a jigsaw piece dragged and turned until it snaps. They also include the puzzle opener and
 * the cheat that shows all pieces, and comics that step with time and change captions and clips
 * while music pauses and continues. Each test loads its scene, runs a frame and then drives the
 * components directly.
 */
using Belmera.Common;
using Belmera.Common.Audio;
using Belmera.Common.SceneManagement;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Utils;
using System.Linq;
using MegaraComics;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : LevelTest
{
    [Fact]
    public void GuidesAreListedAndShown()
    {
        Toggle first = null, second = null;
        TextMeshProUGUI hints = null;
        GuidesList list = null;
        GameObject dim = null;
        Host.Load(() =>
        {
            Managers();
            var page = Host.Set(new Guide.Page(), "_strings", new[] { GuideString.CollectWood, GuideString.FixBridge });
            // Two guides, the second a bonus level with one page of two strings; the list below
            // gets three toggles, so the third finds no guide.
            var walkthrough = Add<Main.Walkthrough>(new GameObject("Walkthrough"), "guides", new[] { Asset<Guide>("Guide3", "_lvlNumber", 3),
                Asset<Guide>("Bonus1", "_lvlNumber", 1, "_isBonusLvl", true, "_pages", new[] { page }) }, "page", new GameObject("Page"),
                "levelName", new GameObject("Name").AddComponent<TextMeshProUGUI>(), "hints", hints = new GameObject("Hints").AddComponent<TextMeshProUGUI>());
            var go = new GameObject("Guides");
            // Makes a toggle with a label child under the list, then walks back from the label to
            // the toggle.
            Toggle Entry() => Child(Child(go, "Toggle").AddComponent<Toggle>().gameObject, "Label").AddComponent<TextMeshProUGUI>().transform.parent.GetComponent<Toggle>();
            first = Entry();
            second = Entry();
            // A third toggle with no matching guide.
            Child(Child(go, "Toggle").AddComponent<Toggle>().gameObject, "Label").AddComponent<TextMeshProUGUI>();
            list = Add<GuidesList>(go, "walkthrough", walkthrough);
            dim = new GameObject("Dim");
            Add<BlackRect>(new GameObject("BlackRect"), "rect", dim);
        });
        Host.Frame();

        Assert.Equal("Level 3", first.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal("Bonus level 1", second.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Contains("Guide #2 is null", Host.Log);
        second.isOn = true;
        list.ShowSelectedGuide();
        // The page's strings are joined by a newline into the hints.
        Assert.Equal("Collect wood.\nRepair the bridge.", hints.text);

        var window = new GameObject("GuidesWindow").AddComponent<GuidesListWindow>();
        window.Show();
        // Showing the window is expected to hide the black rect's dim object.
        Assert.False(dim.activeSelf);
        Assert.Same(window, Window.CurrentWindow);
    }

    [Fact]
    public void APuzzlePieceSnapsOnlyUprightAndCompletesThePuzzle()
    {
        var placeMark = new GameObject("Place");
        placeMark.SetActive(false);
        placeMark.AddComponent<PiecePlace>();
        // Registered as an inactive prefab for the piece's placePrefab field.
        Host.Prefab(placeMark);
        GameObject piece = null;
        Button play = null;
        Host.Load(() =>
        {
            Managers();
            new GameObject("Switcher").AddComponent<SceneSwitcher>();
            new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            play = new GameObject("Play").AddComponent<Button>();
            Add<PuzzleController>(new GameObject("Puzzle2"), "piecesCount", 1, "playButton", play, "sceneName", "Level 21", "puzzleNum", 2);
            piece = new GameObject("1", typeof(SpriteRenderer), typeof(PolygonCollider2D));
            piece.transform.position = new Vector3(1, 1, 0);
            Add<PuzzlePiece>(piece, "puzzleNum", 2, "minDistance", 0.3f, "placePrefab", placeMark);
            // Deactivated so the piece's scripts start only after the seed is set, which makes its
            // random starting turn repeatable.
            piece.SetActive(false);
        });
        var result = Profile.GetLevelResult("Level 21");
        result.Complete = true;
        result.StarsCount = 3;
        Random.InitState(5); // the piece starts half-turned
        piece.SetActive(true);
        Host.Frame();
        var drag = piece.GetComponent<PuzzlePiece>();
        // Maps world positions to screen pixels around the centre of a 1920 by 1080 screen at 108
        // pixels per unit; for example, (1, 1, 0) gives (1068, 648).
        Vector2 Screen(Vector3 world) => new Vector2(960 + world.x * 108, 540 + world.y * 108);
        void DragTo(Vector3 world)
        {
            drag.OnBeginDrag(new PointerEventData { position = Screen(piece.transform.position) });
            drag.OnDrag(new PointerEventData { position = Screen(world) });
        }
        Assert.NotEqual(0f, piece.transform.rotation.eulerAngles.z);
        // The gizmo marks the target place at the piece's start position.
        Assert.Equal(new Vector3(1, 1, 0), Host.DrawGizmos()[0].center);

        // A drop on the place while the piece is turned does not complete the puzzle.
        DragTo(new Vector3(1, 1, 0));
        Assert.False(play.interactable);
        // Clicks until the piece is upright, four clicks at most; the checks below expect two more
        // clicks to leave it turned and four to bring it back.
        for (int turns = 0; System.Math.Round(piece.transform.rotation.eulerAngles.z) % 360 != 0 && turns < 4; turns++)
        {
            drag.OnPointerClick(null);
        }
        drag.OnPointerClick(null);
        drag.OnPointerClick(null);
        Assert.NotEqual(0f, piece.transform.rotation.eulerAngles.z);
        drag.OnPointerClick(null);
        drag.OnPointerClick(null);
        // Both drops fall within the 0.3 minDistance of the place, now with the piece upright.
        DragTo(new Vector3(1.1f, 1, 0));
        DragTo(new Vector3(1, 1, 0));

        Assert.True(play.interactable);
        // Completion is saved under puzzle number 2.
        Assert.Equal(1f, Profile.GetPersistentResourceCount("PuzzleCompleted2"));
        play.OnPointerClick(new PointerEventData());
        Host.Frame();
        Assert.Equal("Level 21", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PuzzlesOpenOverTheMapAndTheCheatShowsAllPieces()
    {
        GameObject map = null, puzzle = null, canvas = null, piece = null;
        PuzzleOpener opener = null;
        // Cheats.Enabled is static; it is on only while the scene loads and runs its first frame,
        // and it is off again before F2 is pressed.
        Cheats.Enabled = true;
        Host.Load(() =>
        {
            puzzle = new GameObject("Puzzle");
            piece = new GameObject("Piece");
            canvas = new GameObject("Canvas");
            foreach (var go in new[] { puzzle, piece, canvas }) go.SetActive(false);
            map = new GameObject("Map");
            opener = Add<PuzzleOpener>(new GameObject("Opener"), "mapObjects", new[] { map }, "puzzleObjects", new[] { puzzle }, "puzzleCanvas", canvas);
            Add<PuzzleCheat>(new GameObject("Cheat"), "puzzlePieces", new[] { piece });
        });
        Host.Frame();
        Cheats.Enabled = false;
        Host.Press(KeyCode.F2);
        Host.Frame();
        // Also static, so it is set back to false before the next test.
        PuzzleCheat.Enabled = false;
        Assert.True(piece.activeSelf);

        // Opening swaps the map for the puzzle and its canvas; closing swaps them back.
        opener.OpenPuzzle(0);
        Assert.False(map.activeSelf);
        Assert.True(puzzle.activeSelf && canvas.activeSelf);
        opener.ClosePuzzle();
        Assert.True(map.activeSelf);
        Assert.False(puzzle.activeSelf || canvas.activeSelf);
    }

    [Fact]
    public void ComicsPlayStepByStepAndMusicPausesAndContinues()
    {
        var clips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        var song = new AudioClip();
        GameObject comic = null, tip = null;
        TextMeshProUGUI caption = null;
        Host.Load(() =>
        {
            Managers();
            new GameObject("Audio").AddComponent<AudioManager>();
            Add<SceneMusic>(new GameObject("Music"), "music", song);
            new GameObject("Buttons").AddComponent<PauseMusic>().gameObject.AddComponent<ContinueMusic>();
            Add<CustomSceneMusic>(new GameObject("Custom"), "_musicClip", new AudioClip());
            tip = new GameObject("Tip");
            Add<Level.Tooltip>(new GameObject("Tooltip"), "panel", tip, "text", tip.AddComponent<TextMeshProUGUI>());
            comic = new GameObject("Comic");
            comic.AddComponent<Animator>();
            // Steps change at 2 s and 4 s of an 8 s comic, and each step has its own clip from the
            // three.
            Add<Comics>(comic, "timeSteps", new[] { 2f, 4f }, "duration", 8f,
                "audioClips", new[] { 0, 1, 2 }.Select(i => Host.Set(new AudioData(), "clip", clips[i])));
            Add<Map.ComicsWindow>(new GameObject("ComicsWindow"), "comics", comic, "captionKeys", new[] { "lgf", "lgw", "lgg" },
                "caption", caption = new GameObject("Caption").AddComponent<TextMeshProUGUI>());
        });
        // Single fails unless exactly one source is playing, so each check also proves that no
        // other clip overlaps.
        AudioSource Playing() => AudioManager.Instance.GetComponentsInChildren<AudioSource>().Single(s => s.isPlaying);
        Host.Frame();
        Assert.Same(clips[0], Playing().clip);
        Assert.Equal("Collect food.", caption.text);

        // At 2.1 s the second step has begun with its clip and caption.
        Host.Run(2.1f);
        Assert.Same(clips[1], Playing().clip);
        Assert.Equal("Collect wood.", caption.text);
        // Moving on from the second step is expected to close the comic and reset the caption.
        comic.GetComponent<Comics>().MoveToNextStep();
        Assert.False(comic.activeSelf);
        Assert.Equal("Collect food.", caption.text);

        new GameObject("ComicsButton").AddComponent<ComicsButton>().OnPointerEnter(null);
        Assert.Equal("Watch the comic", tip.GetComponent<TextMeshProUGUI>().text);
        Object.FindObjectOfType<SceneMusic>().PlayMusic();
        Object.FindObjectOfType<PauseMusic>().MusicPause();
        // A second pause must leave every source silent.
        Object.FindObjectOfType<PauseMusic>().MusicPause();
        Assert.DoesNotContain(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
        // Continuing plays the scene's music song, not the custom clip.
        Object.FindObjectOfType<ContinueMusic>().MusicContinue();
        Assert.Same(song, Playing().clip);
    }
}
