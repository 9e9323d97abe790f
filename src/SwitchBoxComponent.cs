/*
 * A two-state switch: a click-up on the tk2d button flips State, which slides the handle between
 * the off and on anchors over 0.25 s with easing and raises OnSwitch with the new state. Clicks
 * are ignored while busy during the slide. The light goes off as soon as switching off starts, and
 * comes on only when switching on finishes. Set jumps straight to a state with no animation and no
 * event.
 */
using UnityEngine;
using System;
using System.Collections;

public class SwitchBoxComponent : MonoBehaviour
{
    public Transform positionOn;
    public Transform positionOff;
    public Transform handle;

    public GameObject lightPoint;

    private bool state = false;

    public tk2dEmptyButton button;
    private bool busy = false;

    public virtual event Action<bool> OnSwitch;

    public bool State
    {
        get { return state; }
        set { 
            if(state != value) {
                state = value;
                Switch();
            }
        }
    }

    public void Set(bool state)
    {
        // Writes the field directly, bypassing the State setter, so no animation starts.
        this.state = state;
        handle.localPosition = state ? positionOn.localPosition : positionOff.localPosition;
        lightPoint.SetActive(state);
    }

    void Awake()
    {

    }

    // Use this for initialization
    protected void Start()
    {
        button.OnClickUp += new EventHandler(HandleOnClickUp);
    }

    protected void HandleOnClickUp(object sender, EventArgs e)
    {
        if (!busy)
        {
            // State is flipped first, which starts the slide, and then listeners receive the new
            // value.
            this.OnSwitch(State = !State);
        }
       
    }

    void Switch()
    {
        if (state)
        {
            StartCoroutine(Switching(positionOff.localPosition, positionOn.localPosition, 0.25f));
        }
        else
        {
            lightPoint.SetActive(false);
            StartCoroutine(Switching(positionOn.localPosition, positionOff.localPosition, 0.25f));
        }
    }

    IEnumerator Switching(Vector3 from, Vector3 to, float time)
    {
        float counterTime = 0;
        busy = true;
        do
        {
            counterTime += Time.deltaTime;
            // Eased progress: at t = 0, (sin(-π/2) + 1) / 2 = 0; at half time it is 0.5; at t = 1,
            // (sin(-3π/2) + 1) / 2 = 1, so the motion starts and ends slowly.
            handle.localPosition = Vector3.Lerp(from, to, (Mathf.Sin(-Mathf.PI * (0.5f + counterTime / time)) + 1) / 2);
            yield return null;
        } while (counterTime < time);
        if (state)
        {
            lightPoint.SetActive(true);
        }
        busy = false;
    }
}
