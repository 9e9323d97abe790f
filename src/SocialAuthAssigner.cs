/*
 * Connects logic events to the social auth methods: auth requests become calls through Do by
 * method name, and auth results are passed on to the active logic.
 */
using UnityEngine;

public class SocialAuthAssigner : AssignerBase
{

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_auth_vk":
                // The names passed to Do match the public methods of SocialAuthController, and any
                // other event name is ignored.
                Do("AuthenticateVK");
                break;
            case "on_auth_fb":
                Do("AuthenticateFB");
                break;
            case "on_auth_g+":
                Do("AuthenticateGPlus");
                break;
            case "on_auth_logout":
                Do("Logout");
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "end_auth_ok":
                // Each result is forwarded as a two-element array of the event name and its
                // original arguments.
                SendActiveLogic(new object[] { "end_auth_ok", args.Args });
                break;
            case "end_auth_fail":
                SendActiveLogic(new object[] { "end_auth_fail", args.Args });
                break;
            case "end_data_fail":
                SendActiveLogic(new object[] { "end_data_fail", args.Args });
                break;
        }
    }

}
