// Part of the game server's stand-in (GameServer.cs): one online game of a room, played on the
// project's own rules (Domino.ManagerDraw, ManagerBlocking, ManagerMuggins). It deals the rounds,
// takes the players' moves (11 place, 12 draw, 13 skip, with their acks), moves for the server's own
// players and for a player whose time is up, and sends the numbered state messages 30-34, the
// round over (54, then 18/48 for the next round) and, after the ready of the last round, the game
// over (50).
using System;
using System.Collections.Generic;
using System.Linq;
using Domino;

class GameMatch
{
    /// <summary>How long a player has for a move before the server plays it: the client shows 30 s, after its animations.</summary>
    const float TurnWait = 32;

    /// <summary>How long the server's own players take for a move.</summary>
    const float MoveWait = 1.5f;

    /// <summary>How long a round's result waits for everyone's ready before the next round starts.</summary>
    const float RoundWait = 30;

    readonly GameServer server;

    readonly GameRoom room;

    readonly Manager manager;

    /// <summary>The request number that each seat is to send next.</summary>
    readonly int[] requests;

    /// <summary>The numbered messages that each seat was sent, for a resync (4).</summary>
    readonly List<string>[] sent;

    readonly bool[] ready;

    /// <summary>The bones that the round may open with.</summary>
    List<Bone> openings;

    /// <summary>The last field of the numbered messages.</summary>
    int index = -1;

    /// <summary>Counts the turns, so that a wait for an earlier turn does nothing.</summary>
    int turn;

    /// <summary>The seat whose turn the server plays because its time was up.</summary>
    int autoSeat = -1;

    bool roundOver;

    /// <summary>The round that is over ended the game: its ready leads to the game over, not to another round.</summary>
    bool gameOver;

    public GameMatch(GameServer server, GameRoom room)
    {
        this.server = server;
        this.room = room;
        requests = new int[room.Size];
        sent = room.Seats.Select(s => new List<string>()).ToArray();
        ready = new bool[room.Size];
        // The names are the room's.
        string[] names = Enumerable.Repeat(string.Empty, room.Size).ToArray();
        switch (room.Game)
        {
            case 10:
                manager = new ManagerBlocking(room.Size, names);
                break;
            case 11:
                manager = new ManagerMuggins(room.Size, names);
                break;
            default:
                manager = new ManagerDraw(room.Size, names);
                break;
        }
        manager.ScoreLimit = room.Limit;
    }

    bool Alive
    {
        get { return room.Match == this && !room.Removed; }
    }

    public void Start()
    {
        StartRound();
    }

    /// <summary>A player's request: "11|IIS|n", "12|n", "13|n", "18|1|n" (ready for the next round), "10|1|n".</summary>
    public void Request(Connection connection, short code, string[] fields)
    {
        int seat = connection.Seat;
        int request = int.Parse(fields[fields.Length - 1]);
        if (code == 10 || code == 18)
        {
            requests[seat] = request + 1;
            server.Reply(connection, code + "|1|" + request);
            if (code == 18 && roundOver) SetReady(seat);
            return;
        }
        Action move = request == requests[seat] && !roundOver && manager.Players.Index == seat ? Move(seat, code, fields) : null;
        if (move == null)
        {
            // Status 0 gives the client the request number that the server waits for.
            server.Reply(connection, code + "|0|" + requests[seat]);
            return;
        }
        requests[seat]++;
        server.Reply(connection, code + "|1|" + request);
        move();
    }

    /// <summary>"4|n": the numbered messages after n again, for a player who is back.</summary>
    public void Resend(Connection connection, int last)
    {
        foreach (string message in sent[connection.Seat].Where(m => Number(m) > last))
        {
            server.Push(connection, message);
        }
    }

    void StartRound()
    {
        roundOver = false;
        manager.RoundInit();
        openings = manager.GetFirstPlayer();
        Send(30, string.Empty, manager.Players.Index, false);
        NextTurn();
    }

