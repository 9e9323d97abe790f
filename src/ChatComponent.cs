/*
 * Shows and hides a chat panel held in uiComponent and lights a new-message marker while the panel
 * is hidden. Do receives raw chat lines split on '|'. Show and Hide clear the marker and forward
 * to uiComponent. Wait runs a delay and then calls callback; isWait records that it is running, so
 * HideComponent only stops coroutines while a delay is pending.
 */
using System;
using UnityEngine;
using System.Collections;

public class ChatComponent : MenuInset, IGameComponent
{
    private ChatUIComponent uiComponent;
    public ChatUIComponent chat;

    public GameObject imageNewMessage;
    public override event Action<string> OnInsetClick;

    private System.Action callback;
    private bool isWait;

    public override bool IsShow
    {
        get;
        set;
    }

    public override void Show(params object[] args)
    {
        IsShow = true;
        imageNewMessage.SetActive(false);
        uiComponent.Show();
    }
    
    /// <summary>
    /// args[0] must be a string. When the panel is hidden, "121|1|2|0" lights the marker because
    /// fields 2 and 3 differ. "121|1|0|0" leaves it off.
    /// </summary>
    public override void Do(params object[] args)
    {
        string response = args[0] as string;

        if (!IsShow)
        {
            string[] messageArgs = response.Split(new char[] {'|'});
            if (messageArgs[0] == "121" && messageArgs[1] == "1")
            {
                if (messageArgs[2] != messageArgs[3])
                {
                    imageNewMessage.SetActive(true);
                }
            }
        }
    }

    public override void Hide(params object[] args)
    {
        IsShow = false;
        imageNewMessage.SetActive(false);
        uiComponent.Hide();
    }
    
    /// <summary>
    /// StopAllCoroutines also cancels the pending callback. isWait is cleared afterwards because a
    /// stopped Wait never reaches its own reset.
    /// </summary>
    void HideComponent()
    {
        IsShow = false;
        if (isWait)
        {
            StopAllCoroutines();
        }
        uiComponent.Hide();
        isWait = false;
    }

    void ShowComponent(object[] args)
    {
        IsShow = true;
        // args[1] must hold a boxed float, because it is passed by name to Wait(float time).
        StartCoroutine("Wait", args[1]);
    }



    IEnumerator Wait(float time)
    {
        isWait = true;
        yield return new WaitForSeconds(time);
        isWait = false;
        if (callback != null)
        {
            callback();
        }
    }


    void Awake()
    {
        Initialization();
    }
    // Use this for initialization
	void Start ()
	{
	    IsShow = false;
        isWait = false;
        
        callback = null;

        uiComponent.Hide();
        // Runs after Awake's Initialization. Button clicks from uiComponent reach the handlers
        // that OnInsetClick holds at this point.
        uiComponent.OnClickButton += OnInsetClick;

        imageNewMessage.SetActive(false);
    }
	
}
