/*
 * Starts the app's first logic: reads whether ads are disabled, starts billing and the first
 * server init with its timestamp, then after one frame opens the login screen or the lobby
 * depending on EnvironmentDomino.SelectEnterInGame.
 */
using UnityEngine;

using Logic.Domino;

namespace Logic.Domino
{
    public class Init : DominoUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
			MainSettings.AdvertisingEnabled = SaveData.Get("ads_disable", 0) == 0;
			
			DoGlobalEvent("on_init_unibill", Controller);
            
			Controller.InitResponseTime = Time.time;
			DoGlobalEvent("on_rpc_init");
			DoGlobalEvent("on_unibill_init");
            DoGlobalEvent("on_wait_frame", 1, "end_wait_load");
        }

        public override void End(params object[] args)
        {
			if((args[0] as string) == "end_wait_load")
			{
				if(EnvironmentDomino.SelectEnterInGame)
				{
					SetActiveLogic("login_game");
				}
				else
				{
					SetActiveLogic("lobby");
				}
			}
        }
    }
}
