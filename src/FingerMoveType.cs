/// <summary>
/// How the player moves a bone; kept as an int in PlayerPrefs "finger_move_type", 0 by default.
/// </summary>
public enum FingerMoveType
{
    DragAndDrop = 0,
    DoubleClick
}
