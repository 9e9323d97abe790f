/*
 * Runs the settings menu panel. Music and backlight switches and the two move-type checkboxes
 * write straight into MainSettings. Show re-reads MainSettings, so the panel matches settings each
 * time it opens. Buttons report clicks through OnResult as a "button" event carrying their
 * lowercased name. Do lets outside code enable or disable buttons by name.
 */
using System;
using UnityEngine;

public class MenuBlockComponent : MenuInset, IGameComponent
{
    public tk2dSimpleButton[] buttons;

    public SwitchBoxComponent switchMusic;
    public SwitchBoxComponent switchBacklight;

    public TextMesh[] meshForLocalization;

    public tk2dEmptyButton checkBoxDragDrop;
    public tk2dEmptyButton checkBoxDoubleClick;

    public tk2dSprite imageDragAndDrop;
    public tk2dSprite imageDoubleClick;

    #region Implementation of IEventControl

    public override event DLogicEvent OnResult;

    #endregion

    /// <summary>
    /// Lights exactly one of the two move-type images. Any other move type leaves both images
    /// unchanged.
    /// </summary>
    void SwitchMoveType(FingerMoveType moveType)
    {
        switch (moveType)
        {
            case FingerMoveType.DoubleClick:
                imageDoubleClick.renderer.enabled = true;
                imageDragAndDrop.renderer.enabled = false;
                break;
            case FingerMoveType.DragAndDrop:
                imageDoubleClick.renderer.enabled = false;
                imageDragAndDrop.renderer.enabled = true;
                break;
        }
    }

    public override void Show(params object[] args)
    {
        switchMusic.Set(MainSettings.Music);
        switchBacklight.Set(MainSettings.Backlight);
        SwitchMoveType(MainSettings.MoveType);
        base.Show(args);
    }

    /// <summary>
    /// args[1] must be a string array or null. A non-array value arrives as null and affects every
    /// button.
    /// </summary>
    public override void Do(params object[] args)
    {
        string mode = args[0] as string;
        switch (mode)
        {
            case "button_disable":
                SetButtonEnable(false, args[1] as string[]);
                break;

            case "button_enable":
                SetButtonEnable(true, args[1] as string[]);
                break;
        }
    }

    /// <summary>
    /// A null list sets every button to enable. Otherwise listed buttons get enable and all others
    /// get the opposite. For example, "button_disable" with ["Exit"] disables Exit and enables
    /// every other button.
    /// </summary>
    void SetButtonEnable(bool enable, string[] names)
    {
        if (names == null)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Enabled = enable;
            }
        }
        else
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (Array.IndexOf(names, buttons[i].name) > -1)
                {
                    buttons[i].Enabled = enable;
                }else
                {
                    buttons[i].Enabled = !enable;
                }
            }
        }
    }

    void Awake()
    {
        Initialization();
    }

    /// <summary>
    /// Runs after Awake's Initialization. It subscribes every handler and syncs the controls with
    /// MainSettings once.
    /// </summary>
    void Start()
    {
        foreach (var button in buttons)
        {
            button.OnClickUp += HandleOnClickEnable;
        }

        switchMusic.OnSwitch += HandleOnClickMusic;
        switchBacklight.OnSwitch += HandleOnClickBacklight;

        switchMusic.Set(MainSettings.Music);
        switchBacklight.Set(MainSettings.Backlight);

        SwitchMoveType(MainSettings.MoveType);

        checkBoxDoubleClick.OnClickUp += HandleOnClickUpDoubleClick;
        checkBoxDragDrop.OnClickUp += HandleOnClickUpDragDrop;

        foreach (var text in meshForLocalization)
        {
            // The text each mesh starts with is used as its localization key and is replaced by
            // the translation.
            text.text = TextManager.GetString(text.text);
        }
    }

    void HandleOnClickUpDoubleClick(object sender, EventArgs e)
    {
        MainSettings.MoveType = FingerMoveType.DoubleClick;
        SwitchMoveType(FingerMoveType.DoubleClick);
    }

    void HandleOnClickUpDragDrop(object sender, EventArgs e)
    {
        MainSettings.MoveType = FingerMoveType.DragAndDrop;
        SwitchMoveType(FingerMoveType.DragAndDrop);
    }

    void HandleOnClickBacklight(bool state)
    {
        MainSettings.Backlight = state;
    }

    void HandleOnClickMusic(bool state)
    {
        MainSettings.Music = state;
    }

    /// <summary>
    /// sender must be a tk2dSimpleButton, since its name becomes the event argument, for example
    /// "Exit" becomes "exit".
    /// </summary>
    void HandleOnClickEnable(object sender, EventArgs e)
    {
        var button = sender as tk2dSimpleButton;

        OnResult(sender, new LogicEventArgs("button", button.name.ToLower()));
    }
}
