// Stand-in for Unity's rendering (UnityEngine: Renderer, MeshRenderer, SkinnedMeshRenderer, Mesh, Material, Shader, textures, Graphics, Light, RenderSettings, ParticleSystem): holds state, draws nothing. Plain replacement, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        static Shader() { EngineLoop.OnReset += found.Clear; }

        internal Shader() { }

        // Every name is served: the stand-in has no shader assets to miss.
        public static Shader Find(string name)
        {
            // An unknown name gets a new Shader here, unlike Unity, whose Shader.Find returns null
            // for a shader it cannot find.
            if (!found.TryGetValue(name, out Shader s))
            {
                found[name] = s = new Shader { name = name };
            }
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public Material(Shader shader)
        {
            this.shader = shader;
            SetColor("_Color", Color.white);
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero; }
        public void SetColor(string name, Color value) { vectors[name] = value; }
        public Color GetColor(string name) { return GetVector(name); }
    }

    // materials/material hand out this renderer's own copies (named "... (Instance)"); the shared ones are left alone.
    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        private List<Material> owned = new List<Material>();

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                {
                    if (shared[i] != null && !owned.Contains(shared[i]))
                    {
                        Material copy = new Material(shared[i]);
                        copy.name = shared[i].name + " (Instance)";
                        owned.Add(copy);
                        shared[i] = copy;
                    }
                }
                return (Material[])shared.Clone();
            }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { SetFirst(value); }
        }

        private void SetFirst(Material m)
        {
            if (shared.Length == 0)
            {
                shared = new Material[1];
            }
            shared[0] = m;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private Dictionary<int, float> weights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }

        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
        public float GetBlendShapeWeight(int index) { return weights.TryGetValue(index, out float v) ? v : 0f; }
    }

    // Only blend shape names are held.
    public class Mesh : Object
    {
        private readonly List<string> shapes = new List<string>();

        public int blendShapeCount { get { return shapes.Count; } }
        public int GetBlendShapeIndex(string blendShapeName) { return shapes.IndexOf(blendShapeName); }
        public string GetBlendShapeName(int shapeIndex) { return shapes[shapeIndex]; }

        /// <summary>
        /// Only the name is kept, and frameWeight and the delta arrays are ignored, so a second
        /// frame for the same name adds nothing. Unity stores each frame's deltas and weight.
        /// </summary>
        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            if (!shapes.Contains(shapeName))
            {
                shapes.Add(shapeName);
            }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
    }

    public static class Graphics
    {
        /// <summary>
        /// The empty body leaves dest unchanged, unlike Unity, whose Blit draws source into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Light : Behaviour
    {
    }

    public static class RenderSettings
    {
        static RenderSettings() { EngineLoop.OnReset += () => skybox = null; }

        public static Material skybox { get; set; }
    }

    public class ParticleSystem : Component
    {
        private bool looping = true;

        // Like Unity's, a view whose setters write through to its particle system.
        public struct MainModule
        {
            private readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public bool loop { get { return ps.looping; } set { ps.looping = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>
        /// Play does nothing in this stub, unlike Unity, where it starts the system emitting.
        /// </summary>
        public void Play() { }
    }
}
