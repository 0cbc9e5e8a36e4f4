/// <summary>
/// The parts of a character that receive items; None is no part.
/// </summary>
public enum CharacterBodyPart
{
    None,
    Head,
    Face,
    Body,
    LeftArm,
    RightArm,
}
