/*
 * Turns horizontal drags into one sheet scale shared by several bed receivers. The first
 * receiver's sheet is the source of the current value, so the array needs at least one element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BedSheetTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public BedCharacterReceiver[] bedCharacterReceivers;

	private float sheetScale;

	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		sheetScale = bedCharacterReceivers [0].bedSheetTransform.localScale.x;
	}

	void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	{
		
	}

	void IDragHandler.OnDrag(PointerEventData eventData)
	{
		sheetScale = bedCharacterReceivers [0].bedSheetTransform.localScale.x;
		// Each pixel of horizontal movement adds 0.005 to the scale. For example, scale 0.5 with a
		// delta of 40 gives 0.7. UpdateSheetSize then clamps the visible scale to 0.3.
		sheetScale = Mathf.Clamp (sheetScale + eventData.delta.x * 0.005f, 0f, 1f);

		foreach (BedCharacterReceiver bedCharacterReceiver in bedCharacterReceivers) {
			bedCharacterReceiver.UpdateSheetSize (sheetScale);
		}
	}

	void Start()
	{
		sheetScale = bedCharacterReceivers [0].bedSheetTransform.localScale.x;
	}
}
