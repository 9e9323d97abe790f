/*
 * Prepares the shop on entry: it restores the coin balance, obtains the controller's item catalog,
 * announces it to the UI and then switches to shop_ready. The catalog is loaded from
 * 'save_shop_items' when that key exists. Otherwise, if the controller has no catalog yet, a
 * default one is built and saved immediately, so later entries take the load path.
 */
using UnityEngine;

namespace Logic.Domino
{
  public class ShopInit : DominoUnityLogicAdvanced, ILogic, IUnityLogic
  {
    public ShopInit()
    {
    }

    public override void OnEnter(params object[] args)
    {
      // The balance comes from 'game_balance' and defaults to 0 when the key is absent.
      Controller.Balance = PlayerPrefs.GetInt ("game_balance", 0);

      // This must run before on_shop_filled, because that event passes the collection object
      // itself.
      FillShop ();

      DoGlobalEvent ("on_btn_disable");
      DoGlobalEvent ("on_shop_filled", new object[]{ Controller.ShopItems });

      SetActiveLogic ("shop_ready");
    }

    private void FillShop()
    {
      // '-1' is the missing-key default; a saved non-empty catalog always starts with '['.
      if (PlayerPrefs.GetString ("save_shop_items", "-1") == "-1") 
      {
        Debug.Log(Controller.ShopItems == null);
        // When nothing is saved, an existing in-memory catalog is kept as it is.
        if (Controller.ShopItems == null) 
        {
          FirstFillShop ();
        }
      } 
      else 
      {
        LoadShop ();
      }
    }

    /// <summary>
    /// Fills the shop first time when any saved data not found in PlayerPrefs.
    /// </summary>
    private void FirstFillShop()
    {
      // Order matters here: ShopReady's buy button reaches items by index, and the first four
      // entries are the coin packs.
      Controller.ShopItems = new ItemCollection ();
      
      Controller.ShopItems.Add(new ItemModel("ru.evrevex.domino.2000coins", "ru.evrevex.domino.2000coins", "ru.evrevex.domino.2000coins", "Handfull of chips",
        ItemModel.ItemTypes.consumable, ItemModel.ShopTypes.global, false, 2000, 2, ItemModel.PurchaseTypes.coins));
      Controller.ShopItems.Add(new ItemModel("ru.evrevex.domino.5500coins", "ru.evrevex.domino.5500coins", "ru.evrevex.domino.5500coins", "Purse of chips",
        ItemModel.ItemTypes.consumable, ItemModel.ShopTypes.global, false, 5500, 5, ItemModel.PurchaseTypes.coins));
      Controller.ShopItems.Add(new ItemModel("ru.evrevex.domino.12000coins", "ru.evrevex.domino.12000coins", "ru.evrevex.domino.12000coins", "Stack of chips",
        ItemModel.ItemTypes.consumable, ItemModel.ShopTypes.global, false, 12000, 10, ItemModel.PurchaseTypes.coins));
      Controller.ShopItems.Add(new ItemModel("ru.evrevex.domino.27000coins", "ru.evrevex.domino.27000coins", "ru.evrevex.domino.27000coins", "Briefcase full of chips",
        ItemModel.ItemTypes.consumable, ItemModel.ShopTypes.global, false, 27000, 20, ItemModel.PurchaseTypes.coins));

      // The default tile set starts as purchased with cost 0. The other two tile sets cost 2000
      // and have a reward of 0.
      Controller.ShopItems.Add(new ItemModel("ru.evrevex.domino.defaulttileset", "ru.evrevex.domino.defaulttileset", "ru.evrevex.domino.defaulttileset", "DEFAULT TILE SET",
        ItemModel.ItemTypes.nonconsumable, ItemModel.ShopTypes.local, true, 0,0, ItemModel.PurchaseTypes.board));
      Controller.ShopItems.Add(new ItemModel("ru.evrevex.domino.fireopal", "ru.evrevex.ios.domino.fireopal", "ru.evrevex.wp8.domino.fireopal", "FIRE OPAL TILE SET",
        ItemModel.ItemTypes.nonconsumable, ItemModel.ShopTypes.local, false, 0,2000, ItemModel.PurchaseTypes.board));
      Controller.ShopItems.Add(new ItemModel("ru.evrevex.domino.blackmarble", "ru.evrevex.ios.domino.blackmarble", "ru.evrevex.wp8.domino.blackmarble", "BLACK MARBLE TILE SET",
        ItemModel.ItemTypes.nonconsumable, ItemModel.ShopTypes.local, false, 0,2000, ItemModel.PurchaseTypes.board));

      // Only the Android id serves as ItemId, so Add checks uniqueness on that value alone.
      Controller.ShopItems.Add(new ItemModel("ru.evrevex.domino.disableads", "ru.evrevex.ios.domino.disableads","ru.evrevex.wp8.domino.noads", "ADS OFF",
        ItemModel.ItemTypes.nonconsumable, ItemModel.ShopTypes.global, false, 0,0, ItemModel.PurchaseTypes.other));

      // Saving right away means the next OnEnter finds the key and loads the catalog instead of
      // rebuilding it.
      SaveShop ();
    }

    /// <summary>
    /// Loads the shop collection from PlayerPrefs.
    /// </summary>
    private void LoadShop()
    {
      // A fresh collection is required because LoadData appends to whatever list it already has.
      Controller.ShopItems = new ItemCollection ();
      Controller.ShopItems.LoadData ();
    }

    private void SaveShop()
    {
      Controller.ShopItems.SaveData ();
    }
  }
}
