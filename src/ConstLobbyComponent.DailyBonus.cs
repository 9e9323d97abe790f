/*
 * Shows a row of daily bonus cells with the current day highlighted. DailyBonusComponent.Do
 * dispatches "bonus_show" and "bonus_hide"; showing validates the rewards, numbers every cell,
 * marks earlier days as collected, slides the row so the current day is in view and places the
 * selection marker on it. DailyBonusItemBase chooses backing sprites from a three-slot array, with
 * end caps on the first and last cells.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

[ExecuteInEditMode]
public class DailyBonusComponent : LobbyComponent, IGameComponent
{
    public DailyBonusSelect selectItem;

    public DailyBonusItem[] dailyItems;

    public LobbyButton buttonCollect;

    public RectTransform positionLeft, positionRight;


    public override event DLogicEvent OnResult;

    /// <summary>
    /// For "bonus_show", args[1] is an int[] of rewards, args[2] the zero-based current day and
    /// args[3] the current reward.
    /// </summary>
    public override void Do(params object[] args)
    {
        switch (args[0] as string)
        {
            case "bonus_show":
                BonusShow(args);
                break;
            case "bonus_hide":
                BonusHide(args);
                break;
        }
    }

    protected override void Start()
    {
        base.Start();

        buttonCollect.OnClick += HandleOnClickCollect;
        buttonCollect.IsSelect = false;
    }

    private void HandleOnClickCollect(string message)
    {
        OnResult(this, new LogicEventArgs("button", message));
    }

    private void BonusShow(object[] args)
    {
        Debug.LogError(Utils.ToString<object>(args));

        buttonCollect.IsSelect = true;

        int[] rewards = args[1] as int[];
        int currentDay = (int)args[2];
        int currentReward = (int)args[3];

        // Each cell shows rewards[i], so the reward count must equal the number of cells.
        if (rewards == null || rewards.Length == 0 || rewards.Length != dailyItems.Length)
        {
            throw new Exception("Incorrect initialization data");
        }

        // The current reward is only checked to appear somewhere in rewards, not to equal
        // rewards[currentDay].
        if (currentDay < 0 || currentDay >= rewards.Length || (Array.IndexOf(rewards, currentReward) < 0))
        {
            throw new Exception("The data is invalid");
        }

        for (int i = 0; i < dailyItems.Length; i++)
        {
            dailyItems[i].Show(i + 1, rewards[i]);
            // Days before the current one get the past look; e.g. currentDay 2 marks cells 0 and 1
            // collected and the rest future.
            dailyItems[i].ObtainedBonus = i < currentDay;
        }

        // The shift is the current cell's x, clamped so that after subtracting it the first cell
        // ends at or left of positionLeft and the last at or right of positionRight; e.g. cells at
        // 0..600 step 100 with markers at -200 and 200 give bounds 200..400, and day 1 (x 100) is
        // clamped to 200.
        Vector3 middle = new Vector3(
            Mathf.Clamp(dailyItems[currentDay].transform.localPosition.x, (dailyItems[0].transform.localPosition.x - positionLeft.localPosition.x), (dailyItems[dailyItems.Length - 1].transform.localPosition.x - positionRight.localPosition.x)),
            0
        );

        for (int i = 0; i < dailyItems.Length; i++)
        {
            dailyItems[i].transform.localPosition -= middle;
        }

        // The marker is attached after the shift, so it sits on the moved cell.
        selectItem.Show(dailyItems[currentDay]);
    }

    private void BonusHide(object[] args)
    {
        for (int i = 0; i < dailyItems.Length; i++)
        {
            dailyItems[i].Hide();
        }
    }
}

public class DailyBonusItem : DailyBonusItemBase
{
    private int numberDay;

    public Sprite[] past;
    public Sprite[] future;

    public Text headerText;

    private bool obtainedBonus;

    public int NumberDay
    {
        get
        {
            return numberDay;
        }
        set
        {
            numberDay = value;
            headerText.text = TextManager.GetString("Day") + ' ' + numberDay.ToString();
        }
    }

    public bool ObtainedBonus
    {
        get { return obtainedBonus; }
        set
        {
            // Stores the value and then branches on it.
            if (obtainedBonus = value)
            {
                headerText.color = Color.black;

                SetSprite(past);
            }
            else
            {
                headerText.color = Color.white;

                SetSprite(future);
            }
        }
    }

    public void Show(int number, int reward)
    {
        gameObject.SetActive(true);
        NumberDay = number;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Start()
    {
        // SetSprite reads indexes 0 to 2 of both arrays, so each needs at least three sprites.
        if (past.Length < 3 || future.Length < 3)
        {
            throw new Exception("Error: Invalid initialized data!");
        }
    }

    private void Update()
    {
    }
}

public class DailyBonusItemBase : MonoBehaviour
{
    /// <summary>
    /// Sprite array layout: slot 0 is the cap used at row ends, slot 1 the inner left and slot 2
    /// the inner right backing.
    /// </summary>
    private const int indexCap = 0;
    private const int indexInnerLeft = 1;
    private const int indexInnerRight = 2;

    public Image backLeft, backRight;

    public bool first, last;

    private Vector3 rotateNormal = Vector3.zero;
    private Vector3 rotateTurned = new Vector3(0, 180);

    protected void SetSprite(Sprite[] sprites)
    {
        int indexLeft = this.first ? indexCap : indexInnerLeft;
        int indexRight = this.last ? indexCap : indexInnerRight;

        backLeft.sprite = sprites[indexLeft];
        backRight.sprite = sprites[indexRight];
        // On the last cell the right backing uses the cap sprite turned 180 degrees around Y,
        // mirroring the left cap.
        backRight.transform.localRotation = Quaternion.Euler(last ? rotateTurned : rotateNormal);
    }
}

public class DailyBonusSelect : DailyBonusItemBase
{
    public Sprite[] present;

    public void Show(DailyBonusItem bonus)
    {
        gameObject.SetActive(true);

        transform.parent = bonus.transform;
        transform.localPosition = Vector3.zero;

        // Copying the ends from the target cell makes the marker's caps match the cell it covers.
        first = bonus.first;
        last = bonus.last;

        SetSprite(present);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Start()
    {

    }

    private void Update()
    {
    }
}
