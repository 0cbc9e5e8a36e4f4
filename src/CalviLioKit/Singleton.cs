using UnityEngine;

namespace CalviLioKit
{
    /// <summary>
    /// One component of a kind per scene, reached through instance. The instance is looked up on
    /// first use, not set in an Awake, so a subclass keeps its own Awake; a destroyed instance is
    /// looked up again.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T sceneInstance;

        public static T instance
        {
            get
            {
                if (sceneInstance == null)
                {
                    sceneInstance = FindObjectOfType<T>();
                }
                return sceneInstance;
            }
        }
    }
}
