/// <summary>
/// Lists the kinds of gatherable items, with None meaning no item at all.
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
