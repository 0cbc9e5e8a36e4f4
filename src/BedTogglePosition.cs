/*
 * Animates a bed between a lying pose and a raised pose, with DOTween tweens of 0.3 s. A tap
 * through IFeedbackAction triggers it, and so do BedCharacterReceiver's drag and capture events.
 * isBedRaised guards each transition, so repeated calls replay no tweens or sounds. Each
 * transition tells the receiver, which then updates the sleeping effects.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using CalviLioKit;

public class BedTogglePosition : MonoBehaviour, IFeedbackAction {

	public BedCharacterReceiver bedCharacterReceiver;
	public Transform bedTop;
	public Transform bedSheet;
	public Transform bedSides;
	public Transform bedPillow;
	public Transform capturePivot;

	public bool hasCharacterOnStart;

	private bool isBedStanding;
	private bool isBedRaised;

	void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		// A tap flips the state: a raised bed lowers, and a lowered bed rises.
		isBedStanding = !isBedRaised;
		if (isBedStanding) {
			RaiseBed ();
		} else {
			LowerBed ();
		}
    }

	public void RaiseBed() {
		if (!isBedRaised) {
			isBedRaised = true;
			bedPillow.DOLocalRotate (new Vector3 (-10f, 0f, 0f), 0.3f);
			bedPillow.DOLocalMove (new Vector3 (0f, 1.6f, -0.8f), 0.3f);

			bedTop.DOLocalRotate (new Vector3 (-35f, 0f, 0f), 0.3f);
			bedSides.DOLocalMoveY (-0.2f, 0.3f);

			bedSheet.DOScale (new Vector3 (1f, 1f, 0.7f), 0.3f);
			capturePivot.DOLocalRotate (new Vector3 (-30f, 0f, 0f), 0.3f);

			// The raised pose counts as uncovered, so the receiver stops the sleeping particles
			// and resets the eyes.
			bedCharacterReceiver.OnBedStanding ();
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.bedRaised);
		}
	}

	public void LowerBed() {
		if (isBedRaised) {
			isBedRaised = false;
			bedPillow.DOLocalRotate (new Vector3 (0f, 0f, 0f), 0.3f);
			bedPillow.DOLocalMove (new Vector3 (0f, 1.27f, -0.4f), 0.3f);

			bedTop.DOLocalRotate (new Vector3 (0f, 0f, 0f), 0.3f);
			bedSides.DOLocalMoveY (0f, 0.3f);

			bedSheet.DOScale (Vector3.one, 0.3f);
			capturePivot.DOLocalRotate (new Vector3 (0f, 0f, 0f), 0.3f);

			// Lowering counts as covered, which brings back the sleeping particles and the smiling
			// eyes if a character is captured.
			bedCharacterReceiver.OnBedLying ();
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.bedLifted);
		}
	}

	void Start()
	{
		// Applies the raised pose instantly without tweens or sound, and marks the bed raised, so
		// the first tap lowers it.
		if (hasCharacterOnStart) {
			isBedStanding = true;
			isBedRaised = true;
			bedPillow.localRotation = Quaternion.Euler (new Vector3 (-10f, 0f, 0f));
			bedPillow.localPosition = new Vector3 (0f, 1.6f, -0.8f);

			bedTop.localRotation = Quaternion.Euler (new Vector3 (-35f, 0f, 0f));
			bedSides.localPosition = new Vector3 (0f, -0.2f, 0f);

			bedSheet.localScale = new Vector3 (1f, 1f, 0.7f);
			capturePivot.localRotation = Quaternion.Euler (new Vector3 (-30f, 0f, 0f));
		}
	}
}
