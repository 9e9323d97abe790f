/*
 * Shows a room's detail panel with its player slots and drives the ready countdown. Show fills the
 * panel and applies a state string. "wait" starts a WaitReady coroutine that counts down on the
 * cancel button, and if time runs out it sends "cancel" through OnClick. idTimer acts as a
 * generation number: Hide, the filling state and each new countdown bump it, so older coroutines
 * stop without acting.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class MpLobbyRoomConnect : MonoBehaviour
{
    public event Action<string> OnClick;

    public Text textNameGame;
    public Text textLimit;
    public Text textBet;

    public Text textButtonOk;
    public Text textButtonCancel;

    public Color colorEnable;
    public Color colorDisable;
    public Color colorReady;

    public GameObject buttonOk;

    RoomData room;
    /// <summary>
    /// Replaced by the room's own ReadyWait each time Show runs.
    /// </summary>
    float readyWaitTime = 30f;

    int idTimer;

    bool isReadyWait;

    public MpLobbyRoomPlayerInfo[] playersInfo;

    public void Show(RoomData roomData, string state)
    {
        gameObject.SetActive(true);

        room = roomData;
        readyWaitTime = roomData.ReadyWait;

        textNameGame.text = RoomData.GetGameTitle(roomData.Game);
        textLimit.text = roomData.Limit.ToString();
        textBet.text = roomData.Bet.ToString();

        int count = 0;

        // Occupied seats are packed to the front of playersInfo through count, while ready flags
        // are still read by the original seat index i.
        for(int i=0; i<roomData.RoomSize; i++)
        {
            playersInfo[i].gameObject.SetActive(true);

            if(roomData.UserNames != null && (roomData.UserNames[i].Length > 0 || roomData.UserAvatars[i].Length > 0))
            {                
                playersInfo[count].IsReady = room.Ready == null ? false : room.Ready[i];
                playersInfo[count].Set(roomData.UserAvatars[i], roomData.UserNames[i]);
                count++;
            }
        }

        // Slots after the occupied ones, up to RoomSize, show the waiting placeholder. Slots
        // beyond RoomSize are hidden.
        for(int i=count; i<roomData.RoomSize; i++)
        {
            playersInfo[i].SetEmpty();
        }

        for(int i=roomData.RoomSize; i<playersInfo.Length; i++)
        {
            playersInfo[i].gameObject.SetActive(false);
        }

        SetState(state);
    }

    public void Hide()
    {
        // Bumping the id ends any running countdown without it firing "cancel".
        idTimer ++;
        gameObject.SetActive(false);
    }
    
    public void OnClickButton(string message)
    {
        OnClick(message);
    }

	void Start ()
    {
	    
	}

    void SetState(string state)
    {
        switch(state)
        {
            case "filling":
                SetStateFilling();
                break;

            case "wait":
                SetStateWait();
                break;

            case "ready":
                SetStateReady();
                break;
        }
    }

    void SetStateFilling()
    {
        buttonOk.gameObject.SetActive(false);
        textButtonCancel.text = TextManager.GetString("buttonBack");

        idTimer ++;
    }

    void SetStateWait()
    {
        buttonOk.gameObject.SetActive(true);
        textButtonOk.text = TextManager.GetString("buttonReady");

        isReadyWait = true;
        StartCoroutine(WaitReady(readyWaitTime, TextManager.GetString("buttonExit")));
    }

    /// <summary>
    /// Acts only once this client's own seat is marked ready: it hides the OK button and stops the
    /// countdown through isReadyWait.
    /// </summary>
    void SetStateReady()
    {       
        if(room.Ready[room.MyIndex])
        {
            buttonOk.gameObject.SetActive(false);
            textButtonCancel.text = TextManager.GetString("buttonExit");

            isReadyWait = false;
        }
    }

    IEnumerator WaitReady(float timeForWait, string nameButton)
    {
        int id = ++idTimer;

        // The loop continues while time remains, the wait is still wanted, and no newer timer has
        // started. The seconds are shown rounded by the "#" format.
        while((timeForWait -= Time.deltaTime) > 0 && isReadyWait && id == idTimer)
        {
            textButtonCancel.text = nameButton + " (" + timeForWait.ToString("#") + ')';

            yield return null;
        }

        // "cancel" fires only on a true timeout of the current timer, not when stopped by ready,
        // Hide or a restart.
        if(isReadyWait && id == idTimer && timeForWait <= 0)
        {
            OnClickButton("cancel");
        }
    }
}
