/*
 * Shows a chat room: it turns server chat lines into message bubbles and sends typed text out
 * through OnResult. Incoming lines have the form "121|1|sender|myIndex|text". Response resolves
 * the sender's name through roomData, clones the matching bubble template and lights
 * imageNewMessage while the panel is hidden. Outgoing text is escaped so it survives the '|'
 * framing, and ReceivedMessage undoes the newline escape.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatController : MenuInset, IGameComponent
{
    public GameObject imageNewMessage;

	public ChatUIItem itemMy;
    public ChatUIItem itemOponent;
    public UnityEngine.UI.InputField inputField;

    List<ChatUIItem> items;

    RoomData roomData;

    #region Implementation of IEventControl

    public override event DLogicEvent OnResult;

    #endregion

    public override event System.Action<string> OnInsetClick;

    void Awake()
    {
        items = new List<ChatUIItem>();
    }

	// Use this for initialization
	void Start ()
	{
	    imageNewMessage.SetActive(false);
	}
	
    // Update is called once per frame
	void Update () {
	}

    public override void Show(params object[] args)
    {
        imageNewMessage.SetActive(false);
        base.Show(args);
    }

    public override void Hide(params object[] args)
    {
        imageNewMessage.SetActive(false);
        base.Hide(args);
    }

    /// <summary>
    /// Takes items off the front of the list before destroying each one, so the list never holds a
    /// destroyed entry. An empty list does nothing.
    /// </summary>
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
    /// "111" lines are deliberately ignored. Any other code falls through with no effect.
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

    /// <summary>
    /// Lights the marker only when the panel is hidden and the sender index differs from our own.
    /// Our own messages never raise it.
    /// </summary>
    void CheckSendMessage(string[] args)
    {
        if (!IsShow)
        {
            if (args[0] == "121" && args[1] == "1")
            {
                Debug.LogError(args[2] + " " + args[3]);
                if (args[2] != args[3])
                {
                    imageNewMessage.SetActive(true);
                }
            }
        }
    }

    public void OnClickClose()
    {
        OnInsetClick.Invoke("escape");
    }
    
    /// <summary>
    /// '|' becomes a space because incoming lines are split on '|'. A newline becomes "##", which
    /// ReceivedMessage turns back into a newline. For example "a|b\nc" is sent as "a b##c".
    /// </summary>
    public void OnClickSend()
    {
        if (inputField.text.Length > 0)
        {
            string text = inputField.text.Replace('|', ' ').Replace("\n", "##");
            inputField.text = string.Empty;

            if (OnResult != null)
            {
                OnResult(this, new LogicEventArgs("on_socket", new object[] {"chat", text}));
            }
        }
    }

    /// <summary>
    /// Clones itemMy or itemOponent under the template's parent and copies its scale. The templates
    /// themselves stay in place for reuse.
    /// </summary>
    public void ReceivedMessage(string sender, string message, bool isMine)
    {
        var item = isMine ? itemMy : itemOponent;
        ChatUIItem newItem = Instantiate(item) as ChatUIItem;
        newItem.gameObject.SetActive(true);
        newItem.transform.SetParent(item.transform.parent);
        newItem.transform.localScale = item.transform.localScale;
        newItem.transform.localPosition = Vector3.zero;

        message = message.Replace("##","\n");

        newItem.Show(sender, message);

        items.Add(newItem);
    }

    /// <summary>
    /// args[2] and args[3] must parse as ints, and SetRoomInfo must have been called first, because
    /// args[2] indexes roomData.UserNames.
    /// </summary>
    void Response(string[] args)
    {
        if (args[1] == "1")
        {
            int sender = int.Parse(args[2]);
            int myIndex = int.Parse(args[3]);

            ReceivedMessage(roomData.UserNames[sender], args[4], sender == myIndex);
            CheckSendMessage(args);
        }
    }
}
