using UnityEngine;
using System.Collections;

/// <summary>
/// Countdown shown on one of several text meshes. Play starts it for a mesh index, and when time
/// runs out while shown, it raises end_timer through OnResult and hides that mesh.
/// </summary>
public class TimerController : GameComponent
{
    public TextMesh[] meshTimer;

    public string formatEnterTimer = "{0}";

    public string formatDataTimer = "00.";

    float currentTime;

    public override event DLogicEvent OnResult;
    
    public override void Do(params object[] args)
    {
        switch (args[0] as string)
        {
            case "play":
                Play((int)args[1], (float)args[2]);
                break;
            case "check":
                CheckCompletion();
                break;
            case "reset":
                Reset();
                break;
        }
    }

    public void Play(int index, float timeout)
    {
        currentTime = timeout;
        meshTimer[index].renderer.enabled = true;
        // Stops an earlier StartTimer coroutine, which was started by name, before the new one
        // begins.
        if (currentTime >= 0) StopCoroutine("StartTimer");
        IsShow = true;
        StartCoroutine("StartTimer", index);
    }

    public void Reset(params object[] args)
    {
        IsShow = false;
        // A negative time together with IsShow false keeps CheckCompletion silent until Play runs
        // again.
        currentTime = -1;
        for (int i = 0; i < meshTimer.Length; i++) meshTimer[i].renderer.enabled = false;
    }

    public void CheckCompletion()
    {
        // After a countdown ends, IsShow stays true, so each check raises end_timer again until
        // Reset.
        if (IsShow && currentTime < 0) OnResult(this, new LogicEventArgs("end_timer"));
    }

    IEnumerator StartTimer(int index)
    {
        // The text is updated after each frame's wait, with formatDataTimer applied to the
        // remaining seconds.
        while ((currentTime -= Time.deltaTime) >= 0)
        {
            yield return null;
            meshTimer[index].text = string.Format(formatEnterTimer, currentTime.ToString(formatDataTimer));
        }
        if (IsShow)
        {
            OnResult(this, new LogicEventArgs("end_timer"));
            meshTimer[index].renderer.enabled = false;
        }
    }

    void Start()
    {
        Reset();
    }
}
