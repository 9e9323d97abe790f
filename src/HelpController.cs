/*
 * Help panel: Show does the base positioning, then puts the first argument into the UI text if one
 * is given. OnClickClose reports "escape" through OnInsetClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpController : MenuInset, IGameComponent
{
    // Сустановочные элементы
    public UnityEngine.UI.Text textHelp;
    public SmoothAppearanceUIComponent appearance;

    public override event System.Action<string> OnInsetClick;

    public override void Show(params object[] args)
    {
        base.Show(args);
        if (args.Length > 0)
        {
            textHelp.text = args[0] as string;
        }
    }

    public override void Hide(params object[] args)
    {
        base.Hide(args);
    }

    public void OnClickClose()
    {
        OnInsetClick("escape");
    }
}
