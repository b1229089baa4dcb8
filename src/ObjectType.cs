/// <summary>
/// The one axis a DragableObject moves along.
/// </summary>
public enum ObjectType
{
    Horizontal,
    Vertical
}
