/// <summary>
/// Values 0 to 3 index AudioLogic's paused channels.
/// </summary>
public enum Channel
{
	Fx = 0,
	Music = 1,
	Voice = 2,
	None = 3,
}
