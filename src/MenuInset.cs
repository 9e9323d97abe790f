/*
 * Base class for the menu's panels. Initialization sets a shown position at the parent's origin
 * and a hidden one 20 units up, and parks the inset there; Show and Hide move between them and set
 * IsShow. SetRender switches every child renderer on or off.
 */
using UnityEngine;

public class MenuInset : GameComponent, IGameComponent
{
    public string nameInset;

    Renderer[] childRenderObject;

    protected Vector3 positionShow;
    protected Vector3 positionHide;

    /// <summary>
    /// Must run before Show or Hide, since both position fields are zero until then.
    /// </summary>
    public void Initialization()
    {
        positionShow = Vector3.zero;
        positionHide = new Vector3(0, 20f, 0);
        transform.localPosition = positionHide;
    }

    public virtual event System.Action<string> OnInsetClick;

    public bool IsChangeRenderer { get; set; }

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

    protected virtual void SetRender(bool enabled)
    {
        // Renderers are collected on first use and cached, so child renderers created later are
        // not in the list.
        if (childRenderObject == null)
            childRenderObject = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < childRenderObject.Length; i++)
            childRenderObject[i].enabled = enabled;
    }
}
