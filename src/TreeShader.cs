/*
 * Tints tree sprites by writing four colour-and-opacity pairs (multiply, overlay, screen and
 * overwrite) into material properties whose IDs are looked up once. When the sprites list is
 * non-empty, Awake assigns treeMaterial to each listed renderer. Otherwise, Awake takes this
 * object's own SpriteRenderer material and writes all eight properties to it. ExecuteInEditMode
 * makes Awake run in the editor as well as in play mode.
 */
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class TreeShader : MonoBehaviour
{
    [SerializeField] private Color _multiplyColor;
    /// <summary>
    /// Range limits the opacities to 0..1 only when they are edited in the Inspector.
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField] private float _multiplyOpacity = 0.0f;
    [SerializeField] private Color _overlayColor;
    [Range(0f, 1f)]
    [SerializeField] private float _overlayOpacity = 0.0f;
    [SerializeField] private Color _screenColor;
    [Range(0f, 1f)]
    [SerializeField] private float _screenOpacity = 0.0f;
    [SerializeField] private Color _overwriteColor;
    [Range(0f, 1f)]
    [SerializeField] private float _overwriteOpacity = 0.0f;

    /// <summary>
    /// When non-empty, these renderers are used instead of this object's own SpriteRenderer.
    /// </summary>
    [SerializeField] private List<SpriteRenderer> sprites;
    [SerializeField] private Material treeMaterial;
    
    /// <summary>
    /// Set only when sprites is empty; stays null when this object has no SpriteRenderer.
    /// </summary>
    private Material _material = null;

    /// <summary>
    /// These IDs are computed once for the class and must match the shader's property names
    /// exactly.
    /// </summary>
    static int _multiplyColorProperty = Shader.PropertyToID("_multiplyColor");
    static int _multiplyOpacityProperty = Shader.PropertyToID("_multiplyOpacity");
    static int _overlayColorProperty = Shader.PropertyToID("_overlayColor");
    static int _overlayOpacityProperty = Shader.PropertyToID("_overlayOpacity");
    static int _screenColorProperty = Shader.PropertyToID("_screenColor");
    static int _screenOpacityProperty = Shader.PropertyToID("_screenOpacity");
    static int _overwriteColorProperty = Shader.PropertyToID("_overwriteColor");
    static int _overwriteOpacityProperty = Shader.PropertyToID("_overwriteOpacity");

    private void Awake()
    {
        if (sprites.Count > 0)
        {
            foreach (SpriteRenderer sprite in sprites)
            {
                sprite.material = treeMaterial;
            }
        }
        else
        {
            try
            {
                // Reading Renderer.material gives this renderer its own material instance, so
                // these values affect only this object.
                _material = GetComponent<SpriteRenderer>()?.material;
                UpdateMaterial();
            }
            catch
            {
                // Any exception while getting or writing the material is logged as a warning
                // instead of ending Awake.
                Debug.LogWarning("ErrorInTreeShader");
            }
        }
    }

    private void UpdateMaterial()
    {
        if (sprites.Count > 0)
        {
            foreach (SpriteRenderer sprite in sprites)
            {
                SetPropertiesForMaterial(sprite?.material);
            }
        }
        else if (_material != null)
        {
            SetPropertiesForMaterial(_material);
        }
    }

    /// <summary>
    /// Writes all four colours and then all four opacities; the material passed in must not be
    /// null.
    /// </summary>
    private void SetPropertiesForMaterial(Material material)
    {
        material.SetColor(_multiplyColorProperty, _multiplyColor); 
        material.SetColor(_overlayColorProperty, _overlayColor); 
        material.SetColor(_screenColorProperty, _screenColor); 
        material.SetColor(_overwriteColorProperty, _overwriteColor); 

        material.SetFloat(_multiplyOpacityProperty, _multiplyOpacity); 
        material.SetFloat(_overlayOpacityProperty, _overlayOpacity); 
        material.SetFloat(_screenOpacityProperty, _screenOpacity); 
        material.SetFloat(_overwriteOpacityProperty, _overwriteOpacity); 
    }
}
