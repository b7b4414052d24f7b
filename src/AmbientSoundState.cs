/// <summary>
/// The ambient sound that a sound zone selects.
/// </summary>
public enum AmbientSoundState
{
    None = 0,
    Beach,
    Cave
}
