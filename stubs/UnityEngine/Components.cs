// Stands in for the Unity engine's components and assets: art and sound are named placeholders, and
// the audio device is a line `sound: <clip name>` on standard output.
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
        public Sprite sprite;
        public bool enabled = true;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    /// <summary>
    /// A sphere of radius half its object's localScale.x; MovePosition applies in the physics step.
    /// </summary>
    public class Rigidbody : Component
    {
        internal Vector3? target;

        public Vector3 velocity;

        public void MovePosition(Vector3 position)
        {
            target = position;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }
}
