/*
 * Forwards logic events to its own Do while its game object is active, turning global events into
 * commands.
 */
using UnityEngine;

public class FieldAssigner : AssignerBase, IAssigner {
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
        if (this.gameObject.activeSelf) {
            if (args.EventName == "on_field") {
                this.Do("Do", args.Args);
            } else if (args.EventName == "on_reset") {
                this.Do("Do", "reset");
            } else if (args.EventName == "on_player_name") {
                this.Do("Do", "set_name", args.Args);
            }
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args) {
        if (this.gameObject.activeSelf) {
            // Results are passed on only when they carry no argument or one; results with more
            // arguments are dropped.
            if (args.Args.Length == 0) {
                this.SendActiveLogic(args.EventName);
            } else if (args.Args.Length == 1) {
                this.SendActiveLogic(args.EventName, args[0]);
            }
        }
    }
}
