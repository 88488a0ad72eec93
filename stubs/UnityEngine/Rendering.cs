// Stand-in for the Unity engine (UnityEngine): renderers, materials, cameras, gizmos and animators.
// Nothing is drawn; every value is kept so that it can be read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id))
            {
                ids[name] = id = ids.Count + 1;
            }
            return id;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, object> properties = new Dictionary<int, object>();

        /// <summary>
        /// Unity has no parameterless Material constructor; there a material is made from a shader
        /// or from another material.
        /// </summary>
        public Material() { }

        public Material(Material source)
        {
            name = source?.name;
            if (source != null)
            {
                foreach (var p in source.properties) properties[p.Key] = p.Value;
            }
        }

        public void SetFloat(int nameID, float value) => properties[nameID] = value;
        public float GetFloat(int nameID) => properties.TryGetValue(nameID, out var v) ? (float)v : 0;
        public void SetColor(int nameID, Color value) => properties[nameID] = value;
        public Color GetColor(int nameID) => properties.TryGetValue(nameID, out var v) ? (Color)v : default;
        public void SetTexture(string name, Texture value) => properties[Shader.PropertyToID(name)] = value;
        public Texture GetTexture(string name) => properties.TryGetValue(Shader.PropertyToID(name), out var v) ? (Texture)v : null;
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        private Material instance;

        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get => instance ?? m_Material;
            set
            {
                m_Material = value;
                instance = null;
            }
        }

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            // The copy keeps the source's name unchanged, while Unity appends " (Instance)" to the
            // copy's name.
            get => instance ??= new Material(m_Material);
            set => sharedMaterial = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public class Camera : Behaviour
    {
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        [field: SerializeField] public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// The size here is fixed, while Unity reports the size of the screen or target texture the
        /// camera renders to.
        /// </summary>
        public int pixelWidth => 1920;
        public int pixelHeight => 1080;

        public static Camera main => Engine.Find<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        /// <summary>
        /// The camera is treated as orthographic and unrotated, while Unity also handles
        /// perspective projection and the camera's rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            var c = transform.position;
            return new Vector3(c.x + (position.x - pixelWidth / 2f) * unit, c.y + (position.y - pixelHeight / 2f) * unit, c.z + position.z);
        }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) => Host.gizmos.Add((center, radius));
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name) => state == name;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        // The state machine behaviours of its controller's states.
        [SerializeField] internal List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string state;
        internal float normalizedTime;

        /// <summary>
        /// Exit and enter callbacks run at once inside Play here, while Unity runs state machine
        /// behaviours during the animator's update.
        /// </summary>
        public void Play(string stateName)
        {
            if (state == stateName)
            {
                return;
            }
            if (state != null)
            {
                behaviours.ForEach(b => b.OnStateExit(this, new AnimatorStateInfo(state, normalizedTime), 0));
            }
            state = stateName;
            normalizedTime = 0;
            behaviours.ForEach(b => b.OnStateEnter(this, new AnimatorStateInfo(state, 0), 0));
        }

        /// <summary>
        /// layerIndex is ignored, so there is a single state, while Unity keeps one state per
        /// layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, normalizedTime);

        /// <summary>
        /// Any name is stored here, while Unity warns when a parameter does not exist.
        /// </summary>
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }
}
