/*
 * Provides a bet-range slider with three handles on a row of fixed points: a min and a max handle
 * for multi-select mode, and a single point handle otherwise. Each handle reports drags back
 * through a clamp callback given in Init, and snaps to the nearest point on release. Its Index
 * setter moves the node, which triggers HandleOnMove to redraw the fill line and point highlights.
 * The three handle indices are packed into one PlayerPrefs integer on every click or release and
 * unpacked on start, reset and switch to multi-select mode.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MpLobbyFilterBet : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key holding the three handle indices packed as 5-bit fields.
    /// </summary>
    const string saveKey="filter_bet_positions";

    public MpLobbyFilterBetItem itemMax;
    public MpLobbyFilterBetItem itemMin;
    public MpLobbyFilterBetItem itemPoint;

    public Transform[] points;
    public Image imageFillLine;
    public bool IsMultiSelect;

    public Image[] imagePoints;
    public Text[] textValues;

    public Color colorTextSelect;
    public Color colorTextUnselect;

    public int MaxBet
    {
        private set { itemMax.Index = value; }
        get { return itemMax.Index; }
    }

    public int MinBet
    {
        private set { itemMin.Index = value; }
        get { return itemMin.Index; }
    }

    public int PointBet
    {
        set { itemPoint.Index = value; }
        get { return itemPoint.Index; }
    }

    MpLobbyFilterBetItem[] items;

    int pointMax;
    int pointMin;

    /// <summary>
    /// Init in Start needs pointMax, so pointMax is set here in Awake, which runs first.
    /// </summary>
    void Awake()
    {
        pointMin = 0;
        // Highest valid index into points; handles are kept within 0..pointMax.
        pointMax = points.Length-1;

        items = new MpLobbyFilterBetItem[]{ itemMax, itemPoint, itemMin };
    }

    void Start()
    {
        // Init must run before Load, because each handle's Index setter reads filter.points.
        itemMax.Init(this, HandleOnMoveMax);
        itemMin.Init(this, HandleOnMoveMin);
        itemPoint.Init(this, HandleOnMovePoint);

        for(int i=0; i<items.Length; i++)
        {
            items[i].OnMove += HandleOnMove;
            items[i].OnUp += HandleOnUp;
        }

        // A stored 0 or a missing key both make Load fall back to the defaults.
        Load(PlayerPrefs.GetInt(saveKey, 0));
    }

    public void Reset()
    {
        PlayerPrefs.SetInt(saveKey, 0);
        Load(0);
    }

    public void SetMode(bool mode)
    {
        itemMax.gameObject.SetActive(mode);
        itemMin.gameObject.SetActive(mode);
        imageFillLine.gameObject.SetActive(mode);
        itemPoint.gameObject.SetActive(!mode);

        // Assigns mode to IsMultiSelect and then branches on it. Single mode lights every point,
        // because only one handle is shown.
        if(IsMultiSelect = mode)
        {
            Load(PlayerPrefs.GetInt(saveKey, 0));
        }
        else 
        {
            for(int i=0; i<imagePoints.Length; i++)
            {
                imagePoints[i].enabled = true;
            }

            for(int i=0; i<textValues.Length; i++)
            {
                textValues[i].color = colorTextSelect;
            }
        }
    }

    /// <summary>
    /// In multi-select mode, the nearer of the two handles moves to the clicked point, and an exact
    /// tie moves max. For example, with min 2 and max 6, clicking 4 gives 2 &lt; 2, which is false,
    /// so max becomes 4. Clicking 3 sets min to 3.
    /// </summary>
    public void OnClickBet(int number)
    {
        if(IsMultiSelect)
        {
            if(number < MinBet) MinBet = number;
            else if(number > MaxBet) MaxBet = number;
            else if(number - MinBet < MaxBet - number) MinBet = number;
            else MaxBet = number;            
        }
        else
        {
            PointBet= number;
        }

        Save();
    }

    /// <summary>
    /// The drag x is doubled and offset by the first point's x. The result is kept at least one
    /// point right of the min handle and at most the last point.
    /// </summary>
    float HandleOnMoveMax(float x)
    {
        x = x*2 + points[pointMin].position.x;

        return Clamp(x, points[itemMin.Index+1].position.x, points[pointMax].position.x);
    }

    /// <summary>
    /// The mirror of the max clamp: the result stays from the first point up to one point left of
    /// the max handle.
    /// </summary>
    float HandleOnMoveMin(float x)
    {
        x = x*2 + points[pointMin].position.x;

        return Clamp(x, points[pointMin].position.x, points[itemMax.Index-1].position.x);
    }

    float HandleOnMovePoint(float x)
    {
        x = x*2 + points[pointMin].position.x;

        return Clamp(x, points[pointMin].position.x, points[pointMax].position.x);
    }

    /// <summary>
    /// Runs after every handle move. It stretches the fill line between the min and max nodes and
    /// centres it there, then lights each point whose world x falls inside that span. Points are
    /// all lit when not in multi-select mode.
    /// </summary>
    void HandleOnMove()
    {
        float width = itemMax.node.localPosition.x - itemMin.node.localPosition.x;

        imageFillLine.rectTransform.sizeDelta = new Vector2(width, imageFillLine.rectTransform.sizeDelta.y);

        imageFillLine.transform.localPosition = new Vector2(itemMin.node.localPosition.x + width/2f, imageFillLine.transform.localPosition.y);

        float min = itemMin.node.position.x;
        float max = itemMax.node.position.x;
    
        for(int i=0; i<imagePoints.Length; i++)
        {
            bool enabled = !IsMultiSelect || (imagePoints[i].transform.position.x >= min && imagePoints[i].transform.position.x <= max);

            if(imagePoints[i].enabled != enabled) imagePoints[i].enabled = enabled;

            textValues[i].color = enabled ? colorTextSelect : colorTextUnselect;
        }
    }

    /// <summary>
    /// After a release, the handle has already snapped to a point index. In multi-select mode this
    /// relights points by index: those below min are off, min through max are on, and those after
    /// max are off. This relies on imagePoints matching points one to one.
    /// </summary>
    void HandleOnUp(int index)
    {
        if(IsMultiSelect)
        {
            int i=0;

            for(; i<itemMin.Index; i++)
            {
                imagePoints[i].enabled = false;
            }
            
            for(; i<=itemMax.Index; i++)
            {
                imagePoints[i].enabled = true;
            }

            for(; i<imagePoints.Length; i++)
            {
                imagePoints[i].enabled = false;
            }
        }

        Save();
    }

    void Save()
    {
        // Min goes in bits 10–14, point in bits 5–9 and max in bits 0–4, so each index must fit
        // 0..31. For example, min 1, point 4 and max 7 give ((32+4)<<5)+7 = 1159.
        int packed = (((itemMin.Index << 5) + itemPoint.Index) << 5) + itemMax.Index;

        PlayerPrefs.SetInt(saveKey, packed);
    }

    void Load(int saveValue)
    {   
        // Unpacks the fields with the same shifts; 1159 gives max 7, point 4 and min 1. Zero is
        // treated as "nothing saved", so the handles take both ends and the middle point.
        if(saveValue > 0)
        {
            itemMax.Index = saveValue & 31;
            itemPoint.Index = (saveValue >> 5) & 31;        
            itemMin.Index = (saveValue >> 10) & 31;
        }
        else
        {
            itemMin.Index = pointMin;
            itemPoint.Index = (pointMin+pointMax)/2;
            itemMax.Index = pointMax;
        }
    }

    /// <summary>
    /// The max bound is tested first, so a value equal to both bounds returns max.
    /// </summary>
    float Clamp(float value, float min, float max)
    {
        if(value >= max) return max;
        if(value <= min) return min;

        return value;
    }
}
