// Stand-in for the engine's built-in components and assets (not the engine): plain holders of
// their state. Nothing is drawn or heard.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5.4f;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / (rect.height * Screen.height);
        Vector2 PixelCentre => new Vector2((rect.x + rect.width / 2f) * Screen.width, (rect.y + rect.height / 2f) * Screen.height);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            Vector2 c = PixelCentre;
            return new Vector3(p.x + (position.x - c.x) * UnitsPerPixel, p.y + (position.y - c.y) * UnitsPerPixel, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            Vector2 c = PixelCentre;
            return new Vector3(c.x + (position.x - p.x) / UnitsPerPixel, c.y + (position.y - p.y) / UnitsPerPixel, position.z - p.z);
        }
    }

    public class Renderer : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>Nothing is heard; the clip's name is printed instead.</summary>
        public void PlayOneShot(AudioClip oneShot) => Debug.Log("Sound: " + oneShot?.name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Material : Object { }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
