using UnityEngine;

namespace CalviLioKit.UI
{
    /// <summary>
    /// The base of the components that take a touch; it adds nothing of its own.
    /// </summary>
    public class TouchEvent : MonoBehaviour
    {
    }
}
