/// <summary>
/// Horizontal anchors that UIPlacement reads to put an object at the screen's left, right or
/// center.
/// </summary>
public enum PlacementType
{
Left,
Right,
Center
}
