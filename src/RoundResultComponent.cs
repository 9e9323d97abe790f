/*
 * Round-summary panel. Show takes an array of RoundResultData and a round number, fills one item
 * per entry, spaces the used items evenly from the y of positionRight down to the y of
 * positionLeft, and hides the rest. Do sets each item's state from a bool array, but only while
 * the panel is shown. Hide also hides every BoneUnity under the panel and turns off its renderer.
 */
using System;
using UnityEngine;
using Domino;

public class RoundResultComponent : MenuInset, IGameComponent
{
    public RoundResultItem[] items;
    public Transform positionLeft;
    public Transform positionRight;
    public TextMesh headerMesh;
    public tk2dSimpleButton buttonClose;

	void Awake () {

        // Called in Awake so the panel is parked out of view before it is first used.
        Initialization();
	}

    void Start()
    {
        buttonClose.OnClickUp += HandleOnClickUp;
    }

    void HandleOnClickUp(object sender, System.EventArgs e)
    {
        OnInsetClick("escape");
    }

    public override event System.Action<string> OnInsetClick;

    public override void Show(params object[] args)
    {
        base.Show(args);
        if (args.Length > 0)
        {
            RoundResultData[] dataCollection = args[0] as RoundResultData[];

            // When any argument is given, the second one, the round number, must be given too.
            headerMesh.text = TextManager.GetString("Round") + " # " + args[1].ToString();

            for (int i = 0; i < dataCollection.Length; i++)
                items[i].SetItem(dataCollection[i]);

            // Example: right y 2, left y -1 and 4 entries give a step of 1, so items sit at 2, 1,
            // 0 and -1. With a single entry the divisor is zero, but that one item is placed
            // before the step is used.
            float step = (positionRight.localPosition.y - positionLeft.localPosition.y)/(dataCollection.Length - 1);
            Vector3 position = Vector3.up * positionRight.localPosition.y;

            for (int i = 0; i < items.Length; i++)
            {
                if (i < dataCollection.Length)
                {
                    items[i].transform.localPosition = position;
                    items[i].Show();
                    position.y -= step;

                }
                else
                    items[i].Hide();
            }
        }
    }

    public override void Do(params object[] args)
    {
        if (IsShow)
        {
            bool[] buttons = args[0] as bool[];
            // Bounded by both lengths, so a longer or shorter bool array is not a problem.
            for (int i = 0; i < buttons.Length && i < items.Length; i++)
                items[i].SetState(buttons[i]);
        }
    }

    public override void Hide(params object[] args)
    {
        base.Hide(args);
        foreach (var item in GetComponentsInChildren<BoneUnity>())
        {
            item.Hide();
            item.renderer.enabled = false;
        }
    }
}
