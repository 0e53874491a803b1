/// <summary>
/// Enumerates game phases: setup, play, checking and replacing chains, fall, pause, game over, move
/// and none.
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
