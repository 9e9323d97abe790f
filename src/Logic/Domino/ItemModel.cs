/*
 * Describes one shop entry: its per-platform product ids, display name, kind, shop, purchased
 * flag, reward and cost. It can be built from typed values or from the strings GetStringData
 * writes, so a saved item survives ItemCollection's save and load unchanged. Setting Purchased
 * raises OnModelChange with the argument "purchased". Both constructors attach an empty handler so
 * that this call always has a subscriber.
 */
using UnityEngine;

namespace Logic.Domino
{
  public class ItemModel
  {
    /// <summary>
    /// The member names of these enums are also the exact strings the string constructor recognises
    /// and GetStringData writes.
    /// </summary>
    public enum ItemTypes
    {
      consumable, nonconsumable
    }

    public enum ShopTypes
    {
      local, global
    }

    public enum PurchaseTypes
    {
      coins, booster, board, bg, other
    }

    /// <summary>
    /// The Purchased setter invokes this delegate directly, with no null check.
    /// </summary>
    public DominoController.DChanged OnModelChange;

    private string itemId_Android;
    private string itemId_iOS;
    private string itemId_OSX;
    private string itemId_WP8;
    // Name of item
    private string itemName;

    private ItemTypes itemType;

    private ShopTypes shopType;

    private bool purchased;
    // REWARD
    private int reward;

    private int cost;

    private PurchaseTypes purchaseType;

    // Constructor #1 .
    public ItemModel(string id_andr, string id_ios, string id_wp8, string name, ItemTypes item_type,
      ShopTypes shop_type, bool purchased, int reward, int cost,PurchaseTypes purchase_type)
    {
      this.itemId_Android = id_andr;
      this.itemId_iOS = id_ios;
      this.itemId_WP8 = id_wp8;
      this.itemName = name;
      this.itemType = item_type;
      this.shopType = shop_type;
      this.purchased = purchased;
      this.reward = reward;
      this.cost = cost;
      this.purchaseType = purchase_type;  

      // An empty handler keeps OnModelChange non-null before anyone subscribes.
      OnModelChange += (args) => { };
    }

    // Constructor #2 .
    public ItemModel(string id_andr, string id_ios, string id_wp8, string name, string item_type, string shop_type, string purchased, string reward, string cost, string purchase_type)
    {
      this.itemId_Android = id_andr;
      this.itemId_iOS = id_ios;
      this.itemId_WP8 = id_wp8;
      this.itemName = name;

      // Text outside the listed cases leaves the field at its enum default, the first member, and
      // raises no error. The same holds for shop_type and purchase_type below.
      switch (item_type)
      {
        case "consumable":
          this.itemType = ItemTypes.consumable;
          break;

        case "nonconsumable":
          this.itemType = ItemTypes.nonconsumable;
          break;
      }

      switch (shop_type)
      {
        case "local":
          this.shopType = ShopTypes.local;
          break;

        case "global":
          this.shopType = ShopTypes.global;
          break;
      }

      // bool.Parse accepts the "True"/"False" that bool.ToString writes. int.Parse throws
      // FormatException on non-numeric text, which aborts the whole LoadData call.
      this.purchased = bool.Parse(purchased);
      this.reward = int.Parse(reward);
      this.cost = int.Parse(cost);

      switch (purchase_type)
      {
        case "coins":
          this.purchaseType = PurchaseTypes.coins;
          break;

        case "booster":
          this.purchaseType = PurchaseTypes.booster;
          break;

        case "board":
          this.purchaseType = PurchaseTypes.board;
          break;

        case "bg":
          this.purchaseType = PurchaseTypes.bg;
          break;

        case "other":
          this.purchaseType = PurchaseTypes.other;
          break;
      }

      OnModelChange += (args) => { };
    }

    /// <summary>
    /// ItemId is the Android id on every platform. ItemCollection's duplicate check,
    /// SetItemPurchase and GetItemById all compare against it.
    /// </summary>
    public string ItemId { get { return this.ItemId_Android;} }

    public string ItemId_Android { get { return this.itemId_Android; } }

    public string ItemId_iOS { get { return this.itemId_iOS; } }

    public string ItemId_OSX { get { return this.itemId_iOS; } }

    public string ItemId_WP8 { get { return this.itemId_WP8; } }

    public string ItemName { get { return itemName; } set { itemName = value; } }

    public ItemTypes ItemType { 
      get { 
        return itemType; 
      } 
      set { 
        itemType = value; 
      } 
    }

    public ShopTypes ShopType { get { return shopType; } set { shopType = value; } }

    /// <summary>
    /// The setter fires OnModelChange even when the new value equals the old one.
    /// </summary>
    public bool Purchased { get { return purchased; } set { purchased = value; OnModelChange(new object[]{"purchased"});} }

    public int Reward { get { return reward; } set { reward = value; } }

    public int Cost { get { return cost; } set { cost = value; } }

    public PurchaseTypes PurchaseType { get { return purchaseType; } set { purchaseType = value; } }

    /// <summary>
    /// Used for debug logging; the reported ItemID is the Android id.
    /// </summary>
    public override string ToString ()
    {
      return string.Format ("[Item: ItemID ={0}, ItemName ={1}, ItemType ={2}, ShopType ={3}, Purchased ={4}, Reward ={5}, Cost ={6}, PurchaseType ={7}]", 
        ItemId,
        itemName,
        itemType,
        shopType,
        purchased,
        reward,
        cost,
        purchaseType);
    }

    /// <summary>
    /// Serialises the fields in the string constructor's parameter order, with enums by name and
    /// the bool as True/False. For example, the 5500-coin pack gives '[id,id,id,Purse of
    /// chips,consumable,global,False,5500,5,coins]'.
    /// </summary>
    public string GetStringData()
    {
      return "[" + itemId_Android + "," + itemId_iOS + "," + itemId_WP8 + "," + itemName + "," + itemType + "," + shopType + "," + purchased + "," + 
        reward + "," + cost + "," + purchaseType + "]";
    }
  }
}
