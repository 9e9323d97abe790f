/*
 * Lobby description of one room: its id, name, size, bet, game code, limit, occupancy, server
 * address and server name, plus per-seat names, avatars and ready flags. It is filled either by
 * parsing a colon-separated listing, or by Created and SetCreateInfo for a room the user creates.
 */
using System;

public class RoomData
{
    public string[] UserNames;
    public string[] UserAvatars;
    public bool[] Ready;

    private string id;
    private string name;
    private int roomSize;
    private int bet;
    private int limit;
    private int game;
    private int roomFilled;
    private string address;
    private string nameServer;

    public RoomData()
    {
    }

    public RoomData(string data)
        : this()
    {
        var args = data.Split(':');

        id = args[0];
        name = args[1];
        roomSize = int.Parse(args[2]);
        bet = int.Parse(args[3]);
        // The listing gives the game code before the limit.
        game = int.Parse(args[4]);
        limit = int.Parse(args[5]);
        roomFilled = int.Parse(args[6]);
        // Fields 7 and 8 are rejoined with the ':' that the split removed.
        address = args[7] + ':' + args[8];
        nameServer = args[9];
    }

    public string Id { get { return id; } }

    public string Name { get { return name; } set { name = value; } }

    public int RoomSize { get { return roomSize; } set { roomSize = value; } }

    public int Bet { get { return bet; } set { bet = value; } }

    public int Limit { get { return limit; } set { limit = value; } }

    public int MyIndex { get; set; }

    public int ReadyWait { get; set; }

    public int Game { get { return game; } set { game = value; } }

    public int RoomFilled { get { return roomFilled; } set { roomFilled = value; } }

    public string Address { get { return address; } }

    public string NameServer { get { return nameServer; } }

    internal void Created(string[] args)
    {
        id = args[2];
        address = args[3];
        nameServer = args[4];
        // Filled from a creation reply; the creator counts as the first occupant.
        roomFilled = 1;
    }

    public static string GetGameTitle(int codeGame)
    {
        return TextManager.GetString(GetGameName(codeGame));
    }

    public static string GetGameName(int codeGame)
    {
        switch (codeGame)
        {
            case 6:
                return "mexican";
            case 9:
                return "draw";
            case 10:
                return "block";
            case 11:
                return "muggins";
            default:
                // Unknown codes yield a descriptive name, which GetGameTitle still passes to
                // TextManager.
                return "Unknown (" + codeGame + ')';
        }
    }

    public void SetCreateInfo(string avatar, string name)
    {
        // Seat 0 belongs to the creator, so roomSize must be at least 1.
        UserAvatars = Utils.CreateArray(roomSize, string.Empty);
        UserAvatars[0] = avatar;
        UserNames = Utils.CreateArray(roomSize, string.Empty);
        UserNames[0] = name;
    }
}
