// Stand-in for Unity's engine: the components and GUI pieces that the game's scripts use.
using System.Globalization;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
        public Rect pixelInset;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool isPlaying;

        /// <summary>
        /// Play only sets the flag, which stays set until Stop; in Unity isPlaying turns false by
        /// itself once a clip ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip sound, float volumeScale) =>
            Engine.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound {0} at {1:F2}", sound.name, volume * volumeScale));
    }

    public class Collider : Component
    {
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Move just adds the motion, ignoring colliders, slopes and steps, which Unity's
        /// CharacterController.Move respects.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    /// <summary>Mass 1, no gravity: a force changes the velocity, and each frame moves the body by it.</summary>
    public class Rigidbody : Component
    {
        internal Vector3 velocity;

        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Time.deltaTime;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class GUIStyle
    {
        public string name;

        public static implicit operator GUIStyle(string name) => new GUIStyle { name = name };
    }

    public static class GUI
    {
        /// <summary>True when this frame's click falls inside the button.</summary>
        public static bool Button(Rect position, Texture image, GUIStyle style) =>
            Input.click is (float x, float y) && x >= position.x && x < position.x + position.width
                && y >= position.y && y < position.y + position.height;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
