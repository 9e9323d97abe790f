// Stand-in for the game's server: the Photon master server and its room servers with the game
// logic behind them. Not rebuilt: the Photon client stand-in (stubs/Photon.cs) hands it each
// operation in-process, and the start registers it (PhotonPeer.Server). It keeps the rooms, keeps
// three rooms of its own players waiting for players, seats its own players in the free seats and
// runs the online games (draw, block, muggins) on the project's own rules (src/Domino). Its clock
// is the game clock, which every Service() runs on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class GameServer : IPhotonServer
{
    /// <summary>
    /// The start's --drop SECONDS: so long into each online game the server drops the connection
    /// of each player of the room and gives the seat to one of its own players.
    /// </summary>
    public static float? DropAfter;

    /// <summary>The room server that the master names in its answers; the client only records it.</summary>
    internal const string RoomServer = "rooms.stand-in:5056";

    internal const string RoomApplication = "DominoRoom";

    /// <summary>How long the players of a full room have to press ready (the client counts it down).</summary>
    internal const int ReadyWait = 30;

    const int StartBalance = 1000;

    /// <summary>The sign-in sends only the device's id, so the server knows each player by this name.</summary>
    const string PlayerName = "Guest";

    /// <summary>How long a room of the server's own players waits for a player before they start without one.</summary>
    const float OwnRoomWait = 90;

    static readonly string[] ownNames = { "Anna", "Boris", "Clara", "Dmitry", "Elena", "Fyodor", "Galina", "Igor", "Kira", "Lev" };

    /// <summary>The rooms that the server's own players keep open: game, players, bet, points to win.</summary>
    static readonly int[][] ownRooms = { new[] { 9, 2, 25, 100 }, new[] { 10, 3, 50, 50 }, new[] { 11, 4, 100, 100 } };

    readonly Dictionary<PhotonPeer, Connection> connections = new Dictionary<PhotonPeer, Connection>();

    readonly Dictionary<string, int> balances = new Dictionary<string, int>();

    readonly List<GameRoom> rooms = new List<GameRoom>();

    /// <summary>Room ids given out by the master for a room that its creator has yet to open.</summary>
    readonly List<string> reserved = new List<string>();

    readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();

    int roomCount;

    int nameCount;

    public GameServer()
    {
        for (int slot = 0; slot < ownRooms.Length; slot++)
        {
            OpenOwnRoom(slot, 60 + 30 * slot);
        }
    }

    public void Connect(PhotonPeer peer)
    {
        Disconnect(peer);
        connections[peer] = new Connection(peer);
        peer.Accept();
    }

    public void Disconnect(PhotonPeer peer)
    {
        Connection connection;
        if (!connections.TryGetValue(peer, out connection)) return;
        connections.Remove(peer);
        Leave(connection, true);
    }

    public void Operation(PhotonPeer peer, byte operationCode, Dictionary<byte, object> parameters)
    {
        Connection connection = connections[peer];
        switch (operationCode)
        {
            case 230:
                connection.Uid = (string)parameters[225];
                Respond(connection, operationCode, 0);
                break;
            case 249:
                Respond(connection, operationCode, 0);
                break;
            case 227:
                OpenRoom(connection, (string)parameters[255], (Hashtable)parameters[248]);
                break;
            case 226:
                JoinRoom(connection, (string)parameters[255], (int)parameters[254] - 1);
                break;
            case 200:
                Message(connection, (short)parameters[201], (string[])parameters[202]);
                break;
        }
    }

    /// <summary>Runs what is due by the game clock.</summary>
    public void Service()
    {
        for (KeyValuePair<float, Action> due; (due = timers.Where(t => t.Key <= Time.time).OrderBy(t => t.Key).FirstOrDefault()).Value != null; )
        {
            timers.Remove(due);
            due.Value();
        }
    }

    internal void After(float seconds, Action action)
    {
        timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
    }

    /// <summary>The string protocol: a code and its fields, as Client.OpCustom splits them.</summary>
    void Message(Connection connection, short code, string[] fields)
    {
        GameRoom room = connection.Room;
        switch (code)
        {
            case 6:
                Reply(connection, "6|1|" + ListRooms(fields) + "|" + Balance(connection.Uid));
                break;
            case 1:
                string id = "R" + ++roomCount;
                reserved.Add(id);
                Reply(connection, "1|1|" + id + "|" + RoomServer + "|" + RoomApplication);
                break;
            case 9:
                if (room == null || !room.Ready(connection.Seat)) Reply(connection, "9|0");
                break;
            case 3:
            case 5:
                Leave(connection, false);
                Reply(connection, code + "|1");
                break;
            case 4:
                if (room == null || room.Match == null)
                {
                    Reply(connection, "4|0");
                }
                else
                {
                    Reply(connection, "4|1");
                    room.Match.Resend(connection, int.Parse(fields[0]));
                }
                break;
            case 10:
            case 11:
            case 12:
            case 13:
            case 18:
                if (room == null || room.Match == null) Reply(connection, code + "|0|0");
                else room.Match.Request(connection, code, fields);
                break;
            case 111:
                if (room == null)
                {
                    Reply(connection, "111|0");
                    break;
                }
                Reply(connection, "111|1");
                foreach (Seat seat in room.Connected)
                {
                    Push(seat.Connection, string.Join("|", 121, 1, connection.Seat, seat.Index, fields.Length > 0 ? fields[0] : string.Empty));
                }
                break;
        }
    }

    /// <summary>The rooms waiting for players that pass the filter "06|players|bets|games|00" (no filter: "06|00").</summary>
    string ListRooms(string[] fields)
    {
        Func<int, int, bool> passes = (field, value) => fields.Length < 5 || fields[field].Split(',').Contains(value.ToString());
        return string.Join(",", rooms.Where(r => r.Listed && passes(1, r.Size) && passes(2, r.Bet) && passes(3, r.Game)).Select(r => r.Entry));
    }

    /// <summary>227: the creator opens the room that the master reserved, with its settings.</summary>
    void OpenRoom(Connection connection, string id, Hashtable settings)
    {
        if (!reserved.Remove(id))
        {
            Respond(connection, 227, 32758);
            return;
        }
        string[] args = (string[])settings["args"];
        GameRoom room = new GameRoom(this, id, PlayerName, (byte)settings[(byte)255], int.Parse((string)settings["bet"]), int.Parse(args[0]), int.Parse(args[1]), -1);
        room.Listed = true;
        rooms.Add(room);
        Respond(connection, 227, 0);
        room.Take(connection, 0, PlayerName);
    }

    /// <summary>226: a listed room's free seat (seat -1), or the player's own seat again in a game.</summary>
    void JoinRoom(Connection connection, string id, int seat)
    {
        GameRoom room = rooms.Find(r => r.Id == id);
        int free = room == null ? -1 : seat < 0 ? room.FreeSeat : room.Rejoins(connection.Uid, seat) ? seat : -1;
        if (free < 0)
        {
            Respond(connection, 226, 32758);
            return;
        }
        Respond(connection, 226, 0);
        if (seat < 0) room.Take(connection, free, PlayerName);
        else room.Rejoin(connection, seat);
    }

    void Leave(Connection connection, bool lost)
    {
        GameRoom room = connection.Room;
        if (room == null) return;
        connection.Room = null;
        room.Leave(connection.Seat, lost);
    }

    /// <summary>--drop: the players of the room lose their connections, and their seats go to the server's own players.</summary>
    internal void Drop(GameRoom room)
    {
        foreach (Seat seat in room.Connected.ToArray())
        {
            Connection connection = seat.Connection;
            connections.Remove(connection.Peer);
            connection.Peer.Close(StatusCode.DisconnectByServer);
            Leave(connection, false);
        }
    }

    void OpenOwnRoom(int slot, float wait)
    {
        int[] settings = ownRooms[slot];
        string host = NextOwnName();
        GameRoom room = new GameRoom(this, "R" + ++roomCount, host, settings[1], settings[2], settings[0], settings[3], slot);
        room.Listed = true;
        room.Seats[0] = new Seat(0, host, null, null);
        rooms.Add(room);
        After(wait, () =>
        {
            if (!room.Removed && room.Listed && !room.HasPlayers) Remove(room);
        });
    }

    /// <summary>Each room of the server's own players that has left the list gets another in its place.</summary>
    internal void KeepOwnRooms()
    {
        for (int slot = 0; slot < ownRooms.Length; slot++)
        {
            if (!rooms.Any(r => r.Slot == slot && r.Listed)) OpenOwnRoom(slot, OwnRoomWait);
        }
    }

    internal void Remove(GameRoom room)
    {
        rooms.Remove(room);
        room.Removed = true;
        KeepOwnRooms();
    }

    internal string NextOwnName()
    {
        return ownNames[nameCount++ % ownNames.Length];
    }

    internal int Balance(string uid)
    {
        int balance;
        return uid != null && balances.TryGetValue(uid, out balance) ? balance : StartBalance;
    }

    internal void Pay(string uid, int amount)
    {
        balances[uid] = Math.Max(0, Balance(uid) + amount);
    }

    /// <summary>A message the server sends of itself: an event.</summary>
    internal void Push(Connection connection, string message)
    {
        connection.Peer.Send(new EventData { Code = 200, Parameters = Fields(message) });
    }

    /// <summary>The answer to a message: the response to its operation.</summary>
    internal void Reply(Connection connection, string message)
    {
        connection.Peer.Respond(new OperationResponse { OperationCode = 200, Parameters = Fields(message) });
    }

    static void Respond(Connection connection, byte operationCode, short returnCode)
    {
        connection.Peer.Respond(new OperationResponse { OperationCode = operationCode, ReturnCode = returnCode });
    }

    /// <summary>"code|f1|f2" as the client takes it: the code at key 201, the fields at key 202.</summary>
    static Dictionary<byte, object> Fields(string message)
    {
        string[] fields = message.Split('|');
        return new Dictionary<byte, object> { { 201, short.Parse(fields[0]) }, { 202, fields.Skip(1).ToArray() } };
    }
}

/// <summary>One connection of a client: whom it signed in as and where it sits.</summary>
class Connection
{
    public readonly PhotonPeer Peer;

    public string Uid;

    public GameRoom Room;

    public int Seat;

    public Connection(PhotonPeer peer)
    {
        Peer = peer;
    }
}

/// <summary>A seat of a room: a player (Uid) or, with no Uid, one of the server's own players.</summary>
class Seat
{
    public readonly int Index;

    public readonly string Name;

    public string Uid;

    /// <summary>Null while a player's connection is lost.</summary>
    public Connection Connection;

    public bool Ready;

    public Seat(int index, string name, string uid, Connection connection)
    {
        Index = index;
        Name = name;
        Uid = uid;
        Connection = connection;
    }
}
