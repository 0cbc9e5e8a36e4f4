/*
 * Drives a robot that wanders once active. Each leg moves it in a straight line to Front over 2 s
 * while Neon spins, then picks a random new heading. Hitting a "Boundary" trigger turns it away
 * instead. A tap toggles between a hop that starts the travel and a squash that stops it. Every
 * tap and boundary hit first cancels all running tweens on the robot parts. Enabling starts the
 * wandering at once, and disabling stops it and resets the position.
 */
using CalviLioKit;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CleaningRobot : MonoBehaviour, IFeedbackAction {

	public Transform Robot;
	public Transform Neon;
	public Transform Destination;
	public Transform Front;
	public ParticleSystem dustParticles;

	[Space(12), Header("AudioClips")]
	public AudioClip onRobotOnClip;
	public AudioClip onRobotOffClip;

	private bool isActive;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		OnTapOnRobot ();
    }

	void OnTapOnRobot()
	{
		// Killing the tweens first stops the current leg, so turning the robot off halts it where
		// it stands.
		CancelTweens ();

		if (isActive){
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnTapSound);
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.cleaningRobotOff);
			StopCleaning ();
		}else{
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnTapSound);
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.cleaningRobotOn);
			StartCleaning ();
		}		
	}

	void StartCleaning()
	{
		isActive = true;
		Robot.DOScale(new Vector3(1.1f, 0.8f, 1.1f), 0.1f).SetEase(Ease.InOutSine);
		// The delays chain the hop. It squashes from 0 to 0.1 s, rises from 0.1 to 0.2 s, falls
		// from 0.2 to 0.4 s, and settles elastically from 0.4 to 0.9 s.
		Robot.DOLocalMoveY (0.2f, 0.1f).SetEase(Ease.OutExpo).SetDelay(0.1f);
		Robot.DOScale(new Vector3(0.8f, 1.2f, 0.8f), 0.1f).SetDelay(0.1f);
		Robot.DOLocalMoveY (0f, 0.2f).SetDelay(0.2f).SetEase(Ease.InExpo);
		Robot.DOScale(Vector3.one, 0.5f).SetDelay(0.4f).SetEase(Ease.OutElastic);
		// This scale tween is used as a 0.5 s timer, and its completion starts the first leg.
		transform.DOScale(Vector3.one, 0.5f).OnComplete (AnimateToDirection);
	}

	void StopCleaning()
	{
		isActive = false;
		dustParticles.Stop ();
		Robot.DOScale(new Vector3(1.1f, 0.7f, 1.1f), 0.1f).SetEase(Ease.OutExpo);
		Robot.DOScale(Vector3.one, 0.5f).SetDelay(0.1f).SetEase(Ease.OutElastic);
		Neon.DOLocalRotate(new Vector3(0f, 90f, 0f), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuint);
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Boundary") {
			CancelTweens ();
			HitAnimation ();
		}
	}

	void HitAnimation()
	{
		if (!gameObject.activeInHierarchy) {
			Sleep ();
			return;
		}

		// The added yaw is 140 to 220 degrees. For example, a random value of 0.5 adds 180, which
		// reverses the direction.
		Destination.transform.rotation = Quaternion.Euler (Destination.transform.rotation.eulerAngles + new Vector3 (0f, 140f + (UnityEngine.Random.value * 80f), 0f));
		AnimateToDirection ();
	}

	void OnArrival()
	{
		if (!gameObject.activeInHierarchy) {
			Sleep ();
			return;
		}

		// The new heading is fully random, from 0 to 360 degrees.
		Destination.transform.rotation = Quaternion.Euler (new Vector3 (0f, UnityEngine.Random.value * 360f, 0f));
		AnimateToDirection ();
	}

	void AnimateToDirection()
	{
		dustParticles.Play ();
		if (!gameObject.activeInHierarchy) {
			Sleep ();
			return;
		}

		transform.DOMove(Front.position, 2f).SetEase(Ease.Linear)
			.OnComplete (OnArrival);

		Neon.DOLocalRotate(new Vector3(0f, 360f, 0f), 2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
	}

	private void Sleep()
	{
		isActive = false;
		CancelTweens ();
	}

	void CancelTweens()
	{
		Robot.DOKill ();
		Neon.DOKill ();
		Destination.DOKill ();
		transform.DOKill ();
	}

	void OnEnable()
	{
		// Enabling counts as active and starts a leg without needing a tap.
		isActive = true;
		OnArrival ();
	}

	void OnDisable()
	{
		dustParticles.Stop ();
		CancelTweens ();

		// The reset gives each re-enable the same starting spot.
		transform.localPosition = new Vector3 (0f, 0f, -1f);
	}
}
