using UnityEngine.EventSystems;
using CalviLioKit;

/// <summary>
/// The scene's touch: the raycasters that find what a tap or drag hits, and whether dragging is
/// allowed.
/// </summary>
public class GameDelegate : Singleton<GameDelegate>
{
    public PhysicsRaycaster touchRaycaster;
    public Physics2DRaycaster touchRaycaster2D;
    public bool allowDrag = true;
}
