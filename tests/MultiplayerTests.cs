using System.Collections.Generic;
using Logic.Domino;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The multiplayer lobby against the game server's stand-in, which keeps three rooms of its own
    /// players waiting (Anna: draw for 2 with bet 25, Boris: block for 3, Clara: muggins for 4) and
    /// seats its own players in a room's free seats every 3 seconds.
    /// </summary>
    public class MultiplayerTests
    {
        /// <summary>
        /// Callers own the returned driver and must dispose it, which ends the session and deletes
        /// its data folder.
        /// </summary>
        static Driver Lobby()
        {
            Driver driver = new Driver();
            driver.Start();
            driver.EnterLobby();
            // Contains also matches longer states such as mp_lobby_room, which is why the
            // not-ready case below checks for a newline after the state.
            Assert.Contains("state: mp_lobby", driver.Send("tap multi"));
            driver.Send("wait 1");
            return driver;
        }

        [Fact]
        public void LobbyConnectsAndKeepsTheRoomListUpToDate()
        {
            using (Driver driver = Lobby())
            {
                string lobby = driver.Look();
                Assert.Contains("\"Anna\"", lobby);
                Assert.Contains("\"Boris\"", lobby);
                Assert.Contains("\"Clara\"", lobby);
                Assert.DoesNotContain("Connecting", lobby);

                // Anna's players start without a player after a minute; another room takes its place.
                driver.Send("wait 60");
                lobby = driver.Look();
                Assert.DoesNotContain("\"Anna\"", lobby);
                Assert.Contains("\"Dmitry\"", lobby);
                Assert.Contains("\"Boris\"", lobby);

                Assert.Contains("state: lobby", driver.Send("tap escape"));
            }
        }

        [Fact]
        public void BalanceFromTheServerIsShownAndGuardsTheBet()
        {
            using (Driver driver = Lobby())
            {
                Assert.Contains("textBalance (540, 320) \"1000\"", driver.Look());

                // The balance shown is 1000, so a bet of 2500 is not covered: apply opens
                // appfastbuy instead of creating the room, and escape goes back to the filter
                // panel.
                driver.Send("tap create_room");
                driver.Send("tap bet_2500");
                Assert.Contains("state: appfastbuy", driver.Send("tap apply"));
                Assert.Contains("state: mp_lobby_filter", driver.Send("key escape"));
            }
        }

        [Fact]
        public void FilterIsAppliedAndKeptAcrossARestart()
        {
            using (Driver driver = Lobby())
            {
                // As the assertions show, these taps leave only two players and draw selected, so
                // Anna's room (draw for 2) is the only one of the three waiting rooms that passes.
                driver.Send("tap select");
                driver.Send("tap players_3");
                driver.Send("tap players_4");
                driver.Send("tap block");
                driver.Send("tap muggins");
                driver.Send("tap apply");
                string lobby = driver.Look();
                Assert.Contains("textPlayers (-450, 220) \"2\"", lobby);
                Assert.Contains("\"Anna\"", lobby);
                Assert.DoesNotContain("\"Boris\"", lobby);
                Assert.DoesNotContain("\"Clara\"", lobby);

                // The bet range's lower end dragged up: it stops one below the upper end.
                driver.Send("tap select");
                driver.Send("drag bet_min bet_500");
                driver.Send("tap apply");
                Assert.Contains("textBet (-50, 220) \"5 k - 10 k\"", driver.Look());

                // The filter is read back from the same data folder after the restart. With the
                // kept bet range, no room is listed, Anna's included with her bet of 25.
                driver.Restart();
                // Restart returns only what Start printed, so the lobby has to be entered again.
                driver.EnterLobby();
                driver.Send("tap multi");
                driver.Send("wait 1");
                lobby = driver.Look();
                Assert.Contains("textPlayers (-450, 220) \"2\"", lobby);
                Assert.Contains("textBet (-50, 220) \"5 k - 10 k\"", lobby);
                Assert.Contains("There are no rooms yet", lobby);
                Assert.DoesNotContain("\"Anna\"", lobby);
            }
        }

        [Fact]
        public void CancelledFilterLeavesTheListAsItWas()
        {
            using (Driver driver = Lobby())
            {
                driver.Send("tap select");
                driver.Send("tap players_3");
                // The players_3 choice is dropped with the cancel: the header still reads All and
                // Boris's 3-player room stays in the list.
                driver.Send("tap filter_cancel");
                driver.Send("wait 1");
                string lobby = driver.Look();
                Assert.Contains("textPlayers (-450, 220) \"All\"", lobby);
                Assert.Contains("\"Boris\"", lobby);

                // The create panel's single choices are no filter either.
                driver.Send("tap create_room");
                driver.Send("tap filter_cancel");
                driver.Send("wait 1");
                lobby = driver.Look();
                Assert.Contains("\"Boris\"", lobby);
                Assert.Contains("\"Clara\"", lobby);
            }
        }

        [Fact]
        public void CreatedRoomHasItsSettingsAndFillsUp()
        {
            using (Driver driver = Lobby())
            {
                driver.Send("tap create_room");
                driver.Send("tap block");
                driver.Send("tap players_3");
                driver.Send("tap limit_50");
                driver.Send("tap bet_250");
                Assert.Contains("state: mp_lobby_room", driver.Send("tap apply"));
                string room = driver.Look();
                Assert.Contains("textNameGame (0, 200) \"Block\"", room);
                Assert.Contains("textLimit (-100, 150) \"50\"", room);
                Assert.Contains("textBet (100, 150) \"250\"", room);
                Assert.Contains("playerName (-300, 50) \"Guest\"", room);
                Assert.Contains("\"Waiting for a player...\"", room);
                // The ok button is not shown while seats are still empty.
                Assert.DoesNotContain("ok (", room);

                driver.Send("wait 6");
                room = driver.Look();
                Assert.DoesNotContain("Waiting for a player", room);
                Assert.Contains("label (-150, -200) \"Ready\"", room);
            }
        }

        [Fact]
        public void JoinedRoomCountsDownAndTheGameStartsOnReady()
        {
            using (Driver driver = Lobby())
            {
                // Anna's room is the first in the list.
                Assert.Contains("state: mp_lobby_room", driver.Send("tap room_join"));
                string room = driver.Look();
                Assert.Contains("playerName (-300, 50) \"Anna\"", room);
                Assert.Contains("playerName (-100, 50) \"Guest\"", room);
                Assert.Contains("label (150, -200) \"Exit (29)\"", room);

                // The Exit label counts down once a second: 29 on joining, then 24 after five
                // seconds.
                driver.Send("wait 5");
                Assert.Contains("label (150, -200) \"Exit (24)\"", driver.Look());
                string start = driver.Send("tap ok");
                Assert.Contains("state: mp_initializer", start);
                Assert.Contains("Multiplayer. draw for 2 players", start);
            }
        }

        [Fact]
        public void LeftRoomAndRoomNotReadyInTimeGoBackToTheList()
        {
            using (Driver driver = Lobby())
            {
                driver.Send("tap room_join");
                // Cancel leaves the room at once; the two-second wait lets the list refresh before
                // Look.
                Assert.Contains("state: mp_lobby", driver.Send("tap cancel"));
                driver.Send("wait 2");
                string lobby = driver.Look();
                Assert.DoesNotContain("playerName", lobby);
                // The room that was left is gone with its players; another one took its place.
                Assert.DoesNotContain("\"Anna\"", lobby);
                Assert.Contains("\"Boris\"", lobby);

                driver.Send("tap room_join");
                driver.Send("wait 6");
                Assert.Contains("\"Exit (", driver.Look());
                // The join's six seconds plus these thirty make 36, past the 29-second countdown
                // with ok never tapped. Carriage returns are removed and a newline is required
                // after mp_lobby, so mp_lobby_room or mp_lobby_filter cannot pass this check.
                Assert.Contains("state: mp_lobby\n", driver.Send("wait 30").Replace("\r", ""));
                Assert.DoesNotContain("playerName", driver.Look());
            }
        }

        [Fact]
        public void CancelledRoomIgnoresLateRepliesAndASecondCancelOnlyLeaves()
        {
            // The stand-in reconnects at once, so the wait after a cancel is driven directly: the
            // room's replies still on the way, then the cancel pressed again. The room is entered
            // before anything listens to the controller's events.
            if (!TextManager.IsLoaded)
            {
                // The controller is built outside any Driver session, so the English texts are
                // loaded here unless an earlier test in this process already loaded them.
                TextManager.LoadLanguage("Domino_English");
            }
            DominoController controller = new DominoController(null, "draw");
            controller.Room = new RoomData("1:Anna:2:25:9:100:1:host:5055:master");
            controller.SetActiveLogic("mp_lobby_room", "join");
            List<string> sent = new List<string>();
            // Only on_socket events are kept, by their first argument, so the list shows each
            // command the client sends.
            controller.OnGlobalEvent += (sender, e) => { if (e.EventName == "on_socket") sent.Add(e[0] as string); };
            controller.Do("button", "cancel");
            // The first cancel sends exactly one logout.
            Assert.Equal(new[] { "logout" }, sent);

            // These replies arrive after the cancel, as late answers from the room would.
            controller.Do("socket", "response", "57|1|0|Anna,Guest|0|30|1");
            controller.Do("socket", "response", "60|1|0|11|2");
            // The second cancel must move to Lobby without sending anything, so the list still
            // holds the single logout.
            controller.Do("button", "cancel");

            Assert.IsType<Lobby>(controller.Active);
            Assert.Equal(new[] { "logout" }, sent);
        }
    }
}
