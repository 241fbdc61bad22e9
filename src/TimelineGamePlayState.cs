/// <summary>
/// Three timeline playback states: playing, stopped or paused, numbered 0–2.
/// </summary>
public enum TimelineGamePlayState
{
    Play,
    Stop,
    Pause
}
