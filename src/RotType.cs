/// <summary>
/// Three kinds of rotation, named Right, Forward and Up.
/// </summary>
public enum RotType
{
    Right,
    Forward,
    Up
}
