using UnityEngine;

/// <summary>
/// One pooled camera that renders its child model into a render texture.
/// </summary>
public class RendererCamera : MonoBehaviour
{
    private Camera camera;
    public bool IsFree
    {
        get => isFree;
        private set => isFree = value;
    }

    private bool isFree = true;
    private RenderTexture renderTexture;
    private GameObject model;

    void Awake()
    {
        camera = GetComponentInChildren<Camera>();
        // The target texture is cached from the camera as set up in the scene.
        renderTexture = camera.targetTexture;
    }

    public RenderTexture GetTexture()
    {
        if (renderTexture == null)
        {
            Debug.LogError("RenderTexture is null");
        }
        return renderTexture;
    }

    public GameObject SetObject(GameObject prefab)
    {
        // The model is spawned at the camera rig and parented to it, so it moves with the rig.
        var obj = Instantiate(prefab, transform.position, Quaternion.identity);
        obj.transform.SetParent(transform);
        // The camera stays taken until Free.
        IsFree = false;
        model = obj;
        return obj;
    }

    /// <summary>
    /// Destroys the spawned model and hands the camera back to the pool.
    /// </summary>
    public void Free()
    {
        Destroy(model);
        IsFree = true;
    }
}
