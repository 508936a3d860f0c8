/// <summary>
/// Names three gases plus Default, each with a fixed integer value.
/// </summary>
public enum GasEnum
{
	neon = 0,
	xeno = 1,
	kripton = 2,
	Default = 3,
}
