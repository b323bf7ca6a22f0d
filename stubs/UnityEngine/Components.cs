// Stand-in for Unity's built-in components the game names: AudioSource (silent), Collider/BoxCollider,
// Rigidbody and Canvas. No physics, no sound, no rendering.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { isPlaying = false; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
    }

    public sealed class Canvas : Behaviour
    {
    }
}
