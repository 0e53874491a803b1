/// <summary>
/// Berries is value 0 and the default. None is the last value.
/// </summary>
public enum GatherType
{
	Berries,
	MagicSeed,
	Axe,
	Animals,
	Sun,
	Rope,
	ZoharStone,
	TarBucket,
	Cloud,
	None
}
