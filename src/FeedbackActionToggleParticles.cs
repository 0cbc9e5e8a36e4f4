/*
 * On each tap, plays or stops a particle system. The state is applied again whenever the object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionToggleParticles : MonoBehaviour, IFeedbackAction {

	public ParticleSystem particles;
	public bool isEnabledOnStart;

	private bool isEnabled;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		isEnabled = !isEnabled;
		ShowParticles ();
    }

	void ShowParticles() {
		if (isEnabled) {
			particles.Play ();
		} else {
			particles.Stop ();
		}
	}

	void OnEnable()
	{
		// On the first enable this runs before Start, with isEnabled still false. Start then
		// applies isEnabledOnStart.
		ShowParticles ();
	}

	void Start()
	{
		isEnabled = isEnabledOnStart;
		ShowParticles ();
	}
}
