using UnityEngine;

/// <summary>
/// A panel that slides in to the place it has in the scene and out to positionHide, over
/// timeoutMove seconds.
/// </summary>
public abstract class ComponentMovement : GameComponent
{
    public Transform positionHide;

    public float timeoutMove = 0.3f;

    private Vector3 positionShow;

    public SmoothMovement Smooth { get; private set; }

    /// <summary>
    /// Keeps the scene place as the shown one and starts hidden.
    /// </summary>
    protected void Initialization()
    {
        Smooth = GetComponent<SmoothMovement>() ?? gameObject.AddComponent<SmoothMovement>();
        positionShow = transform.localPosition;
        transform.localPosition = positionHide.localPosition;
        IsShow = false;
    }

    public override void Show(params object[] args)
    {
        Smooth.Move(transform.localPosition, positionShow, timeoutMove);
        IsShow = true;
    }

    public override void Hide(params object[] args)
    {
        Smooth.Move(transform.localPosition, positionHide.localPosition, timeoutMove);
        IsShow = false;
    }
}
