/*
 * Reacts to a character being placed in, or dragged over, a bed. While a character is captured it
 * shows the bed screen, and it switches the sleeping particles and the character's eyes depending
 * on whether the sheet covers the character. When a BedTogglePosition is linked, dragging over or
 * away raises or lowers the bed, and the bed calls back OnBedStanding or OnBedLying. Without one,
 * the sheet itself shrinks and regrows. BedSheetTouchDetector can also set the sheet directly
 * through UpdateSheetSize. A capture with sound raises the bed only once GameManager has reported
 * the Playing state.
 */
using CalviLioKit;
using UnityEngine;
using DG.Tweening;

public class BedCharacterReceiver : MonoBehaviour, ICharacterCaptorEvents {

	public GameObject sleepingParticlesObject;
	public Transform bedSheetTransform;
	public BoxCollider sheetTouchDetectorCollider;
	public GameObject bedScreen;
	public BedTogglePosition bedTogglePosition;

	private CharacterProperty characterCaptured;
	private Vector3 startingColliderPosition;
	private bool isSheetExpanded = true;
	private bool isGameStarted;

	/// <summary>
	/// The visible scale is clamped to 0.3..1, and the collider follows it. At 0.3 the center x is
	/// -1.4 and the size x is 0.54; at 1 the center x is -0.7 and the size x is 1.8.
	/// </summary>
	public void UpdateSheetSize(float newSheetScale) {
		if (sheetTouchDetectorCollider != null) {
			float sheetTransformClampedScale = Mathf.Clamp (newSheetScale, 0.3f, 1f);
			bedSheetTransform.localScale = new Vector3 (sheetTransformClampedScale, 1f, 1f);
			sheetTouchDetectorCollider.center = new Vector3 (-1.4f + (sheetTransformClampedScale - 0.3f), 0.9f, -1f);
			sheetTouchDetectorCollider.size = new Vector3 (1.8f * sheetTransformClampedScale, 0.5f, 1.4f);
		}

		// The thresholds use the unclamped value and leave a dead zone. For example, 0.95 covers
		// the character, 0.2 uncovers them, and 0.6 changes neither effect. The thresholds are
		// checked even when no collider is assigned.
		if (newSheetScale > 0.9f) {
			OnBedSheetsCovered ();
		} else if (newSheetScale < 0.4f) {
			OnBedSheetsUncovered ();
		}
	}

	public void OnBedStanding() {
		OnBedSheetsUncovered ();
	}

	public void OnBedLying() {
		OnBedSheetsCovered ();
	}

	void OnBedSheetsCovered() {
		// Particles appear only while a character is captured, but uncovering always turns them
		// off.
		if (characterCaptured != null) {
			sleepingParticlesObject.SetActive (true);
			characterCaptured.stateController.ShowEyesSmile ();
		}
	}

	void OnBedSheetsUncovered() {
		sleepingParticlesObject.SetActive (false);
		if (characterCaptured != null) {
			characterCaptured.stateController.ShowEyesNormal ();
		}
	}

    void ICharacterCaptorEvents.OnDragCharacterExit(Interactable interactable)
    {
		if (bedTogglePosition != null) {
			bedTogglePosition.LowerBed ();
		} else if (bedSheetTransform != null && !isSheetExpanded) {
			isSheetExpanded = true;
			bedSheetTransform.DOScale (Vector3.one, 0.2f)
				.SetEase (Ease.OutBack);
		}
    }

    void ICharacterCaptorEvents.OnDragCharacterOver(Interactable interactable)
    {
		if (bedTogglePosition != null) {
			bedTogglePosition.RaiseBed ();
		} else if (bedSheetTransform != null && isSheetExpanded) {
			isSheetExpanded = false;
			bedSheetTransform.DOScale (new Vector3 (0.3f, 1f, 1f), 0.2f);
		}
    }

    void ICharacterCaptorEvents.OnCharacterCaptured(Interactable interactable, bool playSound)
    {
		characterCaptured = interactable.character;
		if (bedScreen != null) {
			bedScreen.SetActive (true);
		}
		// Captures that happen before the game is Playing, or without sound, leave the bed down.
		if (bedTogglePosition != null && playSound && isGameStarted) {
			bedTogglePosition.RaiseBed ();
		}
    }

    void ICharacterCaptorEvents.OnCharacterReleased(Interactable interactable, bool playSound)
    {
		// Release always restores the full sheet and marks it expanded, whatever state it was in.
		sleepingParticlesObject.SetActive (false);
		if (bedSheetTransform != null) {
			isSheetExpanded = true;
			bedSheetTransform.DOScale (Vector3.one, 0.2f)
				.SetEase (Ease.OutBack);
		}
		if (bedScreen != null) {
			bedScreen.SetActive (false);
		}
		characterCaptured = null;
    }

	void OnGameStateChanged() {		
		switch (GameManager.instance.gameState)
		{
		case GameState.Playing:
			// Nothing in this class sets the flag back to false.
			isGameStarted = true;
			break;
		default:
			break;			
		}
	}

	void Start()
	{
		sleepingParticlesObject.SetActive (false);
		if (sheetTouchDetectorCollider != null) {
			startingColliderPosition = sheetTouchDetectorCollider.transform.localPosition;
		}

		// From here on, OnGameStateChanged runs on each state change GameManager raises.
		GameManager.instance.gameStateChanged += OnGameStateChanged;
	}
}
