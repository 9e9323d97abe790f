/*
 * Theme picker. Clicking a theme button saves the number in the button's name as
 * MainSettings.Background, moves the selection marker onto that button and asks the
 * ThemeController to change the theme. In Start, the button whose name matches the saved
 * background is selected. The close button reports "escape".
 */
using System;
using UnityEngine;

public class ThemeComponent : MenuInset, IGameComponent
{
    public Transform spriteSelect;
    public tk2dEmptyButton[] buttonSprites;
    private ThemeController theme;
    public tk2dSimpleButton buttonClose;

    void Start()
    {
        for (int i = 0, length = buttonSprites.Length; i < length; i++)
        {
            buttonSprites[i].OnClickUp += HandleOnClickUp;
        }
        buttonClose.OnClickUp += HandleOnClickClose;
        theme = FindObjectOfType<ThemeController>();
        // Matches buttons by GameObject name against the saved number's text, so buttons must be
        // named with plain integers.
        SelectTheme(FindButton(MainSettings.Background.ToString()));
    }

    void HandleOnClickClose(object sender, System.EventArgs e)
    {
        OnInsetClick("escape");
    }

    void HandleOnClickUp(object sender, System.EventArgs e)
    {
        tk2dEmptyButton button = sender as tk2dEmptyButton;
        // The setting is stored before SelectTheme calls ChangeTheme. int.Parse throws if the
        // button's name is not an integer.
        MainSettings.Background = int.Parse(button.name);
        SelectTheme(button);
    }

    void SelectTheme(tk2dEmptyButton button)
    {
        Vector3 position = button.transform.localPosition;
        // The marker takes the button's position, offset by 0.01 in z so it does not share the
        // button's depth.
        position.z -= 0.01f;
        spriteSelect.localPosition = position;
        theme.ChangeTheme();
    }

    tk2dEmptyButton FindButton(string nameButton)
    {
        for (int i = 0, length = buttonSprites.Length; i < length; i++)
        {
            if (buttonSprites[i].name == nameButton)
                return buttonSprites[i];
        }
        return null;
    }

    public override event System.Action<string> OnInsetClick;
}
