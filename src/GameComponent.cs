/*
 * IGameComponent is the Show, Hide and Do contract that components use, with results raised
 * through OnResult. GameComponent implements Show and Hide by switching renderers on or off,
 * caching its child renderers on first use, and adds Pause helpers that run a callback after a
 * number of seconds or frames via coroutines.
 */
using UnityEngine;
using System;
using System.Collections;

public interface IGameComponent
{
    event DLogicEvent OnResult;

    void Show(params object[] args);

    void Hide(params object[] args);

    void Do(params object[] args);
}

public abstract class GameComponent : MonoBehaviour, IGameComponent
{
    private bool isShow;

    private Renderer[] rendererObject;

	public virtual bool IsShow
	{
		get { return isShow; }
		set { isShow = value; }
	}

	protected GameComponent() { }

	public virtual event DLogicEvent OnResult;

    public virtual void Show(params object[] args)
    {
        // Records the new state, then applies it to the renderers.
        SetRenderer(isShow = true);
    }

    public virtual void Hide(params object[] args)
    {
        SetRenderer(isShow = false);
    }

    public virtual void Do(params object[] args) { }

    public void Pause(float timeout, Action callback)
    {
        StartCoroutine(WaitSecond(timeout, callback));
    }

    public void Pause(int countFrames, Action callback)
    {
        StartCoroutine(WaitFrames(countFrames, callback));
    }

    IEnumerator WaitSecond(float timeout, Action callback)
    {
        yield return new WaitForSeconds(timeout);

        if (callback != null)
        {
            callback();
        }
    }

    IEnumerator WaitFrames(int countFrames, Action callback)
    {
        // Waits exactly countFrames frames; zero or less runs the callback within the
        // StartCoroutine call.
        while (countFrames-- > 0)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    private void SetRenderer(bool enable)
    {
        if (transform.renderer)
        {
            transform.renderer.enabled = enable;
        }

        // The child renderer list is cached on the first call, so renderers added later are not
        // switched.
        foreach (Renderer target in rendererObject ?? (rendererObject = GetComponentsInChildren<Renderer>()))
        {
            target.enabled = enable;
        }
    }
}
