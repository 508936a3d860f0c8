/// <summary>
/// AudioObj's playback state; none is idle.
/// </summary>
public enum AudioState
{
	none,
	playing,
	pause,
	stop,
}
