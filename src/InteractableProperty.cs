/*
 * Touch-handling base that caches the Interactable on the same object in Awake and converts to
 * bool as a null check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using CalviLioKit.UI;

public class InteractableProperty : TouchEvent
{
    public Interactable interactable { get; private set; }
    public static implicit operator bool(InteractableProperty me)
    {
        return me != null;
    }

    public virtual void Awake()
    {
        interactable = GetComponent<Interactable>();
    }
}
