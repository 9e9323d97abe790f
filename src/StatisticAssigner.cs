/*
 * Routes global events by method name: statistics events go through "Do" with their whole argument
 * list, player names go to InitPlayer and player counts go to SetCountPlayers.
 */
using UnityEngine;

public class StatisticAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_statistics":
                Do("Do", args.Args);
                break;
            case "on_player_name":
                DoMethod("InitPlayer", args[0], args[1]);
                break;
            case "on_players_show":
                DoMethod("SetCountPlayers", args[0]);
                break;
        }
    }
}
