using System;
using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// A resource asset, known by its name.
    /// </summary>
    public class Resource : ScriptableObject
    {
    }

    /// <summary>
    /// A count of a resource.
    /// </summary>
    [Serializable]
    public class ResourceValue
    {
        public Resource Resource;
        public float Count;
    }
}
