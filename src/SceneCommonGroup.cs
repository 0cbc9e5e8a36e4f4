using UnityEngine;

/// <summary>
/// The group of the objects that all rooms of the scene share.
/// </summary>
public class SceneCommonGroup : MonoBehaviour
{
}
