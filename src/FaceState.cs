/// <summary>
/// States a face can take, Normal and None among them.
/// </summary>
public enum FaceState
{
    Normal,
    Bomb,
    Arrow,
    Nook,
    Cross,
    None
}
