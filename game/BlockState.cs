/// <summary>
/// Values number from 0 in order, so inserting one renumbers those after it.
/// </summary>
public enum BlockState
{
	NotSelected,
	Selected,
	Move,
	Destroy,
	Fall
}
