/*
 * Returns the first camera in list order that is free, or null when none is. It does not mark the
 * camera as taken.
 */
using System.Collections.Generic;
using UnityEngine;

public class RendererCameraPool : MonoBehaviour
{
    [SerializeField] private List<RendererCamera> cameras;

    public RendererCamera GetNextFreeCamera()
    {
        foreach (var camera in cameras)
        {
            if (camera.IsFree)
                return camera;
        }

        return null;
    }
}
