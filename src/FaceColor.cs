/// <summary>
/// Colour choices for a face: Orange, Blue, or Current.
/// </summary>
public enum FaceColor
{
    Orange,
    Blue,
    Current
}
