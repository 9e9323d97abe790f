/*
 * Shows a shop message box and returns to a caller-chosen screen when it is dismissed. OnEnter
 * takes the return screen from args[0] and the text from args[1]. Only a "message_ok" button hides
 * the box and switches back.
 */
using UnityEngine;

namespace Logic.Domino
{
  public class ShopMessage : DominoUnityLogicAdvanced, ILogic, IUnityLogic
  {
    private string nameBlock = string.Empty;
    
    public ShopMessage()
    {

    }
    
    public override void OnEnter(params object[] args)
    {
      this.nameBlock = args[0] as string;
      DoGlobalEvent("on_lobby_message_show", new object[]{string.Empty, args[1] as string});
      DoGlobalEvent("on_btn_disable");
    }

    public override void Button(params object[] args)
    {
      if(args[1] as string == "message_ok")
      {
        DoGlobalEvent("on_lobby_message_hide");
        SetActiveLogic(this.nameBlock);
      }
    }
  }
}
