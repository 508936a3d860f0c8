/// <summary>
/// How AudioObj picks a playlist's next track.
/// </summary>
public enum PlaylistOption
{
	continuous,
	onceContinuous,
	continuousRandom,
	onceRandom,
	singleTrack,
}
