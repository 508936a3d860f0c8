/// <summary>
/// Where an AudioEventTrigger plays its clip.
/// </summary>
public enum AudioEmitterOption
{
	None,
	FollowThis,
	FollowCollider,
	HitPosition,
}
