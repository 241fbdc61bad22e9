/// <summary>
/// Timeline modes numbered from 0: scrubbing, single play, continuous play.
/// </summary>
public enum TimelineMode
{
    kScrub = 0,
    kPlaySingle,
    kPlayContinuous
}
