/// <summary>
/// The ages a character can have; voices and captor spots depend on it.
/// </summary>
public enum CharacterAge
{
    Baby,
    Kid,
    Teen,
    Adult,
    NonHumanoid,
}
