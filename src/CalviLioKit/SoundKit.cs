using UnityEngine;

namespace CalviLioKit
{
    /// <summary>
    /// Plays clips on AudioSources kept under one child object per channel. A source that has
    /// stopped is used again for the next clip of its channel.
    /// </summary>
    public class SoundKit : MonoBehaviour
    {
        /// <summary>
        /// Hands back the source the clip plays on, at full volume and not looping, so that the
        /// caller can change its volume and loop, fade it or stop it.
        /// </summary>
        public AudioSource PlayClip(AudioClip clip, SoundKitChannel channel = SoundKitChannel.SFX_CHANNEL)
        {
            Transform channelGroup = transform.Find(channel.ToString());
            if (channelGroup == null)
            {
                channelGroup = new GameObject(channel.ToString()).transform;
                channelGroup.SetParent(transform, false);
            }

            AudioSource source = null;
            foreach (AudioSource channelSource in channelGroup.GetComponents<AudioSource>())
            {
                if (!channelSource.isPlaying)
                {
                    source = channelSource;
                    break;
                }
            }
            if (source == null)
            {
                source = channelGroup.gameObject.AddComponent<AudioSource>();
            }

            source.clip = clip;
            source.volume = 1f;
            source.loop = false;
            source.Play();
            return source;
        }
    }
}
