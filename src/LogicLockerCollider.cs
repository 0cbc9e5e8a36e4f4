using UnityEngine;

/// <summary>
/// Holds the collider on its object off while any rule holds a lock on it, so several rules can
/// hold one collider off.
/// </summary>
public class LogicLockerCollider : MonoBehaviour
{
    private int locks;

    public void AddLock()
    {
        locks++;
        GetComponent<Collider>().enabled = false;
    }

    public void RemoveLock()
    {
        locks--;
        GetComponent<Collider>().enabled = locks == 0;
    }
}
