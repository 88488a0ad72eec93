/*
 * On start, replaces this renderer's material with the fallback material and logs an error.
 */
using UnityEngine;

public class ShaderAdapter : MonoBehaviour
{
    [SerializeField]
    private Material _fallbackMaterial = null;

    private void Start()
    {
        GetComponent<Renderer>().material = _fallbackMaterial;
        Debug.LogError("Using fallback materials. Shaders 4.5 not supported");
    }
}
