/*
 * Pairs a product id with a transaction description and stores them as '[id+++desc]' for
 * ReceiptCollection. Neither part can contain '+++' or '<-->' and still load back intact.
 */
using UnityEngine;

namespace Logic.Domino
{
  public class Receipt
  {
    private string itemId;

    private string desc;

    public Receipt(string id, string desc)
    {
      this.itemId = id;
      this.desc = desc;
    }

    public string ItemId { get { return itemId; } set { this.itemId = value; } }

    // Description of transaction
    public string Desc { get {return desc;} set { desc = value; } }

    public string GetStringData()
    {
      return "[" + itemId + "+++"+ desc + "]";
    }
  }
}
