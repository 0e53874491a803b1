/// <summary>
/// Names the focus stages a focusable object can be in: none, focus, act, wait and unfocus.
/// </summary>
public enum FocusState
{
	None,
	Focus,
	Act,
	Wait,
	UnFocus
}
