// Stand-in for the Unity engine: rendering types as plain data (meshes, renderers, materials, particles).
namespace UnityEngine
{
    public class Material : Object
    {
        internal Renderer owner;
        public Color color = Color.white;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial.owner == this) return sharedMaterial;
                var m = new Material { owner = this };
                if (sharedMaterial != null) { m.color = sharedMaterial.color; m.name = sharedMaterial.name; }
                return sharedMaterial = m;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public enum ParticleSystemStopAction { None, Destroy }

    // Plays from its first frame for main.duration seconds, then does its stopAction.
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { set => ps.duration = value; }
            public ParticleSystemStopAction stopAction { set => ps.stopAction = value; }
        }

        float duration = 5f, time;
        bool stopped;
        ParticleSystemStopAction stopAction;
        public MainModule main => new MainModule { ps = this };

        internal override void EngineUpdate()
        {
            if (stopped || (time += Time.deltaTime) < duration - 1e-4f) return;
            stopped = true;
            if (stopAction == ParticleSystemStopAction.Destroy) Destroy(gameObject);
        }
    }
}
