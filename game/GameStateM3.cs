/// <summary>
/// Setup is 0 and so is the default. None is last, not the default.
/// </summary>
public enum GameStateM3
{
	Setup,
	Play,
	CheckForChains,
	ReplaceChains,
	Fall,
	Pause,
	GameOver,
	Move,
	None
}
