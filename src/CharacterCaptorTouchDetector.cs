using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The captor's own touch, on while it holds a character: a drag that starts here releases the
/// character, and the drag goes on with it.
/// </summary>
public class CharacterCaptorTouchDetector : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public Collider touchCollider;

    private CharacterCaptor characterCaptor;

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        characterCaptor.ReleaseCapturedCharacter(eventData);
    }

    /// <summary>
    /// The engine starts a drag only on an object that takes one; the released character takes
    /// the rest of it.
    /// </summary>
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
    }

    void Awake()
    {
        characterCaptor = GetComponentInParent<CharacterCaptor>();
    }
}
