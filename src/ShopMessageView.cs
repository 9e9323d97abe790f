/*
 * Message panel that starts hidden and is shown or hidden on global events, taking its text from
 * the first event argument. An OK click is reported as end_click_ok.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopMessageView : AssignerBase, IAssigner
{
    public Text messageText;
    public GameObject go;

    public override void Start()
    {
        HideMessage();
        base.Start();
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_shop_message_show":
                this.ShowMessage((string) args.Args[0]);
                break;

            case "on_shop_message_hide":
                this.HideMessage();
                break;
        }
    }

    /// <summary>
    /// Does not hide the panel itself; that waits for on_shop_message_hide.
    /// </summary>
    public void ClickOkBtn()
    {
        base.SendActiveLogic(new object[] { "end_click_ok" });
    }

    private void HideMessage()
    {
        this.go.SetActive(false);
    }

    private void ShowMessage(string message)
    {
        this.go.SetActive(true);
        this.messageText.text = message;
    }
}
