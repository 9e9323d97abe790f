/*
 * Sets the background sprite and tint from MainSettings.Background when the scene starts.
 * ChangeTheme can be called again after the setting changes.
 */
using UnityEngine;

public class ThemeController : MonoBehaviour
{
    public SpriteRenderer background;

    public Sprite sprite1;

    public Sprite sprite2;

    public Color color10;

    public Color color11;

    public Color color12;

    public Color color20;

    void Start()
    {
        ChangeTheme();
    }

    void SetBackground(Sprite sprite, Color color)
    {
        background.sprite = sprite;
        background.color = color;
    }

    public void ChangeTheme()
    {
        // Codes 10, 11 and 12 share the first sprite with different tints, and 20 uses the second
        // sprite; any other value leaves the background unchanged.
        switch(MainSettings.Background)
        {
            case 10:
                SetBackground(sprite1, color10);
                break;
            case 11:
                SetBackground(sprite1, color11);
                break;
            case 12:
                SetBackground(sprite1, color12);
                break;
            case 20:
                SetBackground(sprite2, color20);
                break;
        }
    }
}
