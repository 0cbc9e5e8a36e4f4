/*
 * While a dragged item hovers over a character's head, this toggles the character's hair colour
 * once per second. Each toggle comes with success particles and a sound, and it keeps going until
 * the drag leaves or drops. CheckReactionConditions claims one character at a time, and only for
 * the head of a character with an appearance. Drag events for any other character are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalviLioKit;

public class ChangeHairColorOnDrag : CharacterInteraction {

	private CharacterProperty characterToReact;

	private IEnumerator changeHairColorDelayed;
	private bool isWaitingForChangingHairColor;

	public override bool CheckReactionConditions (CharacterProperty character, CharacterBodyPart receiverBodyPart)
	{
		if (receiverBodyPart == CharacterBodyPart.Head && characterToReact == null && character.appearance != null) {
			characterToReact = character;
			return true;
		}
		return false;
	}

	public override void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
	{
		// The waiting flag stops repeated drag-over events from starting a second, parallel loop.
		if (character == characterToReact && !isWaitingForChangingHairColor) {
			isWaitingForChangingHairColor = true;
			changeHairColorDelayed = ChangeHairColor ();
			StartCoroutine (changeHairColorDelayed);
		}
	}

	public override void OnDragExitCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
	{
		if (character == characterToReact) {
			StopChangingHairColor ();
			characterToReact = null;
		}
	}

	public override bool OnDropOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
	{
		if (character == characterToReact) {
			StopChangingHairColor ();
			characterToReact = null;
		}
		// The drop is handled the same way as an exit, and this method always returns false.
		return false;
	}

	void StopChangingHairColor() {
		isWaitingForChangingHairColor = false;
		if (changeHairColorDelayed != null) {
			StopCoroutine (changeHairColorDelayed);
		}
	}

	IEnumerator ChangeHairColor()
	{
		yield return new WaitForSeconds (1f);

		if (characterToReact != null && characterToReact.appearance != null) {
			// The particles appear 0.4 units above the head container.
			EffectsController.instance.ShowSuccessParticles (characterToReact.containerHead.position + new Vector3 (0f, 0.4f, 0f), true);
			GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnSuccess);

			characterToReact.appearance.ToggleHairColor ();
		}

		// The coroutine restarts itself and stores the new instance. The field therefore always
		// holds the running loop, which StopChangingHairColor can stop.
		changeHairColorDelayed = ChangeHairColor ();
		StartCoroutine (changeHairColorDelayed);
	}
}
