/*
 * Implements one draggable slider handle. During a drag, the pointer x goes through the owner's
 * clamp callback and moves the node, raising OnMove each time. On release, the handle snaps to the
 * nearest point and raises OnUp with that index.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class MpLobbyFilterBetItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public const float DEFAULT_WIDTH = 1920f;

    public event Action OnMove;
    public event Action<int> OnUp;

    public Transform node;
    int index_;

    public int Index
    {
        get { return index_; }
        // Stores the index and moves the node straight onto that point's world position, which
        // also raises OnMove.
        set { Move(filter.points[index_ = value].position); }
    }

    MpLobbyFilterBet filter;
    Func<float, float> CheckMoving;

    public RectTransform parentRect;

    #region interface IBeginDragHandler, IEndDragHandler, IDragHandler
        public void OnBeginDrag(PointerEventData eventData){}
   
        public void OnDrag(PointerEventData data)
        {           
            // Screen-space pointer x is passed to the callback, and the callback returns the
            // clamped world x.
            Move(CheckMoving(data.position.x));
        }
   
        public void OnEndDrag(PointerEventData eventData)
        {
            // The snap goes through the Index setter, so the node lands exactly on the point
            // before OnUp reports it.
            Index = FindNearestPoint(filter.points, node);

            OnUp(index_);
        }
    #endregion
    
    /// <summary>
    /// node defaults to this handle's own transform.
    /// </summary>
    void Awake()
    {
        node = transform;
    }

    public void Init(MpLobbyFilterBet lobbyFilterBet, Func<float, float> onMove)
    {
        filter = lobbyFilterBet;
        CheckMoving = onMove; 
    }

    void Move(float x)
    {
        Vector3 pos = node.position;
        pos.x = x;
        Move(pos);
    }

    void Move(Vector3 position)
    {
        node.position = position;
        OnMove();
    }

    /// <summary>
    /// Returns the index of the point closest to find in 3D distance. Ties keep the lower index,
    /// and an empty array returns 0.
    /// </summary>
    int FindNearestPoint(Transform[] points, Transform find)
    {
        int index = 0;
        float dist = float.MaxValue;

        for(int i=0; i<points.Length; i++)
        {
            float d = Vector3.Distance(points[i].position, find.position);

            if(d < dist)
            {
                dist = d;
                index = i;
            }
        }

        return index;
    }
}
