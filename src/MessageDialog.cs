/*
 * Draggable message box. Show writes the first argument into the text mesh, then uses the
 * ComponentMovement show. Hide slides it back only if it is shown. The Ok and Cancel buttons raise
 * "on_message" results with "ok" or "cancel". If the same object has a tk2dEmptyButton, pressing
 * it starts a drag, and Update makes the box follow the mouse until the left button is released.
 */
using UnityEngine;

public class MessageDialog : ComponentMovement, IGameComponent
{

    public TextMesh mesh;
    public tk2dSimpleButton buttonOk;
    public tk2dSimpleButton buttonCancel;

    bool dragging;

    /// <summary>
    /// Offset from the cursor to the box at the moment of the press. Adding it back in Update keeps
    /// the grab point under the cursor instead of snapping the box's centre there.
    /// </summary>
    Vector3 biasCorrection;
    Transform node;

    public override void Show(params object[] args)
    {
        mesh.text = args[0] as string;
        base.Show(args);
    }
    public override void Hide(params object[] args)
    {
        if (IsShow)
        {
            // The slide starts from the current position, which a drag may have changed.
            Smooth.Move(node.localPosition, positionHide.localPosition, timeoutMove);
            IsShow = false;
        }
    }

    void Start()
    {
        Initialization();
        buttonOk.OnClickUp += HandleOnClickOk;
        buttonCancel.OnClickUp += HandleOnClickCancel;
        node = transform;
        // GetComponent returns null when the object has no such button, and then the dialog cannot
        // be dragged.
        InitCurrentButton(GetComponent<tk2dEmptyButton>());
    }

    void Update()
    {
        if (dragging == true)
        {
            var position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            node.position = position + biasCorrection;

            if (Input.GetMouseButtonUp(0))
                dragging = false;
        }
    }
    void HandleOnClickCancel(object sender, System.EventArgs e)
    {
        OnResult(this, new LogicEventArgs("on_message", "cancel", sender, e));
    }

    void HandleOnClickOk(object sender, System.EventArgs e)
    {
        OnResult(this, new LogicEventArgs("on_message", "ok", sender, e));
    }

    void InitCurrentButton(tk2dEmptyButton button)
    {
        if (button != null)
        {
            button.OnClickDown += (object sender, System.EventArgs e) =>
            {
                dragging = true;
                biasCorrection = node.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            };
        }
    }

    public override event DLogicEvent OnResult;
}
