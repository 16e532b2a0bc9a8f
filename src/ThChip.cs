/// <summary>
/// Cue ids of the "MATEL_SFX" cue sheet.
/// </summary>
public enum ThChip
{
    appear = 14,
}
