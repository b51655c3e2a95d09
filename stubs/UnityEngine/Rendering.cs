// Stand-in for Unity's art and media: meshes, materials, sprites, fonts, renderers, text meshes,
// particles, audio and cameras. Blank placeholders that keep what is set on them; nothing is drawn
// or played.
using StandIn;

namespace UnityEngine
{
    /// <summary>An art asset; it is listed for Resources.FindObjectsOfTypeAll.</summary>
    public class Asset : Object
    {
        /// <summary>
        /// Each asset is kept in Engine.assets once constructed; a renderer's material and a
        /// filter's mesh return the shared asset, where Unity hands out a copy.
        /// </summary>
        public Asset() { Engine.assets.Add(this); }
    }

    public sealed class Mesh : Asset { }

    public sealed class Material : Asset { }

    public sealed class Sprite : Asset { }

    public sealed class Font : Asset { }

    public sealed class AudioClip : Asset
    {
        public float length = 1f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public sealed class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        /// <summary>
        /// The screen point is ignored: every ray starts at the camera and runs along its forward
        /// axis.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }
}
