// Plain stand-in for Unity's built-in components and assets that src/ uses (AudioClip, AudioSource,
// ParticleSystem, Camera, Collider2D, Animator, ScriptableObject). No sound device, no particles, no
// rendering: playing a sound prints what plays.
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Debug.Log("music plays " + clip.name);
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("music paused");
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Debug.Log("sound " + clip?.name + " at " + position + ", volume " + volume);
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool loop = true;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float aspect = 1.5f;
        public float orthographicSize = 10f;
    }

    public class Collider2D : Behaviour { }

    public class Animator : Behaviour
    {
        /// <summary>No animation runs in the stand-in.</summary>
        public void SetBool(string name, bool value) { }
    }

    public class ScriptableObject : Object
    {
        /// <summary>For the host only: an asset whose fields are read from a JSON data file.</summary>
        public static T LoadAsset<T>(string path) where T : ScriptableObject
        {
            T asset = JsonSerializer.Deserialize<T>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
            asset.name = Path.GetFileNameWithoutExtension(path);
            return asset;
        }
    }
}
