/*
 * Connects the train field component to the global event stream, but only while its GameObject is
 * active. Named global events become Do, SetNames or SetPlayers calls; "on_reset" becomes
 * Do("reset"). Results are forwarded with zero or one argument; any other count is not sent.
 */
using UnityEngine;

public class FieldTrainAssigner : AssignerBase, IAssigner {
  #region Override AssignerBase
  protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
    if (gameObject.activeSelf) {
      switch(args.EventName) {
        case "on_field": Do("Do", args.Args); break;
        case "on_reset": Do("Do", new object[] { "reset" }); break;
        case "on_player_name": Do("SetNames", args.Args); break;
        case "on_players_show": DoMethod("SetPlayers", args[0]); break;
      }
    }
  }

  protected override void HandleOnResult(object sender, LogicEventArgs args) {
    if (gameObject.activeSelf) {
      if (args.Args.Length == 0) {
        SendActiveLogic(args.EventName);
      } else if (args.Args.Length == 1) {
        SendActiveLogic(args.EventName, args[0]);
      }
    }
  }
  #endregion
}
