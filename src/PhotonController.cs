/*
 * Runs a Client inside a Unity component. Commands arriving through Do become pipe-separated
 * messages, and replies come back through OnResponse, mostly published as "socket" results. The
 * state field records whether the component is on the master connection, in a game, or switching
 * servers. OnDisconnect reads it to schedule a reconnect, either to the master or to the stored
 * game server. Update pumps the peer each frame, and PingSender watches liveness during a game.
 * Request and response indices let a game command be resent after reconnecting and let stale game
 * replies be dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CustomServer;
using UnityEngine;

public class PhotonController : GameComponent, IGameComponent
{
  public string addressServer;
  public string nameServer;
  public string roomID;

  enum PhotonStateWork
  {
    None,
    Master,
    Game,
    Reconnect
  };
  
  PhotonStateWork state;
  private Client client;

  /// <summary>
  /// Highest id seen on "30" to "54" replies; -1 means none yet.
  /// </summary>
  private int indexResponse = -1;
  /// <summary>
  /// Appended to game commands. It is reset from a reply's third field when the result flag is '0'
  /// and incremented otherwise.
  /// </summary>
  private int indexRequest;


  private Queue<string> queueResponse = new Queue<string>();
  /// <summary>
  /// While true, replies are held and reported as warnings instead of responses.
  /// </summary>
  private bool queueEnable;

  public override event DLogicEvent OnResult;

  //messages system
  public void Connect(params object[] args)
  {
      // When already on the master connection, the component only re-announces the connection.
      if(isSocketConnected && state == PhotonStateWork.Master)
      { 
          SocketEvent("connected", state.ToString());
          return;
      }
      state = PhotonStateWork.Master;
      client.Connect();

      // A running PingSender is stopped first, so a second Connect after leaving the master keeps
      // one ping loop.
      StopCoroutine("PingSender");
      StartCoroutine("PingSender");
      // Counters restart so misses from an earlier session cannot trigger a disconnect.
      pingRequest = pingResponse = 0;
  }

  public override void  Do(params object[] args)
  {
   switch (args[0] as string)
   {
    case "connect":
    case "init":
    case "auto_connect":
    case "close":
    case "get_daily_bonus":
    case "collect":
      // These commands are only logged as errors.
      Debug.LogError("PhotonController.Do \n" + Utils.ToString(args));
      break;
    case "disconnect":
      SendDisconnect();
      break;
    case "send":
      DoSend(args);
      break;
    case "get_rooms":
      // For example, args[1] = 3 sends "6|06|3|00".
      Send("6|06|{0}|00", args[1]);
      break;
    case "room_create":
      SendRoomCreate(args[1] as RoomData);
      break;
    case "room_connect":
      SendRoomConnect(args);
      break;
    case "room_join":
      SendRoomJoin(args);
      break;
    case "room_exit":
      Send("5");
      break;
    case "ready":
      SendReady(args);
      break;
    case "logout":
      SendLogout();
      break;
    case "reconnect_master":
        ReconnectMaster();
        break;
    case "reset":
      Reset();
      break;
    case "chat":
      Send("111|{0}", args[1]);
        break;
    case "get_queue":
        SocketEvent("queue", queueResponse);
        break;
    case "inc_request":
      DebugF.Log("Index response increment: {0} --> {1}", indexRequest, indexRequest +1);
      indexRequest++;
      break;
   }
  }

  public void Disconnect(params object[] args)
  {
    // State is set to None before disconnecting, so OnDisconnect schedules no reconnect.
    state = PhotonStateWork.None;
    client.Disconnect();
    Reset();
  }

  public void QueueSetEnable(bool enable)
  {
    queueEnable = enable;
    // Disabling the queue flushes the held replies in arrival order.
    while (queueEnable == false && queueResponse.Count > 0)
    {
        SocketEvent("response", queueResponse.Dequeue());
    }
  }

  private string gameCommand;

  void DoSend(object[] args)
  {
      // The command is kept even when offline. A reply starting with "4" resends it, and a game
      // reply clears it.
      gameCommand = SendGame(args);
      if (client.State == Client.PhotonState.Connected)
      {
          Send(gameCommand);
      }
  }

  /// <summary>
  /// Example: {"send","11","7"} with indexRequest 2 gives "11|7|2". Fewer than two args or an
  /// unknown command throws.
  /// </summary>
  public string SendGame(object[] args)
  {
      if (args.Length < 2)
      {
          throw new ArgumentException("Invalid arguments passed");
      }

      switch(args[1] as string)
      {
          case "10":
              return string.Format("10|1|{0}", indexRequest);
          case "18":
              return string.Format("18|1|{0}", indexRequest);
          case "11":
              return string.Format("11|{0}|{1}", args[2], indexRequest);
          case "bone_add":
              return string.Format("12|{0}", indexRequest);
          case "skip":
              return string.Format("13|{0}", indexRequest);
          case "balance":
              return "130";
          default:
              throw new ArgumentException("Unknown command: " + Utils.ToString(args));
      }
  }
  public void Send(string messageFormat, params object[] args)
  {
      Send(string.Format(messageFormat, args));
  }

  public void Send(string message)
  {
      client.OpCustom(message);
  }

  void SendDisconnect()
  {
      Send("3");
      state = PhotonStateWork.None;
      StopCoroutine("PingSender");
      // If still idle and connected after the pause, a synthetic "3|1" reply is handled, and
      // OnResponse then drops the connection.
      Pause(2, () =>
      {
          if (state == PhotonStateWork.None
              && client.State == Client.PhotonState.Connected)
          {
              OnResponse("3|1");
          }
      });
  }

  void SendRoomCreate(RoomData room)
  {
    Send("1|6|15|{0}|{1}|{2}|{3}", room.RoomSize, room.Bet, room.Game, room.Limit);
  }

  void SendRoomConnect(object[] args)
  {
    roomID = args[1] as string;
    addressServer = args[2] as string;
    nameServer = args[3] as string;
    // Reconnect makes OnDisconnect connect to the stored server. Code 2 makes the Client create
    // the room from the last "1|..." command.
    state = PhotonStateWork.Reconnect;
    Send("2|{0}|-1", roomID);
  }

  void SendRoomJoin(object[] args)
  {
    roomID = args[1] as string;
    addressServer = args[2] as string;
    nameServer = args[3] as string;
    // Same path as SendRoomConnect, except that code 222 joins instead of creating.
    state = PhotonStateWork.Reconnect;
    Send("222|{0}|-1", roomID);
  }

  void SendReady(object[] args)
  {
    client.MyIndex = (int)args[1];
    // In Game, reconnects go to the stored server, and OnConnected rejoins and resends the
    // response index.
    state = PhotonStateWork.Game;
    Send("9");
  }

  void SendLogout()
  {
    Send("3");
    Reset();
  }


  void ReconnectMaster() 
  {
    addressServer = client.Address;
    nameServer = client.NameServer;
    // Master makes OnDisconnect use the parameterless Connect, which clears any pending create or
    // join.
    state = PhotonStateWork.Master;
    client.Disconnect();
  }

  void Reset()
  {
    indexRequest = 0;
    indexResponse = -1;
    queueResponse.Clear();
  }

  //control

  float pingInterval = 3f;

  bool IsSendPing
  {
      get { return (state == PhotonStateWork.Game) && (client.State == Client.PhotonState.Connected); }
  }

  int pingRequest = 0;
  int pingResponse = 0;

  readonly int MaxPongDrop = 3;

  /// <summary>
  /// Each pass sends ping "112" and waits pingInterval. Any reply sets pingResponse equal to
  /// pingRequest, so three unanswered pings trigger a disconnect; if the game was left during the
  /// wait, the counters are equalised instead.
  /// </summary>
  IEnumerator PingSender()
  {
      while (true)
      {
          if (IsSendPing)
          {
              client.OpCustom("112");
              pingRequest++;

              yield return new WaitForSeconds(pingInterval);

              if (IsSendPing)
              {
                  if (pingRequest - pingResponse >= MaxPongDrop)
                  {
                      client.Disconnect();

                      // Equalising the counters stops a second disconnect while reconnecting.
                      pingResponse = pingRequest;//skip queue
                  }
              }
              else
              {
                  pingResponse = pingRequest;
              }
          }
          
          //ожидании следующего флэйма
          yield return null;
      }
  }

  //mono
  void Awake()
  {
      // The device UID becomes the id sent on authorization.
      client = new Client(AFJsonRpc.DeviceUID);
  }

  void Start()
  {
    client.OnDataReceived += OnResponse;
    client.OnConnecting += OnConnecting;
    client.OnConnected += OnConnected;
    client.OnDisconnect += OnDisconnect;
  }

  void Update()
  {
      // Sends queued operations and dispatches callbacks; without it, no reply or status change
      // arrives.
      client.Service();
  }

  void OnApplicationQuit()
  {
    if (client.State != Client.PhotonState.Disconnected)
    {
          SendDisconnect();
          // An extra Service call pushes the "3" out before quitting.
          client.Service();
      }
  }


  //main
  void OnResponse(string response)
  {
      // Any reply counts as a pong.
      pingResponse = pingRequest;

      if (response == "ping")
      {
          return;
      }

      if (response.StartsWith("3|") && state == PhotonStateWork.None)
      {
          client.Disconnect();
      }

      if (CheckStartsWith(response, "111", "121"))
      {
          OnResult(this, new LogicEventArgs("on_chat_event", response));
          return;
      }

      // This also matches the "4|0" reported for a failed join.
      if (CheckStartsWith(response, "4") && (gameCommand != null) && gameCommand.Length > 0)
      {
          Send(gameCommand);
      }
      if (CheckStartsWith(response, "10|", "11|", "12|", "13|", "18|"))
      {
          // Character 3 follows "NN|". For example, "11|0|5" sets indexRequest to 5, while
          // "11|1|..." increments it.
          if (response[3] == '0')
          {
              var fields = response.Split('|');
              indexRequest = int.Parse(fields[2]);
          }
          else
          {
              indexRequest++;
          }
          gameCommand = string.Empty;
      }
      
      if (CheckStartsWith(response, "30", "31", "32", "33", "34", "50", "54"))
      {
          // Example: "30|x|12" has id 12, and it is dropped when 12 is not above indexResponse.
          int id = int.Parse(response.Substring(response.LastIndexOf('|') + 1));
          if (id <= indexResponse)
            return;

          indexResponse = id;
      }
      
      if (queueEnable)
      {
          queueResponse.Enqueue(response);
          SocketEvent("warning", response);
      }
      else
      {
          SocketEvent("response", response);
      }
  }

  private
  bool isSocketConnected = false;
      
  void OnDisconnect()
  {
      isSocketConnected = false;
      Debug.LogError("OnDisconnect! " + state);
    // The None state gets no reconnect.
    switch (state)
    {
      case PhotonStateWork.Master:
        Pause(1, () =>
        {
            client.Connect();
        });
          
        break;
      case PhotonStateWork.Game:
      case PhotonStateWork.Reconnect:
        Pause(1, () =>
        {
          client.Connect(addressServer, nameServer);
        });
        break;
    }

    SocketEvent("disconnect", state.ToString());
  }

  void OnConnected()
  {
      isSocketConnected = true;
      SocketEvent("connected", state.ToString());

      if(state == PhotonStateWork.Game)
      {
          Send("22222");
          // -2 is sent when no indexed reply has been seen yet.
          Send("4|{0}", (indexResponse == -1) ? -2 : indexResponse);
      }
  }

  void OnConnecting()
  {
    SocketEvent("connecting", state.ToString());
  }

  void SocketEvent(params object[] args)
  {
      OnResult(this, new LogicEventArgs("socket", args));
  }

  //my utils

  bool CheckStartsWith(string response, params string[] command)
  {
    // Returns true on the first matching prefix.
    for (int i = 0; i < command.Length; ++ i)
    {
        if (response.StartsWith(command[i]))
            return true;
    }
    return false;
  }
}
