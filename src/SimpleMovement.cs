/// <summary>
/// A panel that jumps between its shown place and a place 20 units above, as the menu's insets do.
/// </summary>
public abstract class SimpleMovement : MenuInset
{
}