    void NextTurn()
    {
        int seat = manager.Players.Index;
        if (seat != autoSeat) autoSeat = -1;
        int now = ++turn;
        bool own = room.Seats[seat].Uid == null;
        server.After(own || seat == autoSeat ? MoveWait : TurnWait, () =>
        {
            if (now != turn || !Alive) return;
            bool auto = room.Seats[seat].Uid != null;
            if (auto) autoSeat = seat;
            Play(seat, auto);
        });
    }

    /// <summary>The move is chosen as the single player game chooses its rivals' (MainBlock).</summary>
    void Play(int seat, bool auto)
    {
        if (!manager.Field.IsInit)
        {
            Place(seat, manager.Algorithm.SelectAction(openings), auto);
            return;
        }
        List<Bone> available = manager.Players.Current.GetAvailable(manager.Field.GetAvailable());
        if (available.Count == 0)
        {
            if (manager.Heap.IsEmpty) Skip(seat, auto);
            else Draw(seat, auto);
            return;
        }
        PlayerAction action = manager.Algorithm.SelectAction();
        // With one bone on the field both its ends are open; the shared value picks the side.
        if (manager.Field.Collection.Count == 1) action.PutAside = action.GetCommonValue() > action.BoneField.SideA ? 1 : 0;
        Place(seat, action, auto);
    }

    /// <summary>The player's own move, if it is one that the rules allow now.</summary>
    Action Move(int seat, short code, string[] fields)
    {
        Player player = manager.Players.Current;
        bool stuck = manager.Field.IsInit && player.GetAvailable(manager.Field.GetAvailable()).Count == 0;
        switch (code)
        {
            case 11:
                PlayerAction action = Action(player, fields[0]);
                if (action == null) return null;
                return () => Place(seat, action, false);
            case 12:
                if (!stuck || manager.Heap.IsEmpty) return null;
                return () => Draw(seat, false);
            case 13:
                if (!stuck || !manager.Heap.IsEmpty) return null;
                return () => Skip(seat, false);
        }
        return null;
    }

    /// <summary>IIS: the bone's two-digit id and the tail (side) it goes on.</summary>
    PlayerAction Action(Player player, string move)
    {
        Bone bone = player.GetBone(int.Parse(move.Substring(0, 2)));
        int side = move[2] - '0';
        if (bone == null) return null;
        if (!manager.Field.IsInit) return openings.Any(b => b.Id == bone.Id) ? new PlayerAction(side, bone, bone) : null;
        PlayerAction action = manager.Field.GetAvailablePlayerAction().FirstOrDefault(a => a.PutAside == side && a.BoneField.Pairing(bone));
        if (action != null) action.BoneMove = bone;
        return action;
    }

    void Place(int seat, PlayerAction action, bool auto)
    {
        manager.SetAction(action);
        bool over = manager.Result != PlayResult.None;
        if (!over && manager.CheckNextPlayer()) manager.NextPlayer();
        // 34 is the move that ends the round; the client takes it as 31.
        Send(over ? 34 : 31, action.BoneMove.Id.ToString("00") + action.PutAside, seat, auto);
        if (over) RoundOver();
        else NextTurn();
    }

    /// <summary>Draws until a bone fits or the stock is down to its limit; the turn stays with the seat.</summary>
    void Draw(int seat, bool auto)
    {
        Player player = manager.Players.Current;
        do
        {
            manager.AddingBone();
        }
        while (manager.Result == PlayResult.None && player.GetAvailable(manager.Field.GetAvailable()).Count == 0 && !manager.Heap.IsEmpty);
        Send(32, string.Empty, seat, auto);
        if (manager.Result != PlayResult.None) RoundOver();
        else NextTurn();
    }

    void Skip(int seat, bool auto)
    {
        manager.SkipAction();
        manager.NextPlayer();
        Send(33, string.Empty, seat, auto);
        NextTurn();
    }

