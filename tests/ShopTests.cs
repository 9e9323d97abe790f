using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Xunit;

namespace Tests
{
    /// <summary>The lobby's shop tab through the start, against the billing, store and AdColony stand-ins.</summary>
    public class ShopTests
    {
        static string Prefs(Driver driver)
        {
            driver.End();
            return File.ReadAllText(Path.Combine(driver.DataPath, "PlayerPrefs.txt"));
        }

        /// <summary>The shop lists its items; an unpaid purchase returns to the shop and credits nothing; escape takes the free-coins banner along.</summary>
        [Fact]
        public void UnpaidPurchaseReturnsToTheShop()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                driver.EnterLobby();
                Assert.Contains("state: shop_ready", driver.Send("tap shop"));
                string shop = driver.Look();
                Assert.Contains("\"2000 chips\"", shop);
                Assert.Contains("\"27000 chips\"", shop);
                Assert.Contains("\"ADS OFF\"", shop);

                Assert.Contains("Purchase failed: ru.evrevex.domino.2000coins", driver.Send("tap 2000coins"));
                Assert.Contains("restore", driver.Look());
                driver.Send("key escape");
                Assert.DoesNotContain("free_coins", driver.Look());
                Assert.Contains("i\tgame_balance\t0", Prefs(driver));
            }
        }

        /// <summary>
        /// With the billing stand-in set to pay, a purchase credits the balance, its receipt reaches
        /// the store (which credits the account) and the shop comes back.
        /// </summary>
        [Fact]
        public void PaidPurchaseCreditsAndSendsItsReceipt()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                driver.EnterLobby();
                driver.CallStatic("Stubs", "Unibiller", "SetPaying", true);
                driver.Send("tap shop");
                string bought = driver.Send("tap 2000coins");
                Assert.Contains("Purchase OK: ru.evrevex.domino.2000coins", bought);
                Assert.Contains("App shop send receipt", bought);
                Assert.Contains("state: shop_ready", bought);

                driver.Send("wait 10");
                driver.Send("tap main");
                driver.Send("wait 3");
                Assert.Contains("textBalance (0, 0) \"2025\"", driver.Look());
                string prefs = Prefs(driver);
                Assert.Contains("i\tgame_balance\t2000", prefs);
                Assert.Contains("i\tads_disable\t1", prefs);
            }
        }

        /// <summary>
        /// The store's request body is JSON also with no arguments and with a quote or backslash in a
        /// string value, which no request of the start carries.
        /// </summary>
        [Fact]
        public void StoreRequestBodyIsJson()
        {
            AfApi.AfApiRequest bare = new AfApi.AfApiRequest("send_restore_local_buy");
            Assert.Equal(bare.Id, JsonDocument.Parse(bare.ToPOST()).RootElement.GetProperty("id").GetInt32());

            AfApi.AfApiRequest quoted = new AfApi.AfApiRequest("buy_local_item", new Dictionary<string, object> { { "productId", "a \"b\" \\c" } });
            Assert.Equal("a \"b\" \\c", JsonDocument.Parse(quoted.ToPOST()).RootElement.GetProperty("productId").GetString());
        }

        /// <summary>
        /// Restore waits for the billing library's restore before it asks the store, whose balance
        /// then becomes the game's balance.
        /// </summary>
        [Fact]
        public void RestoreAppliesBillingThenStore()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                driver.EnterLobby();
                driver.Send("tap shop");
                string restore = driver.Send("tap restore");
                int billing = restore.IndexOf("Transactions restored.");
                Assert.True(billing >= 0);
                Assert.True(billing < restore.IndexOf("Logic.Domino.ShopRestoreLocalBuy"));
                Assert.Contains("{\"status\":\"OK\",\"balance\":25,\"items\":[],\"ad\":true}", restore);
                Assert.Contains("state: shop_ready", restore);
                Assert.Contains("i\tgame_balance\t25", Prefs(driver));
            }
        }

        /// <summary>
        /// Free coins: the banner shows in the shop while AdColony has a video, the video plays and
        /// its reward reaches the account; the banner goes with the tab.
        /// </summary>
        [Fact]
        public void FreeCoinsFromTheShopCreditTheAccount()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                driver.EnterLobby();
                driver.Send("tap shop");
                Assert.Contains("free_coins (0, 0) <button>", driver.Look());
                Assert.Contains("AdColony: video played", driver.Send("tap free_coins"));
                Assert.Contains("free_coins (0, 0) <button>", driver.Look());

                driver.Send("wait 10");
                driver.Send("tap main");
                driver.Send("wait 3");
                string lobby = driver.Look();
                Assert.DoesNotContain("free_coins", lobby);
                Assert.Contains("textBalance (0, 0) \"50\"", lobby);
            }
        }
    }
}
