/*
 * Draws a unit through an off-screen render camera. Once SceneLoader reports the render scene
 * loaded, it takes a free camera from the pool and puts that camera's texture on this sprite's
 * material. It then spawns the model prefab under the camera and gives the model's Animator to the
 * level object and the runner. The camera goes back to the pool when this unit is destroyed.
 */
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components;
using Belmera.Game.LevelObject.Components.Runner;
using UnityEngine;

public class RenderedUnit : MonoBehaviour, IAnimatorProvider
{
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private GameObject prefab;
    [SerializeField] private LevelObject levelObject;
    private RendererCamera rendererCamera;
    void Awake()
    {
        SceneLoader.LoadCompleteHandler += SceneLoaded;
    }

    private void SceneLoaded()
    {
        Debug.LogError("Scene loaded!");
        sprite.color = Color.white;
        // Reading sprite.material yields this renderer's own material instance, so the texture set
        // below affects only this unit.
        var spriteMaterial = sprite.material;
        // GetNextFreeCamera returns null when every camera is taken; the unit then stays undrawn.
        rendererCamera = FindObjectOfType<RendererCameraPool>().GetNextFreeCamera();
        if (rendererCamera == null)
        {
            return;
        }
        rendererCamera.gameObject.SetActive(true);
        spriteMaterial.SetTexture("RenTexture2D", rendererCamera.GetTexture());

        var obj = rendererCamera.SetObject(prefab);
        // The Rotator gets the runner and level object so it can face the model along the unit's
        // movement and state.
        obj.GetComponentInChildren<Rotator>().SetRunner(gameObject.GetComponent<RunnerComponent>());
        obj.GetComponentInChildren<Rotator>().SetLevelObject(levelObject);
        var animator = obj.GetComponentInChildren<Animator>();

        levelObject.SetAnimator(animator);
        gameObject.GetComponent<RunnerComponent>().SetAnimator(animator);

    }

    private void OnDestroy()
    {
        SceneLoader.LoadCompleteHandler -= SceneLoaded;
        if (rendererCamera != null)
        {
            rendererCamera.Free();
        }
    }

    /// <summary>
    /// Returns the Animator from the prefab asset, not from the copy spawned and wired in
    /// SceneLoaded.
    /// </summary>
    public Animator GetAnimator()
    {
        return prefab.GetComponentInChildren<Animator>();
    }
}
