/// <summary>
/// Names a side; Scenes.Fences starts that side's row of slots first along the road.
/// </summary>
public enum StartingSide
{
    Left,
    Right
}
