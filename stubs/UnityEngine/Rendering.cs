// Stand-in for Unity's rendering types, as values only: nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = Color.black;
    }

    public class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader, even for a name Unity could not find; Unity returns
        /// null in that case.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = string.Empty;
        }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>
        /// A property that was never set reads as white here, whatever the shader; in Unity the
        /// value comes from the shader.
        /// </summary>
        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color value) ? value : Color.white;
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public void CopyPropertiesFromMaterial(Material source)
        {
            shader = source.shader;

            foreach (var pair in source.colors)
                colors[pair.Key] = pair.Value;
        }
    }

    // Every mesh is a unit cube.
    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        private bool instanced;

        // The first read gives this renderer its own copy of the shared material, as in Unity.
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }

                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        protected virtual Vector3 LocalSize
        {
            get { return Vector3.zero; }
        }

        /// <summary>
        /// Rotation is ignored here, so the box is the local size times lossyScale; Unity's world
        /// bounds grow to enclose a rotated object.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(LocalSize, transform.lossyScale)); }
        }
    }

    public class MeshRenderer : Renderer
    {
        protected override Vector3 LocalSize
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter == null || filter.mesh == null ? Vector3.zero : Vector3.one;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        /// <summary>
        /// The size is always one unit whatever the sprite; in Unity it follows the sprite.
        /// </summary>
        protected override Vector3 LocalSize
        {
            get { return Vector3.one; }
        }
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
