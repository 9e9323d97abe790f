using Xunit;

namespace Tests
{
    /// <summary>
    /// The quick top-up (appfastbuy) that a room's bet above the balance (1000 on the game server's
    /// stand-in) opens, and the free coins of the multiplayer lobby.
    /// </summary>
    public class FastBuyTests
    {
        /// <summary>The multiplayer lobby, then a new room with the bet given: the top-up opens.</summary>
        static Driver TopUp(string bet, params string[] options)
        {
            Driver driver = new Driver(options);
            driver.Start();
            driver.EnterLobby();
            driver.Send("tap multi");
            driver.Send("wait 1");
            driver.Send("tap create_room");
            driver.Send("tap " + bet);
            Assert.Contains("state: appfastbuy", driver.Send("tap apply"));
            return driver;
        }

        /// <summary>The pack on offer covers the bet; unpaid, buy returns to the room's settings.</summary>
        [Fact]
        public void UnpaidTopUpReturnsToTheCaller()
        {
            using (Driver driver = TopUp("bet_10000"))
            {
                string screen = driver.Look();
                Assert.Contains("profit (0, 0) \"12000 chips\"", screen);
                Assert.Contains("BuyBtn (0, -100) <button>", screen);

                string bought = driver.Send("tap BuyBtn");
                Assert.Contains("Purchase failed: ru.evrevex.domino.12000coins", bought);
                Assert.Contains("state: mp_lobby_filter", bought);
                Assert.DoesNotContain("TOP UP ACCOUNT", driver.Look());
            }
        }

        /// <summary>
        /// Paid, the pack is credited and the room's settings come back: the bet is now covered, so
        /// apply creates the room. The store credits the account once, though the receipt is sent twice.
        /// </summary>
        [Fact]
        public void PaidTopUpCreditsAndCoversTheBet()
        {
            using (Driver driver = TopUp("bet_2500"))
            {
                driver.CallStatic("Stubs", "Unibiller", "SetPaying", true);
                string bought = driver.Send("tap BuyBtn");
                Assert.Contains("Purchase OK: ru.evrevex.domino.2000coins", bought);
                Assert.Contains("App shop send receipt", bought);
                Assert.Contains("state: mp_lobby_filter", bought);
                Assert.Contains("state: mp_lobby_room", driver.Send("tap apply"));

                driver.Send("tap cancel");
                driver.Send("wait 1");
                driver.Send("tap escape");
                driver.Send("wait 10");
                Assert.Contains("textBalance (0, 0) \"2025\"", driver.Look());
            }
        }

        [Fact]
        public void BackReturnsToTheCaller()
        {
            using (Driver driver = TopUp("bet_2500"))
            {
                Assert.Contains("state: mp_lobby_filter", driver.Send("tap BackBtn"));
                string filter = driver.Look();
                Assert.Contains("apply (250, -260) <button>", filter);
                Assert.DoesNotContain("TOP UP ACCOUNT", filter);
            }
        }

        /// <summary>
        /// The top-up's free coins play the video and return; its button follows AdColony, here
        /// one with no zone and so no video.
        /// </summary>
        [Fact]
        public void FreeCoinsFromTheTopUpFollowAdColony()
        {
            using (Driver driver = TopUp("bet_2500"))
            {
                Assert.Contains("GetFreeCoins (0, -200) <button>", driver.Look());
                string played = driver.Send("tap GetFreeCoins");
                Assert.Contains("AdColony: video played", played);
                Assert.Contains("state: mp_lobby_filter", played);

                driver.CallStatic("Stubs", "AdColony", "Configure", "", "", new string[0]);
                driver.Send("tap apply");
                string screen = driver.Look();
                Assert.Contains("BuyBtn (0, -100) <button>", screen);
                Assert.DoesNotContain("GetFreeCoins (", screen);
            }
        }

        /// <summary>The lobby's free coins credit the account and leave the lobby's own banner alone.</summary>
        [Fact]
        public void FreeCoinsFromTheMultiplayerLobby()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                driver.EnterLobby();
                driver.Send("tap multi");
                driver.Send("wait 1");
                Assert.Contains("AdColony: video played", driver.Send("tap free_coins"));
                string banner = driver.Look();
                Assert.Contains("free_coins (0, -330) <button>", banner);
                Assert.Contains("label (0, -330) \"Get Free Chips\"", banner);

                driver.Send("tap escape");
                driver.Send("wait 3");
                string lobby = driver.Look();
                Assert.DoesNotContain("free_coins", lobby);
                Assert.Contains("textBalance (0, 0) \"50\"", lobby);
            }
        }
    }
}
