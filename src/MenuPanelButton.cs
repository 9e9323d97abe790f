using System;
using UnityEngine;

/// <summary>
/// Tab button that swaps between active and inactive sprite names and reports its nameButton on
/// click.
/// </summary>
public class MenuPanelButton : MonoBehaviour
{
    public string nameButton;

    /// <summary>
    /// Спрайт кнопки в активном состоянии
    /// </summary>
    public string nameSpriteActive;
    /// <summary>
    /// Спрайт кнопки в состоянии ожидания
    /// </summary>
    public string nameSpriteInactive;

    public tk2dSprite sprite;
    public tk2dEmptyButton button;

    /// <summary>
    /// Обработка нажатия на кнопку
    /// </summary>
    public event Action<MenuPanelButton, string> OnClick;

    public void Select()
    {
        sprite.SetSprite(nameSpriteActive);
    }

    public void Reset()
    {
        sprite.SetSprite(nameSpriteInactive);
    }

    void Start()
    {
        button.OnClickUp += HandleOnClickUp;
    }

    void HandleOnClickUp(object sender, EventArgs e)
    {
        // Throws if nothing is subscribed to OnClick.
        OnClick(this, nameButton);
    }

}
