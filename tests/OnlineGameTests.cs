using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.SinglePlayerTests;

namespace Tests
{
    /// <summary>
    /// Online games through the start against the game server's stand-in: Anna's room (draw for 2,
    /// to 100 points) played to its game-over table, a rematch, the exit to the multiplayer lobby,
    /// the chat of the in-game menu and a connection that the server drops.
    /// </summary>
    public class OnlineGameTests
    {
        /// <summary>Into Anna's room, ready, up to the first turn of the game.</summary>
        static Table Join(Driver driver)
        {
            driver.Start();
            driver.EnterLobby();
            driver.Send("tap multi");
            driver.Send("wait 1");
            driver.Send("tap room_join");
            Assert.Contains("state: mp_initializer", driver.Send("tap ok"));
            Table table = new Table(driver) { Online = true };
            table.WaitFor("mp_player_run", "mp_r");
            return table;
        }

        static void PlayTo(Table table, string state)
        {
            while (table.State != state)
            {
                Assert.True(table.Commands < 6000, "the game reaches " + state);
                table.Step();
            }
        }

        [Fact]
        public void GamePlaysToItsTableThenARematchAndBackToTheLobby()
        {
            using (Driver driver = new Driver())
            {
                Table table = Join(driver);
                Assert.Matches("time[01] \\(7.4, [\\d.]+\\) \"\\d+\"", driver.Look());
                PlayTo(table, "mp_game_over");
                // A round's result, the ready (continue) and the next round's deal.
                Assert.Contains("state: mp_tournament_over", driver.Output);
                Assert.Contains("> tap continue", table.Sent);
                Assert.True(Regex.Matches(driver.Output, "state: mp_start_tournament").Count > 1, "a next round");
                Assert.True(table.Moves > 0 && table.Draws > 0, "the player moved and drew");

                driver.Send("wait 1");
                List<Shown> shown = table.Look();
                Assert.Contains(shown, o => o.Name == "name" && o.Text == "Guest");
                Assert.Contains(shown, o => o.Name == "name" && o.Text == "Anna");
                // The winner takes the other's bet of 25.
                Assert.Equal(new[] { "-25", "25" }, shown.Where(o => o.Name == "score").Select(o => o.Text).OrderBy(t => t));
                Assert.Contains("state: mp_initializer", driver.Send("tap GameOver/other") + driver.Send("wait 3"));

                table.WaitFor("mp_player_run", "mp_r");
                driver.Send("tap menu");
                string exit = driver.Send("tap Exit") + driver.Send("wait 2");
                Assert.Contains("AdMediator: interstitial shown", exit);
                Assert.Contains("state: exit_game", exit);
                Assert.Contains("state: mp_lobby", exit);
                Assert.Contains("room_join", driver.Look());
            }
        }

        [Fact]
        public void ChatOfTheMenuSendsAndShowsTheMessage()
        {
            using (Driver driver = new Driver())
            {
                Join(driver);
                driver.Send("tap chat");
                driver.Send("type input Hello | all");
                Assert.Contains("input (-1, -2.5) \"Hello | all\" <input>", driver.Look());
                driver.Send("tap send");
                // The server sends the room's chat (121) to everyone in it, the sender too.
                string chat = driver.Look();
                Assert.Contains("input (-1, -2.5) \"\" <input>", chat);
                Assert.Contains("text (0, 0.6) \"Hello   all\"", chat);
                Assert.Matches("sender \\(0, 1\\) \"Send in .* Guest\"", chat);

                driver.Send("tap close");
                Assert.DoesNotContain("Hello", driver.Look());
                driver.Send("tap chat");
                Assert.Contains("Hello", driver.Look());
            }
        }

        [Fact]
        public void DroppedConnectionShowsTheMessageAndGoesBackToTheLobby()
        {
            using (Driver driver = new Driver("--drop", "10"))
            {
                Table table = Join(driver);
                // The client reconnects and asks for its seat, which the server has given away.
                PlayTo(table, "mp_disconnect");
                Assert.Contains("AdMediator: interstitial shown", driver.Output);
                driver.Send("wait 1");
                Assert.Contains("text (0, 40) \"This room no longer exists.\"", driver.Look());
                string back = driver.Send("tap message") + driver.Send("wait 2");
                Assert.Contains("state: exit_game", back);
                Assert.Contains("state: mp_lobby", back);
                Assert.DoesNotContain("This room", driver.Look());
            }
        }
    }
}
