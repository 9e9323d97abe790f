// Part of the game server's stand-in (GameServer.cs): a room, its seats, the filling of its free
// seats with the server's own players, the ready countdown (57/60) and the rematch.
using System;
using System.Collections.Generic;
using System.Linq;

class GameRoom
{
    public enum Stage
    {
        Waiting,
        Ready,
        Playing,
        Over
    }

    /// <summary>How long one of the server's own players takes to sit down in a free seat.</summary>
    const float JoinWait = 3;

    public readonly string Id;

    /// <summary>The name that the room list shows: whoever opened the room.</summary>
    public readonly string Host;

    public readonly int Size;

    public readonly int Bet;

    public readonly int Game;

    public readonly int Limit;

    /// <summary>Which of the server's own rooms this is, or -1 for a room that a player opened.</summary>
    public readonly int Slot;

    public readonly Seat[] Seats;

    public bool Listed;

    public bool Removed;

    public Stage Phase;

    public GameMatch Match;

    readonly GameServer server;

    /// <summary>Counts the changes of who is ready, so that a ready of the server's own player that comes late does nothing.</summary>
    int stamp;

    bool filling;

    public GameRoom(GameServer server, string id, string host, int size, int bet, int game, int limit, int slot)
    {
        this.server = server;
        Id = id;
        Host = host;
        Size = size;
        Bet = bet;
        Game = game;
        Limit = limit;
        Slot = slot;
        Seats = new Seat[size];
    }

    /// <summary>The room list's entry: id:name:size:bet:game:limit:filled:host:port:app.</summary>
    public string Entry
    {
        get { return string.Join(":", Id, Host, Size, Bet, Game, Limit, Filled, GameServer.RoomServer, GameServer.RoomApplication); }
    }

    public IEnumerable<Seat> Connected
    {
        get { return Seats.Where(s => s != null && s.Connection != null); }
    }

    public bool HasPlayers
    {
        get { return Seats.Any(s => s != null && s.Uid != null); }
    }

    public int FreeSeat
    {
        get { return Phase == Stage.Waiting && Listed ? Array.IndexOf(Seats, null) : -1; }
    }

    int Filled
    {
        get { return Seats.Count(s => s != null); }
    }

    string Names
    {
        get { return string.Join(",", Seats.Select(s => s == null ? string.Empty : s.Name)); }
    }

    public bool Rejoins(string uid, int seat)
    {
        return Phase == Stage.Playing && seat < Size && Seats[seat].Uid == uid && Seats[seat].Connection == null;
    }

    public void Take(Connection connection, int index, string name)
    {
        connection.Room = this;
        connection.Seat = index;
        Seats[index] = new Seat(index, name, connection.Uid, connection);
        Changed();
    }

    public void Rejoin(Connection connection, int index)
    {
        connection.Room = this;
        connection.Seat = index;
        Seats[index].Connection = connection;
    }

    /// <summary>"9": ready for the game, or for the rematch after one.</summary>
    public bool Ready(int index)
    {
        if (Phase != Stage.Ready && Phase != Stage.Over) return false;
        SetReady(index);
        return true;
    }

    public void Leave(int index, bool lost)
    {
        Seat seat = Seats[index];
        if (Phase == Stage.Playing)
        {
            // A lost connection keeps the seat for the player's return; else the server's own
            // player plays on in it.
            seat.Connection = null;
            if (!lost) seat.Uid = null;
        }
        else
        {
            Seats[index] = null;
        }
        if (!HasPlayers)
        {
            server.Remove(this);
            return;
        }
        if (Phase == Stage.Playing) return;
        Phase = Stage.Waiting;
        ClearReady();
        foreach (Seat other in Connected)
        {
            server.Push(other.Connection, string.Join("|", 53, 1, other.Index, index, Size, Filled));
        }
        Fill();
    }

    /// <summary>The game is over: the rematch waits for everyone's ready again.</summary>
    public void GameOver()
    {
        Phase = Stage.Over;
        OwnReady();
    }

    /// <summary>Someone sat down: everyone gets the room (52); a full room leaves the list and counts down to the game (57).</summary>
    void Changed()
    {
        foreach (Seat seat in Connected)
        {
            server.Push(seat.Connection, string.Join("|", 52, 1, Filled, Size, seat.Index, Names, string.Join(",", Seats.Select(s => string.Empty))));
        }
        if (Filled < Size)
        {
            Fill();
            return;
        }
        Listed = false;
        server.KeepOwnRooms();
        Phase = Stage.Ready;
        foreach (Seat seat in Connected)
        {
            server.Push(seat.Connection, string.Join("|", 57, 1, "-", Names, "-", GameServer.ReadyWait));
        }
        OwnReady();
    }

    /// <summary>While a player waits in the room, the server's own players take the free seats one by one.</summary>
    void Fill()
    {
        if (filling || !HasPlayers) return;
        filling = true;
        server.After(JoinWait, () =>
        {
            filling = false;
            if (Removed || Phase != Stage.Waiting || Filled == Size) return;
            int index = Array.IndexOf(Seats, null);
            Seats[index] = new Seat(index, server.NextOwnName(), null, null);
            Changed();
        });
    }

    void ClearReady()
    {
        stamp++;
        foreach (Seat seat in Seats.Where(s => s != null)) seat.Ready = false;
    }

    void OwnReady()
    {
        ClearReady();
        int now = stamp;
        foreach (Seat seat in Seats.Where(s => s != null && s.Uid == null))
        {
            int index = seat.Index;
            server.After(1 + 0.5f * index, () =>
            {
                if (now == stamp && !Removed) SetReady(index);
            });
        }
    }

    void SetReady(int index)
    {
        Seats[index].Ready = true;
        string flags = string.Concat(Seats.Select(s => s != null && s.Ready ? '1' : '0'));
        foreach (Seat seat in Connected)
        {
            server.Push(seat.Connection, "60|1|-|" + flags);
        }
        if (Seats.All(s => s != null && s.Ready)) Start();
    }

    void Start()
    {
        Phase = Stage.Playing;
        stamp++;
        GameMatch match = Match = new GameMatch(server, this);
        match.Start();
        if (GameServer.DropAfter.HasValue)
        {
            server.After(GameServer.DropAfter.Value, () =>
            {
                if (Match == match && Phase == Stage.Playing && !Removed) server.Drop(this);
            });
        }
    }
}
