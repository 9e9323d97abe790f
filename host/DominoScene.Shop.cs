using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The shop, the quick top-up screen and the ads.
    /// </summary>
    public static partial class DominoScene
    {
        /// <summary>
        /// The shop tab's buttons: the index of the item in the shop's list (ShopInit) that each
        /// one buys, its name and its words. These are the items sold through the store (global).
        /// </summary>
        static readonly (int index, string name, string text)[] shopItems =
        {
            (0, "2000coins", "2000 coins"),
            (1, "5500coins", "5500 coins"),
            (2, "12000coins", "12000 coins"),
            (3, "27000coins", "27000 coins"),
            (7, "disableads", "ADS OFF")
        };

        /// <summary>
        /// The store API client (AfApi) that the shop's states send receipts and restores through,
        /// and the quick top-up.
        /// </summary>
        static void BuildShop()
        {
            GameObject store = Node("AfApi", null);
            store.Add<AfApi>();
            store.Add<AfApiRoulette>();
            store.Add<AfApiAssigner>();

            FastBuy();
        }

        /// <summary>
        /// The quick top-up (appfastbuy) on a canvas of its own over the multiplayer lobby: the pack
        /// on offer, BuyBtn, GetFreeCoins and BackBtn, each wired as the inspector wires its button.
        /// </summary>
        static void FastBuy()
        {
            GameObject fastBuy = UiNode("FastBuy", null);
            fastBuy.Add<FastBuyAssigner>();
            FastBuyView view = fastBuy.Add<FastBuyView>();
            view.canvas = fastBuy.Add<Canvas>();
            Fill(view, "headerText", "coinsImage", "coinPackText", "profit");
            view.headerText.transform.localPosition = new Vector3(0, 200, 0);
            view.coinsImage.transform.localPosition = new Vector3(0, 100, 0);
            view.coinPackText.transform.localPosition = new Vector3(0, 50, 0);
            view.buyBtn = Button(view.transform, "BuyBtn", () => view.OnClickBtn("BUY"));
            view.buyBtn.transform.localPosition = new Vector3(0, -100, 0);
            view.paid = Label(view.buyBtn.transform, "paid");
            view.getFreeCoinsBtn = Button(view.transform, "GetFreeCoins", () => view.OnClickBtn("FREE"));
            view.getFreeCoinsBtn.transform.localPosition = new Vector3(0, -200, 0);
            view.getFreeCoinsText = Label(view.getFreeCoinsBtn.transform, "getFreeCoinsText");
            view.backBtn = Button(view.transform, "BackBtn", () => view.OnClickBtn("BACK"));
            view.backBtn.transform.localPosition = new Vector3(-560, 320, 0);
        }

        /// <summary>The lobby's shop tab: a buy button for each item, restore, and the note on ads.</summary>
        static ShopLobbyComponent ShopPage(Transform parent)
        {
            ShopLobbyComponent shop = Page<ShopLobbyComponent>(parent, "Shop", "shop");
            for (int i = 0; i < shopItems.Length; i++)
            {
                int index = shopItems[i].index;
                Button buy = Button(shop.transform, shopItems[i].name, () => shop.OnClickItem(index));
                buy.transform.localPosition = new Vector3(-400 + 200 * i, 100, 0);
                Label(buy.transform, "label", TextManager.GetString(shopItems[i].text));
            }
            Button restore = Button(shop.transform, "restore", shop.OnClickRestore);
            restore.transform.localPosition = new Vector3(0, -100, 0);
            Label(restore.transform, "label", TextManager.GetString("Restore##Purchases"));
            Label(shop.transform, "note", TextManager.GetString("*after any purchase, ads will be removed")).transform.localPosition = new Vector3(0, -200, 0);
            return shop;
        }
    }
}
