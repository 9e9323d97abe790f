/*
 * Forwards Show, Do and Hide to one of its helpers, chosen on Show by matching args[0] against
 * each helper's GameObject name.
 */
using UnityEngine;

/// <summary>
/// Helpers component.
/// </summary>
public class HelpersComponent : GameComponent, IGameComponent
{

    public GameComponent[] helpers;

    private GameComponent current;

    public override void Show(params object[] args)
    {
        SetCurrent(args[0] as string);
        // Show passes its full argument list, including the name, to the chosen helper.
        current.Show(args);
    }

    public override void Do(params object[] args)
    {
        if (current)
        {
            current.Do(args);
        }
    }

    public override void Hide(params object[] args)
    {
        if (current)
        {
            // Hide is forwarded without arguments.
            current.Hide();
        }
    }

    private void Start()
    {
    }

    private void Update()
    {

    }

    private void SetCurrent(string nameHelper)
    {
        for (int i = 0; i < helpers.Length; i++)
        {
            // The first name match wins; with no match, the previous helper stays current.
            if (nameHelper == helpers[i].name)
            {
                current = helpers[i];
                break;
            }
        }
    }
}
