/*
 * Fills one chat bubble with a header holding the local time it is displayed and the sender, plus
 * the message body.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChatUIItem : MonoBehaviour
{
    public Text textSender;
    public Text textMessage;

    public void Show(string sender, string message)
    {
        textSender.text = String.Format("Send in {0} {1}", DateTime.Now.ToLongTimeString(), sender);
        textMessage.text = message;
    }
}
