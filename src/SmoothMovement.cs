using UnityEngine;
using System;

/// <summary>
/// Moves, rotates and scales its node to a target over a time on the game clock. The three run
/// apart from each other; a new move replaces the running move (and likewise for rotation and
/// scale), whose callback then gets false. A finished one calls its callback with true.
/// </summary>
public class SmoothMovement : MonoBehaviour
{
    class Tween
    {
        public float time;
        public float counterTime;
        public Action<float> apply;
        public Action<bool> done;
    }

    private Transform node;

    private Tween move;
    private Tween rotate;
    private Tween scale;

    public Transform Node
    {
        get { return node ?? (node = transform); }
    }

    /// <summary>
    /// The target local position; the one-argument Move goes there.
    /// </summary>
    public Vector3 MoveTo { get; set; }

    /// <summary>
    /// The target local rotation as Euler angles.
    /// </summary>
    public Vector3 RotateTo { get; set; }

    public Vector3 ScaleTo { get; set; }

    /// <summary>
    /// The rotation a turn starts from; each Rotate takes it from the node.
    /// </summary>
    public Quaternion QuaternionFrom { get; set; }

    public void Move(float time)
    {
        Move(Node.localPosition, MoveTo, time, null);
    }

    public void Move(Vector3 to, float time)
    {
        Move(Node.localPosition, to, time, null);
    }

    public void Move(Vector3 to, float time, Action<bool> done)
    {
        Move(Node.localPosition, to, time, done);
    }

    public void Move(Vector3 from, Vector3 to, float time)
    {
        Move(from, to, time, null);
    }

    public void Move(Vector3 from, Vector3 to, float time, Action<bool> done)
    {
        MoveTo = to;
        Node.localPosition = from;
        Start(ref move, time, delta => Node.localPosition = Vector3.Lerp(from, to, delta), done);
    }

    public void Scale(float time)
    {
        Scale(ScaleTo, time);
    }

    public void Scale(Vector3 to, float time)
    {
        Vector3 from = Node.localScale;
        ScaleTo = to;
        Start(ref scale, time, delta => Node.localScale = Vector3.Lerp(from, to, delta), null);
    }

    public void Rotate(Quaternion to, float time)
    {
        Rotate(to, time, null);
    }

    public void Rotate(Quaternion to, float time, Action<bool> done)
    {
        Quaternion from = QuaternionFrom = Node.localRotation;
        Start(ref rotate, time, delta => Node.localRotation = Quaternion.Lerp(from, to, delta), done);
    }

    public void RotateEuler(Vector3 euler, float time)
    {
        RotateTo = euler;
        Rotate(Quaternion.Euler(euler), time);
    }

    private void Start(ref Tween tween, float time, Action<float> apply, Action<bool> done)
    {
        Tween old = tween;
        tween = new Tween { time = time, apply = apply, done = done };

        if (old != null && old.done != null)
        {
            old.done(false);
        }

        // A zero time lands at once.
        if (time <= 0)
        {
            Finish(ref tween);
        }
    }

    private void Finish(ref Tween tween)
    {
        Tween finished = tween;
        tween = null;
        finished.apply(1);
        if (finished.done != null)
        {
            finished.done(true);
        }
    }

    private void Step(ref Tween tween)
    {
        if (tween == null)
        {
            return;
        }

        tween.counterTime += Time.deltaTime;

        if (tween.counterTime >= tween.time)
        {
            Finish(ref tween);
        }
        else
        {
            tween.apply(tween.counterTime / tween.time);
        }
    }

    void Awake()
    {
        MoveTo = Node.localPosition;
        RotateTo = Node.localEulerAngles;
        ScaleTo = Node.localScale;
        QuaternionFrom = Node.localRotation;
    }

    void Update()
    {
        Step(ref move);
        Step(ref rotate);
        Step(ref scale);
    }
}
