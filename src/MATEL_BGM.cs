/// <summary>
/// Cue ids of the "MATEL_MUSIC" cue sheet.
/// </summary>
public enum MATEL_BGM
{
    // The free-run music's cue id is not in the scripts; 0 is the plainest value.
    freerun = 0,
}
