// Stand-in for the Unity engine: camera, audio, animator, particles and colliders; they keep what is set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? aspectSet;
        public static Camera main => allCameras.FirstOrDefault(c => c.tag == "MainCamera");
        public static Camera[] allCameras => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float aspect { get => aspectSet ?? Screen.width * rect.width / (Screen.height * rect.height); set => aspectSet = value; }
        public float orthographicSize { get; set; } = 1f;

        // Plain orthographic mapping around the camera position (rotation is ignored).
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3((d.x / (orthographicSize * aspect) + 1) * 0.5f * Screen.width * rect.width + rect.x * Screen.width,
                               (d.y / orthographicSize + 1) * 0.5f * Screen.height * rect.height + rect.y * Screen.height, d.z);
        }
        /// <summary>
        /// This inverts WorldToScreenPoint and also ignores rotation and perspective, whereas Unity
        /// applies the camera's rotation and, for a perspective camera, its projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float vx = (s.x - rect.x * Screen.width) / (Screen.width * rect.width) * 2 - 1, vy = (s.y - rect.y * Screen.height) / (Screen.height * rect.height) * 2 - 1;
            return transform.position + new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, s.z);
        }
    }

    public class AudioClip : Object { public float length { get; set; } }
    public class AudioSource : Behaviour
    {
        bool playing;
        float playedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        // A clip that does not loop ends after its length; a placeholder clip, with no length set, plays on.
        public bool isPlaying => playing && clip != null && enabled && gameObject.activeInHierarchy && (loop || clip.length == 0 || Time.time < playedAt + clip.length);
        public void Play() { playing = true; playedAt = Time.time; }
        public void Stop() => playing = false;
    }
    public class AudioListener : Behaviour { }

    // Keeps the parameters the code sets (a trigger is kept as true).
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters { get; } = new Dictionary<string, object>();
        /// <summary>
        /// Unity clears a trigger once a transition uses it; here it stays true until the same name
        /// is set again.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
}
