/*
 * A canvas-based chat view: Show and Hide enable or disable the canvas. Incoming
 * "121|1|sender|myIndex|text" lines become cloned message bubbles, and typed text is escaped and
 * raised through OnResult as an "on_socket" "chat" event. Close clicks go out through
 * OnClickButton with "escape".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatUIComponent : GameComponent, IGameComponent
{
	public Canvas canvas;

    public ChatUIItem itemMy;
    public ChatUIItem itemOponent;
    public UnityEngine.UI.InputField inputField;

    List<ChatUIItem> items;

    RoomData roomData;

    #region Implementation of IEventControl

    public override event DLogicEvent OnResult;

    #endregion

    public event Action<string> OnClickButton;

    /// <summary>
    /// Toggles only the canvas. The GameObject stays active, so incoming messages are still added
    /// while the view is hidden.
    /// </summary>
    public override void Show(params object[] args)
    {
        canvas.enabled = true;
    }

    public override void Hide(params object[] args)
    {
        canvas.enabled = false;
    }

    #region Implementation of IGameComponent

    /// <summary>
    /// items is created here, so Reset and ReceivedMessage need Start to have run first.
    /// </summary>
    void Start()
    {
        items = new List<ChatUIItem>();
    }

    #endregion

    public void Reset()
    {
        while (items.Count > 0)
        {
            var item = items[0].gameObject;
            items.RemoveAt(0);
            UnityEngine.Object.DestroyObject(item);
        }
    }

    public void SetRoomInfo(RoomData room)
    {
        roomData = room;
    }

    /// <summary>
    /// Code "111" is ignored. Only "121" lines go on to Response.
    /// </summary>
    public void OnChatEvent(string response)
    {
        string[] args = response.Split(new char[] { '|' });

        switch (args[0])
        {
            case "111":
                break;

            case "121":
                Response(args);
                break;
        }
    }

    public void OnClickSend()
    {
        if (inputField.text.Length > 0)
        {
            // Replacing '|' keeps the text from breaking the receiving split. "##" stands for a
            // newline and is decoded in ReceivedMessage.
            string text = inputField.text.Replace('|', ' ').Replace("\n", "##");
            inputField.text = string.Empty;

            if (OnResult != null)
            {
                OnResult(this, new LogicEventArgs("on_socket", new object[] { "chat", text }));
            }
        }
    }

    public void OnClickClose()
    {
        OnClickButton("escape");
    }

    /// <summary>
    /// The new bubble starts at local position zero under the template's parent and takes the
    /// template's scale. Each bubble is kept in items so that Reset can destroy it.
    /// </summary>
    public void ReceivedMessage(string sender, string message, bool isMine)
    {
        var item = isMine ? itemMy : itemOponent;
        ChatUIItem newItem = UnityEngine.Object.Instantiate(item) as ChatUIItem;
        newItem.gameObject.SetActive(true);
        newItem.transform.SetParent(item.transform.parent);
        newItem.transform.localScale = item.transform.localScale;
        newItem.transform.localPosition = Vector3.zero;

        message = message.Replace("##","\n");

        newItem.Show(sender, message);

        items.Add(newItem);
    }

    /// <summary>
    /// Only status "1" is shown. The message counts as ours when the sender index args[2] equals
    /// our index args[3], and the name comes from roomData set by SetRoomInfo.
    /// </summary>
    void Response(string[] args)
    {
        if (args[1] == "1")
        {
            int sender = int.Parse(args[2]);
            int myIndex = int.Parse(args[3]);
            
            ReceivedMessage(roomData.UserNames[sender], args[4], sender == myIndex);
        }
    }
}
