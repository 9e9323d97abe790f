/*
 * Lays out the opponent seats. Show takes the total player count, activates the main player,
 * places count - 1 rivals on points derived from two anchors and deactivates the rest; Hide
 * deactivates all of them.
 */
using UnityEngine;

public class ScreenPlayerController : GameComponent
{
    public PlayerController mainPlayer;

    public RivalController[] rivals;

    public Transform positionLeft;

    public Transform positionRight;

    public Vector3 pointLeft;

    public Vector3 pointRight;

    public Vector3 pointCenter;

    public override void Show(params object[] args)
    {
        mainPlayer.gameObject.SetActive(true);
        SetCounts((int)args[0]);
        IsShow = true;
    }

    public override void Hide(params object[] args)
    {
        mainPlayer.gameObject.SetActive(false);
        for (int i = 0; i < rivals.Length; i++) rivals[i].gameObject.SetActive(false);
        IsShow = false;
    }
    
    void Start()
    {
        pointLeft = positionLeft.localPosition;
        pointRight = positionRight.localPosition;
        // Start caches the two anchors and their midpoint, then hides everything.
        pointCenter = (pointLeft + pointRight) * 0.5f;
        IsShow = true;
        Hide();
    }

    void SetCounts(int count)
    {
        Vector3[] points;
        // Two players put one rival in the centre, three put two at the quarter points between the
        // anchors, and any other count uses the left, centre and right points.
        if (count == 2)
        {
            points = new Vector3[] { pointCenter };
        }
        else if (count == 3)
        {
            points = new Vector3[] { (pointLeft + pointCenter) * 0.5f, (pointCenter + pointRight) * 0.5f };
        }
        else
        {
            points = new Vector3[] { pointLeft, pointCenter, pointRight };
        }
        // The main player takes no rival seat, so one fewer seat is filled.
        count--;

        for (int i = 0; i < count; i++)
        {
            rivals[i].transform.localPosition = points[i];
            rivals[i].gameObject.SetActive(true);
        }
        for (int i = count; i < rivals.Length; i++) rivals[i].gameObject.SetActive(false);
    }
}
