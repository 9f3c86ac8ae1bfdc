// Stand-in for the Unity engine: rendering types as plain data (meshes, renderers, materials, particles, lights).
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
        public Color GetColor(string name) { return color; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public void Clear() { vertices = normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        // As Unity: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                    sharedMaterial = sharedMaterial == null ? new Material((Shader)null) { owner = this } : new Material(sharedMaterial) { owner = this };
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
        public Material[] materials { get => new[] { material }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
            public ParticleSystemStopAction stopAction { get => ps.stopAction; set => ps.stopAction = value; }
        }

        float duration = 5f;
        bool loop, playOnAwake = true, started;
        ParticleSystemStopAction stopAction;
        public MainModule main => new MainModule { ps = this };
        public bool isPlaying { get; private set; }
        public float time;

        public void Play() { isPlaying = true; time = 0f; }
        public void Stop() { isPlaying = false; }

        internal override void EngineUpdate()
        {
            if (!started) { started = true; if (playOnAwake) Play(); }
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (loop || time < duration) return;
            isPlaying = false;
            if (stopAction == ParticleSystemStopAction.Destroy) Destroy(gameObject);
            else if (stopAction == ParticleSystemStopAction.Disable) gameObject.SetActive(false);
        }
    }
}