    /// <summary>
    /// A state message to each seat: code|1|move|hand|counts|stock|seat|active|actor|a or m|round
    /// scores|-|number. The client counts a request of its own for each move played for it ("a").
    /// </summary>
    void Send(int code, string move, int actor, bool auto)
    {
        index++;
        if (auto) requests[actor]++;
        IEnumerable<Player> players = manager.Players.GetEnumerable();
        string counts = string.Concat(players.Select(p => p.Collection.Count.ToString("00")));
        string scores = string.Join(",", players.Select(p => p.ScoreRound));
        for (int seat = 0; seat < room.Size; seat++)
        {
            Post(seat, string.Join("|", code, 1, move, Hand(manager.Players[seat]), counts, manager.Heap.Collection.Count, seat,
                manager.Players.Index, actor, auto ? "a" : "m", scores, "-", index));
        }
    }

    /// <summary>54: game scores (3 digits a seat), 1, the hands, their pips, the game-over flag, number.</summary>
    void RoundOver()
    {
        roundOver = true;
        int round = ++turn;
        gameOver = (manager.Result & PlayResult.GameOver) == PlayResult.GameOver;
        IEnumerable<Player> players = manager.Players.GetEnumerable();
        index++;
        PostAll(string.Join("|", 54, 1, "-", string.Concat(players.Select(p => p.ScoreGame.ToString("000"))), 1,
            string.Join(",", players.Select(Hand)), string.Join(",", players.Select(p => p.Collection.Sum(b => b.GetValue()))), gameOver ? 1 : 0, index));
        for (int seat = 0; seat < ready.Length; seat++)
        {
            ready[seat] = false;
            int own = seat;
            if (room.Seats[seat].Uid == null) server.After(1 + 0.5f * seat, () =>
            {
                if (round == turn && Alive) SetReady(own);
            });
        }
        server.After(RoundWait, () =>
        {
            if (round == turn && Alive) NextRound();
        });
    }

    /// <summary>48: who is ready for the next round (or the game over), which comes once everyone is.</summary>
    void SetReady(int seat)
    {
        ready[seat] = true;
        string flags = string.Concat(ready.Select(r => r ? '1' : '0'));
        foreach (Seat other in room.Connected)
        {
            server.Push(other.Connection, "48|-|-|" + flags);
        }
        if (ready.All(r => r)) NextRound();
    }

    void NextRound()
    {
        turn++;
        roundOver = false;
        if (gameOver) GameOver();
        else StartRound();
    }

    /// <summary>
    /// 50: winner, cause 0 (a rematch may follow), game scores, the coins each seat won or lost
    /// (the winner takes the others' bets), no leaderboard places, number.
    /// </summary>
    void GameOver()
    {
        int winner = manager.PlayerWin.Count > 0 ? manager.PlayerWin[0] : manager.Players.GetScoreGameMax();
        int[] coins = room.Seats.Select(s => s.Index == winner ? room.Bet * (room.Size - 1) : -room.Bet).ToArray();
        foreach (Seat seat in room.Seats.Where(s => s.Uid != null))
        {
            server.Pay(seat.Uid, coins[seat.Index]);
        }
        string none = string.Join(",", room.Seats.Select(s => 0));
        index++;
        PostAll(string.Join("|", 50, 1, "-", winner, "-", 0, string.Concat(manager.Players.GetEnumerable().Select(p => p.ScoreGame.ToString("000"))),
            string.Join(",", coins), none, none, index));
        room.GameOver();
    }

    void PostAll(string message)
    {
        for (int seat = 0; seat < room.Size; seat++) Post(seat, message);
    }

    void Post(int seat, string message)
    {
        sent[seat].Add(message);
        Connection connection = room.Seats[seat].Connection;
        if (connection != null) server.Push(connection, message);
    }

    static string Hand(Player player)
    {
        return string.Concat(player.Collection.Select(b => b.Id.ToString("00")));
    }

    static int Number(string message)
    {
        return int.Parse(message.Substring(message.LastIndexOf('|') + 1));
    }
}
