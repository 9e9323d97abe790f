using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A UI panel that fades its child CanvasRenderers in and out over timeShowing seconds. A new fade
/// stops the running one, whose callback then gets false; a finished fade reports true.
/// </summary>
public abstract class SmoothAppearanceUIComponent : MonoBehaviour
{
    [Range(0, 5)]
    public float timeShowing = 0.3f;

    protected CanvasRenderer[] childRenderer;

    protected float currentAlpha;

    private int idCoroutine;

    public virtual event DLogicEvent OnResult;

    public virtual void Show(params object[] args)
    {
    }

    public virtual void Hide(params object[] args)
    {
    }

    public virtual void Do(params object[] args)
    {
    }

    /// <summary>
    /// The renderers are gathered on first use when Start has not yet done it.
    /// </summary>
    protected void SetColor(float alpha)
    {
        foreach (CanvasRenderer target in childRenderer ?? (childRenderer = GetComponentsInChildren<CanvasRenderer>()))
        {
            target.SetColor(new Color(1, 1, 1, alpha));
        }
    }

    protected IEnumerator Showing()
    {
        return Showing(null);
    }

    protected IEnumerator Showing(Action<bool> done)
    {
        return Fade(1, done);
    }

    protected IEnumerator Hidding(Action<bool> done)
    {
        return Fade(0, done);
    }

    /// <summary>
    /// Fades from the current alpha, so a half-shown panel takes half the time.
    /// </summary>
    private IEnumerator Fade(float target, Action<bool> done)
    {
        int id = ++idCoroutine;
        float counterTime = timeShowing * (target > 0 ? currentAlpha : 1 - currentAlpha);

        while (id == idCoroutine && counterTime < timeShowing)
        {
            counterTime += Time.deltaTime;
            float delta = Mathf.Clamp01(counterTime / timeShowing);
            currentAlpha = target > 0 ? delta : 1 - delta;
            SetColor(currentAlpha);

            yield return null;
        }

        if (id == idCoroutine)
        {
            currentAlpha = target;
            SetColor(currentAlpha);
        }

        if (done != null)
        {
            done(id == idCoroutine);
        }
    }
}
