/*
 * Keeps a pool of room list rows, using the first row as a template. SetRooms clones that row
 * until there are enough rows, hides the surplus and fills each shown row. Row clicks are
 * forwarded through OnClickRoom.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MpLobbyRoom : MonoBehaviour
{  
    public Text textMessage;
    public Text textButtonCreate;

    public List<MpLobbyRoomItem> rooms;

    RectTransform node;

    public event Action<RoomData> OnClickRoom;

	/// <summary>
	/// Only the "disconnect" command is acted on, and it clears the message text; args[0] must be
	/// present.
	/// </summary>
	public void Do(params object[] args)
    {        
        switch(args[0] as string)
        {
            case "disconnect":
                textMessage.text = string.Empty;                
            break;
        }
    }

    /// <summary>
    /// Null means no rooms, so the empty-list message is shown. Otherwise rows are added, never
    /// removed, so the pool only grows.
    /// </summary>
    public void SetRooms(RoomData[] data)
    {
        if(data == null)
        {   
            Clear();
        }
        else
        {
            textMessage.text = string.Empty;

            while(rooms.Count < data.Length)
            {
                // New rows copy the template's parent, scale and local position, and are
                // subscribed so their clicks reach OnClickRoom.
                MpLobbyRoomItem item = Instantiate(rooms[0]) as MpLobbyRoomItem;

                item.transform.SetParent(rooms[0].transform.parent);
                item.transform.localScale = rooms[0].transform.localScale;
                item.transform.localPosition = rooms[0].transform.localPosition;
                item.OnRoomClick += HandleOnClickRoom;
                
                rooms.Add(item);
            }

            for(int i=0; i<rooms.Count; i++)
            {
                rooms[i].gameObject.SetActive(i < data.Length);
            }

            for(int i=0; i<data.Length; i++)
            {
                rooms[i].SetValue(data[i]);
            }
        }
    }

    /// <summary>
    /// Repeatedly removes and destroys the first row until one remains. The survivor is the last
    /// entry in the list, left hidden. At least one row must exist.
    /// </summary>
    public void Reset()
    {
        while(rooms.Count > 1)
        {
            rooms[0].OnRoomClick -= HandleOnClickRoom;

            DestroyObject(rooms[0].gameObject);

            rooms.RemoveAt(0);
        }

        rooms[0].gameObject.SetActive(false);
    }

    public void Clear()
    {
        textMessage.text = TextManager.GetString("textEmptyListRoom");

        for(int i=0; i<rooms.Count; i++)
        {
            rooms[i].gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        node = transform as RectTransform;
    }

    void Start()
    {
        if(rooms.Count > 0)
        {
            rooms[0].OnRoomClick += HandleOnClickRoom;

            // Sizes the template row's preferred width from this panel's width, which clones then
            // inherit when instantiated.
            rooms[0].layoutElement.preferredWidth = node.rect.width-76;
        }

        Reset();

        textButtonCreate.text = TextManager.GetString("buttonCreate");
    }

    void HandleOnClickRoom(RoomData data)
    {
        OnClickRoom(data);
    }
}
