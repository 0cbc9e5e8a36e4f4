using UnityEngine;
using CalviLioKit;

/// <summary>
/// Plays the scene's shared particle effects at a world position.
/// </summary>
public class EffectsController : Singleton<EffectsController>
{
    public ParticleSystem successParticles;
    public ParticleSystem loveParticles;

    /// <summary>
    /// With restart, a burst that is still playing starts over at the new position.
    /// </summary>
    public void ShowSuccessParticles(Vector3 position, bool restart)
    {
        if (restart)
        {
            successParticles.Stop();
        }
        successParticles.transform.position = position;
        successParticles.Play();
    }

    public void ShowLoveParticles(Vector3 position)
    {
        loveParticles.transform.position = position;
        loveParticles.Play();
    }
}
