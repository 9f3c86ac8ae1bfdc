// Stand-in for the Unity engine: rendering types as plain data (meshes, renderers, materials, particles).
namespace UnityEngine
{
    public class Shader : Object { }

    public class Material : Object
    {
        internal Renderer owner;
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public void RecalculateNormals() { }
        public void RecalculateBounds()
        {
            bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
            foreach (var v in vertices) bounds.Encapsulate(v);
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial.owner == this) return sharedMaterial;
                var m = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
                m.owner = this;
                return sharedMaterial = m;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public enum ParticleSystemStopAction { None, Disable, Destroy }

    // Plays from its first frame for main.duration seconds (unless main.loop), then does its stopAction.
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public ParticleSystemStopAction stopAction { get => ps.stopAction; set => ps.stopAction = value; }
        }

        float duration = 5f, time;
        bool loop, started;
        ParticleSystemStopAction stopAction;
        public MainModule main => new MainModule { ps = this };
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; time = 0f; }
        public void Stop() { isPlaying = false; }

        internal override void EngineUpdate()
        {
            if (!started) { started = true; Play(); }
            if (!isPlaying || loop || (time += Time.deltaTime) < duration - 1e-4f) return;
            isPlaying = false;
            if (stopAction == ParticleSystemStopAction.Destroy) Destroy(gameObject);
            else if (stopAction == ParticleSystemStopAction.Disable) gameObject.SetActive(false);
        }
    }
}
