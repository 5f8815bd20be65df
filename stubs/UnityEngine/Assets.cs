// Stand-in for the Unity engine's assets, renderers, sound and UI, which no registry serves: only
// what src/ calls. Sprites and clips are blank placeholders, as the art is missing.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Vector2 size;
    }

    /// <summary>
    /// The sound device's stand-in: a clip played is printed by name.
    /// </summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("voice: " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
