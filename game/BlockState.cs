/// <summary>
/// Lists the states a block can be in, from unselected and selected through move, destroy and fall.
/// </summary>
public enum BlockState
{
	NotSelected,
	Selected,
	Move,
	Destroy,
	Fall
}
