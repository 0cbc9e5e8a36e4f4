using UnityEngine;

/// <summary>
/// Where and in which pose a captor holds a character of one age.
/// </summary>
[System.Serializable]
public class CharacterCaptorSpot
{
    public CharacterAge characterAge;
    public CharacterState characterState;
    public Vector3 characterPosition;
    public Vector3 characterRotation;
}
