using UnityEngine;

/// <summary>
/// A panel that jumps between the place it has in the scene and a place 20 units above, as
/// MenuInset does.
/// </summary>
public abstract class SimpleMovement : GameComponent
{
    private Vector3 positionShow;
    private Vector3 positionHide;

    protected void Initialization()
    {
        positionShow = transform.localPosition;
        positionHide = positionShow + new Vector3(0, 20f, 0);
        transform.localPosition = positionHide;
        IsShow = false;
    }

    public override void Show(params object[] args)
    {
        transform.localPosition = positionShow;
        IsShow = true;
    }

    public override void Hide(params object[] args)
    {
        transform.localPosition = positionHide;
        IsShow = false;
    }
}
