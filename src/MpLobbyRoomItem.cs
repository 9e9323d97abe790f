/*
 * Renders one row of the room list from a RoomData. It shows the host name, game, bet and limit,
 * and uses colored seat icons for occupancy. A click re-raises the stored RoomData through
 * OnRoomClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MpLobbyRoomItem : MonoBehaviour
{
    public event Action<RoomData> OnRoomClick;  
    
    public LayoutElement layoutElement;

	public Text textNamePlayer;   
    public Text textNameGame;
    public Text textBet;
    public Text textLimit;

    public Image[] roomFilling;

    public Color colorEnable;
    public Color colorDisable;

    RoomData currentData;
    
    public void SetValue(RoomData data)
    {
        textNamePlayer.text = data.Name;

        textNameGame.text = RoomData.GetGameTitle(data.Game);
        textBet.text = data.Bet.ToString();

        textLimit.text = data.Limit.ToString();

        currentData = data;

        // Icons past RoomSize are hidden, and shown ones are colored by RoomFilled. For example,
        // with size 3, filled 2 and four icons, icons 0–1 are enabled, icon 2 is disabled and icon
        // 3 is hidden.
        for(int i=0; i<roomFilling.Length; i++)
        {
            roomFilling[i].gameObject.SetActive(i < data.RoomSize);

            roomFilling[i].color = i < data.RoomFilled ? colorEnable : colorDisable;
        }
    }

    /// <summary>
    /// Sends the data from the last SetValue call.
    /// </summary>
    public void OnClick()
    {
        OnRoomClick(currentData);
    }
	
	void Start ()
    {
	
	}   
}
