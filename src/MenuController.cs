/*
 * Slide-in menu panel that switches between insets picked by its panel buttons. Show records the
 * requested inset and button, snaps the panel to positionShow and fades the background in. When
 * that fade finishes, Showed opens the inset. Hide closes the inset at once and fades out; Hidded
 * then parks the panel and reports "end_menu_hide". Button clicks while hidden only ask for a
 * show, while clicks during or after showing swap the active button and inset and report "click".
 * Clicks inside an inset are passed on as "button" results.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Math = UnityEngine.Mathf;
using Random = UnityEngine.Random;

public class MenuController : GameComponent, IGameComponent
{
    /// <summary>
    /// Showing and Hidding are the two fade phases. The fade callbacks check this state, so a fade
    /// that ends after the opposite direction has begun does nothing.
    /// </summary>
    enum MenuState
    {
        Hide = 0,
        Showing = 1,
        Show = 2,
        Hidding = 3
    }

    MenuState state;
    // Кнопки меню
    public MenuPanelButton[] buttons;
    public MenuInset[] insets;
    //Положения
    public Transform positionShow;
    public Transform positionHide;
    //Фоновый спрайт
    public SmoothMovement smooth;
    public SpriteRenderer background;
    //Время перехода
    [Range(0.01f, 5)]
    public float timeMenuMoveming;

    /// <summary>
    /// Raised by every fade. A fade whose id no longer matches the counter stops early and reports
    /// completed as false.
    /// </summary>
    int idCoroutine;

    MenuInset activeInset;
    MenuPanelButton activeButton;
    //Прозрачность спрайта
    Color colorWhite;
    Color colorAlpha;

    // Используеться при переводе
    public TextMesh[] meshForTranslate;
    public UnityEngine.UI.Text[] meshUIForTranslate;

    public override event DLogicEvent OnResult;

    /// <summary>
    /// Linear search on nameInset. Returns null when no inset has that name, and callers such as
    /// the Show branch of HandleOnPanelClick check for that.
    /// </summary>
    MenuInset this[string key]
    {
        get
        {
            for (int i = 0; i < insets.Length; i++)
            {
                if (insets[i].nameInset == key)
                    return insets[i];
            }
            return null;
        }
    }

    void Start()
    {
        // Both colours start as opaque white, then colorAlpha is made fully transparent, so the
        // fades only change alpha.
        colorAlpha = colorWhite = Color.white;
        colorAlpha.a = 0;

        for (int i = 0, length = buttons.Length; i < length; i++)
        {
            buttons[i].OnClick += HandleOnPanelClick;
        }
        for (int i = 0, length = insets.Length; i < length; i++)
        {
            // Initialization parks each inset at its hidden position, so all insets start out of
            // view.
            insets[i].Initialization();
            insets[i].OnInsetClick += HandleOnInsetClick;
        }

        foreach (var mesh in meshForTranslate)
        {
            // The text set in the scene is used as the lookup key, and the translated result is
            // upper-cased.
            mesh.text = TextManager.GetString(mesh.text).ToUpper();
        }
        foreach (var mesh in meshUIForTranslate)
        {
            mesh.text = TextManager.GetString(mesh.text).ToUpper();
        }

        // Starts with the single-game layout: chat button hidden, help button shown.
        Do("single_game");

        background.color = colorAlpha;
        smooth.Node.localPosition = positionHide.localPosition;
        state = MenuState.Hide;
    }

    void HandleOnInsetClick(string message)
    {
        OnResult(this, new LogicEventArgs("button", message));
    }

    //Обработка нажатия на кнопку панели
    void HandleOnPanelClick(MenuPanelButton sender, string name)
    {
        if (state == MenuState.Hide)
        {
            OnResult(this, new LogicEventArgs("menu", "show", name));
        }
        else
        {
            if (state == MenuState.Showing)
            {
                // While the fade-in is running, only the target inset is recorded; Showed opens
                // whichever inset is active when the fade ends.
                activeInset = this[name];
                activeButton.Reset();
                activeButton = sender;
                activeButton.Select();
            }
            else
            if (state == MenuState.Show)
            {
                // An unknown name keeps the current inset open, but the highlight still moves to
                // the clicked button.
                MenuInset newInset = this[name];
                if (newInset != null)
                {
                    activeInset.Hide();
                    activeInset = newInset;
                    activeInset.Show();
                }
                activeButton.Reset();
                activeButton = sender;
                activeButton.Select();
            }
            OnResult(this, new LogicEventArgs("menu", "click", name));
        }
    }

    //Показать окно
    public override void Show(params object[] args)
    {
        state = MenuState.Showing;
        string name = args[0] as string;
        activeInset = this[name];
        // The assignment happens inside the test. If no button has this name, activeButton stays
        // null and nothing is highlighted.
        if ((activeButton = GetButton(name)) != null)
        {
            activeButton.Select();
        }
        smooth.transform.localPosition = positionShow.localPosition;
        // A pause of 0 makes the fade start on the coroutine's first step, without waiting.
        StartCoroutine(ComponentAlpha(colorAlpha, colorWhite, timeMenuMoveming, 0f, Showed));
    }

    MenuPanelButton GetButton(string nameButton)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].nameButton == nameButton)
                return buttons[i];
        }
        return null;
    }

    /// <summary>
    /// Both the "chat" and "help" buttons must exist. Online play shows chat and hides help, single
    /// play does the reverse, and any other argument changes nothing.
    /// </summary>
    public override void Do(params object[] args)
    {
        if (args[0] as string == "online_game")
        {
            GetButton("chat").gameObject.SetActive(true);
            GetButton("help").gameObject.SetActive(false);
        }
        else
        if (args[0] as string == "single_game")
        {
            GetButton("chat").gameObject.SetActive(false);
            GetButton("help").gameObject.SetActive(true);
        }
    }

    //Спрятать окно
    public override void Hide(params object[] args)
    {
        // The state is set before the new fade starts. Starting it raises idCoroutine, which stops
        // any running show fade.
        state = MenuState.Hidding;
        if (activeInset)
            activeInset.Hide();
        if (activeButton)
            activeButton.Reset();
        StartCoroutine(ComponentAlpha(colorWhite, colorAlpha, timeMenuMoveming, 0f, Hidded));
    }

    /// <summary>
    /// The completed flag is not used here. An interrupted show fade still calls this method, but
    /// Hide has already changed the state from Showing, so the inset is not opened.
    /// </summary>
    void Showed(bool completed)
    {
        if (state == MenuState.Showing)
        {
            state = MenuState.Show;
            IsShow = true;
            activeInset.Show();
        }
    }

    void Hidded(bool completed)
    {
        // Ignored if a show started during the fade-out.
        if (!completed)
            return;
        state = MenuState.Hide;
        IsShow = false;
        activeButton = null;
        activeInset = null;
        smooth.transform.localPosition = positionHide.localPosition;
        OnResult(this, new LogicEventArgs("end_menu_hide"));
    }

    /// <summary>
    /// Fades the background with an ease-in curve. For example, with time 0.5, at 0.25 seconds
    /// delta is (0.5)² = 0.25, so the colour is a quarter of the way along. On the last frame
    /// counterTime can pass time and delta goes above 1, but Color.Lerp clamps its factor to 1.
    /// </summary>
    IEnumerator ComponentAlpha(Color from, Color to, float time, float pause, Action<bool> callback = null)
    {
        if (pause > 0)
        {
            yield return new WaitForSeconds(pause);
        }
        // The id is taken after the optional pause, so a fade started during that pause supersedes
        // this one.
        int id = ++idCoroutine;
        float counterTime = 0;
        do
        {
            counterTime += Time.deltaTime;
            float delta = Math.Pow(counterTime / time, 2);
            background.color = Color.Lerp(from, to, delta);
            yield return null;
        }
        while (id == idCoroutine && counterTime < time);
        if (callback != null)
            callback(id == idCoroutine);
    }
}
