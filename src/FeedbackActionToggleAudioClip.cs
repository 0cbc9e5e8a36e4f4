/*
 * On each tap, plays one of two clips on the SFX channel depending on the toggled state,
 * optionally looping. Nothing plays before GameManager reports Playing. The AudioSource from the
 * last play is kept, so the next toggle can stop it repeating and OnDisable can stop it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CalviLioKit;

public class FeedbackActionToggleAudioClip : MonoBehaviour, IFeedbackAction {

	public AudioClip activeClip;
	public AudioClip inactiveClip;
	public bool activeOnStart;
	public bool playInLoop;
	public float volume;

	private AudioSource source;
	private bool isActive;
	private bool isGameStarted;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		isActive = !isActive;
		PlayAudioClip ();
    }

	private void PlayAudioClip()
	{
		if (source != null)
		{
			// Turning loop off lets the previous clip finish its current pass instead of cutting
			// it off.
			source.loop = false;
		}

		if (isActive)
		{
			// Before Playing, a tap still flips isActive but plays nothing.
			if (activeClip != null && isGameStarted) {
				source = GameManager.instance.soundKit.PlayClip (activeClip, SoundKitChannel.SFX_CHANNEL);
				source.volume = volume;
				source.loop = playInLoop;
			}
		}
		else if (inactiveClip != null && isGameStarted)
		{
			source = GameManager.instance.soundKit.PlayClip (inactiveClip, SoundKitChannel.SFX_CHANNEL);
			source.volume = volume;
			source.loop = playInLoop;
		}
	}

	void OnEnable()
	{
		// OnEnable runs before Start the first time, so it reads the game state directly rather
		// than relying on the subscription.
		OnGameStateChanged ();

		if (playInLoop) {
			PlayAudioClip ();
		}
	}

	void OnDisable()
	{
		if (playInLoop) {
			if (source != null) {
				source.Stop();
			}
		}
	}

	void OnGameStateChanged() {		
		switch (GameManager.instance.gameState)
		{
		case GameState.Playing:
			isGameStarted = true;
			break;
		default:
			break;			
		}
	}

	/// <summary>
	/// Awake runs before the first OnEnable, so a looping clip that OnEnable starts is already the
	/// one for the starting state.
	/// </summary>
	void Awake()
	{
		isActive = activeOnStart;
	}

	void Start()
	{
		GameManager.instance.gameStateChanged += OnGameStateChanged;
	}
}
