/*
 * Carries one player's round result for RoundResultItem: the bone objects with their bone data,
 * the round and game scores, and the player name.
 */
using System.Collections.Generic;

public class RoundResultData {

    /// <summary>
    /// Collection[i] is shown with Bones[i], so Bones needs at least as many entries as Collection.
    /// </summary>
    public List<BoneUnity> Collection
    {
        get;
        set;
    }

    public List<Domino.Bone> Bones
    {
        get;
        set;
    }

    public int Round
    {
        get;
        set;
    }
    
    public int Game
    {
        get;
        set;
    }

    public int Adding
    {
        get;
        set;
    }

    public string PlayerName
    {
        get;
        set;
    }
}
