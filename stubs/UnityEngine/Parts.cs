// Stand-in for the Unity engine's physics, animation, audio and particle parts, its Debug log and
// the inspector's attributes. No physics, animation, sound or rendering runs here: each part only
// keeps the state the scripts give it, so that the host can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }

        /// <summary>
        /// A force over one physics step of 0.02 s changes the velocity of this body of mass 1 by
        /// force * 0.02.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * 0.02f;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public void SetTrigger(int id)
        {
            parameters[id] = true;
        }

        public void ResetTrigger(int id)
        {
            parameters[id] = false;
        }

        public void SetBool(int id, bool value)
        {
            parameters[id] = value;
        }

        /// <summary>
        /// A bool, or a trigger that is set and not yet reset.
        /// </summary>
        public bool GetBool(int id)
        {
            return parameters.TryGetValue(id, out bool value) && value;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        double startTime;
        bool isStarted;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>
        /// A clip plays for its length, or on and on while it loops.
        /// </summary>
        public bool isPlaying
        {
            get { return isStarted && clip != null && (loop || EngineLoop.time < startTime + clip.length); }
        }

        public void Play()
        {
            isStarted = true;
            startTime = EngineLoop.time;
        }

        public void Stop()
        {
            isStarted = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// What has been logged, for the host to read.
        /// </summary>
        public static readonly List<string> messages = new List<string>();

        public static void Log(object message)
        {
            messages.Add(message.ToString());
            System.Console.WriteLine(message);
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : System.Attribute
    {
        public SpaceAttribute(float height = 8f)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
    public class HideInInspector : System.Attribute
    {
    }
}
