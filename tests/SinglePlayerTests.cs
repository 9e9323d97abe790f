/*
 * Single-player games are driven through the Driver's text commands ("tap", "drag", "wait",
 * "look"), and the tests check the replies, the driver's state and the saved PlayerPrefs file.
 * Table turns each "look" reply into Shown records and picks one action per Step from the state
 * and what is on screen. Most tests loop Step under a cap on Table.Commands until a state or
 * counter is reached. Positions split the screen into bands: the hand lies below y -2.7, the field
 * from -2.7 up to 3.4, and face-down bones carry A = -1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Single-player games through the start: the picker, moves read off the screen (a bone dragged
    /// from the hand onto the field, or tapped in the double-tap move type), the market, the rounds,
    /// the game-over table, the in-game menu, closing a double and resuming an unfinished game.
    /// </summary>
    public class SinglePlayerTests
    {
        [Fact]
        public void DrawGamePlaysToTheGameOverTableAndBackToTheLobby()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                // With 2 players Pick taps no increment, since the picker starts at two.
                Pick(driver, "draw", 2);
                Table table = new Table(driver);
                // Step presses continue after each round and ok on the game-over table, so the
                // loop ends back in the lobby.
                while (table.State != "lobby")
                {
                    // Every command counts here, looks and waits included, so a stuck game fails
                    // instead of hanging.
                    Assert.True(table.Commands < 5000, "the game ends");
                    table.Step();
                }

                string output = driver.Output;
                Assert.Contains("state: show_result", output);
                Assert.Contains("state: game_over", output);
                Assert.Contains("state: exit_game", output);
                Assert.True(table.Draws > 0, "the market was used");
                // A game starts counted as lost; GameOver turns it into a win when the player won.
                driver.End();
                // The prefs file is read only after End, as the shop tests' helper also does.
                string prefs = File.ReadAllText(Path.Combine(driver.DataPath, "PlayerPrefs.txt"));
                int win = Pref(prefs, "scoreboard_draw_win"), lose = Pref(prefs, "scoreboard_draw_lose");
                // Pref gives 0 for an absent key, so exactly one of the two counters must hold the
                // single finished game.
                Assert.Equal(1, win + lose);
                // A finished game leaves no saved snapshot to resume.
                Assert.DoesNotContain("single_snapshoot_draw", prefs);
            }
        }

        [Fact]
        public void DoubleTapChosenInTheMenuPlaysBonesByTaps()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                Pick(driver, "block", 3);
                // DoubleTap makes Turn tap the bone and then the target instead of dragging,
                // matching the move type chosen next in the menu.
                Table table = new Table(driver) { DoubleTap = true };
                // The menu is opened during the player's turn.
                table.WaitFor("player_run");
                driver.Send("tap menu");
                driver.Send("tap double_tap");
                driver.Send("tap Escape");
                // Stops after three moves, or earlier if the round ends first.
                while (table.Moves < 3 && table.State != "show_result")
                {
                    Assert.True(table.Commands < 500, "the player moves");
                    table.Step();
                }

                // Sent logs every command with a "> " prefix, so no drag there proves all moves
                // were taps.
                Assert.DoesNotContain("> drag", string.Join("\n", table.Sent));
                Assert.True(table.Moves >= 1);
                driver.End();
                // The menu choice is stored as finger_move_type 1.
                Assert.Equal(1, Pref(File.ReadAllText(Path.Combine(driver.DataPath, "PlayerPrefs.txt")), "finger_move_type"));
            }
        }

        [Fact]
        public void MenuShowsTheRulesStartsAnewAndLeavesTheGame()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                Pick(driver, "goat", 2);
                // The game has started once either side has the turn.
                new Table(driver).WaitFor("player_run", "rival_run");

                driver.Send("tap help");
                Assert.Contains("the 1-1 starts", driver.Look());
                driver.Send("tap close");
                Assert.DoesNotContain("the 1-1 starts", driver.Look());

                driver.Send("tap menu");
                Assert.Contains("state: game_start", driver.Send("tap Anew"));

                driver.Send("tap menu");
                // The reply to Exit is joined with the wait after it so the later move to the
                // lobby is caught too.
                string exit = driver.Send("tap Exit") + driver.Send("wait 2");
                Assert.Contains("state: exit_game", exit);
                Assert.Contains("state: lobby", exit);
                // The lobby's single button is back on screen.
                Assert.Contains("single", driver.Look());
            }
        }

        [Fact]
        public void UnfinishedGameResumesAfterARestart()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                Pick(driver, "draw", 2);
                Table table = new Table(driver);
                while (table.Moves < 1)
                {
                    Assert.True(table.Commands < 300, "the player moves");
                    table.Step();
                }
                // Waiting for the next player turn lets the rival finish, so the hand and field
                // compared below are settled.
                table.WaitFor("player_run");
                // Bones gives the sorted values of the hand, then of the field, so the order on
                // screen does not matter.
                string before = Bones(table.Look());

                // After the restart the same draw game is picked again; the saved round brings up
                // the "unfinished game" prompt.
                driver.Restart();
                driver.EnterLobby();
                driver.Send("tap single");
                driver.Send("tap draw/play");
                Assert.Contains("unfinished game", driver.Look());
                Assert.Contains("state: single_sync", driver.Send("tap yes"));
                table.WaitFor("player_run");
                // The resumed table shows the same hand and field as before the restart.
                Assert.Equal(before, Bones(table.Look()));
            }
        }

        [Fact]
        public void DonkeyClosesADoubleAndPassesTheMoveThatADoubleAllows()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                Pick(driver, "donkey", 2);
                Table table = new Table(driver);
                // Closed grows each time Turn accepts an offer to close a double.
                while (table.Closed == 0)
                {
                    Assert.True(table.Commands < 1000, "a double can be closed");
                    table.Step();
                    // Each step also checks that the cross's upward column turns only near the top
                    // edge.
                    ColumnTurnsAtTheEdge(table);
                }

                // The closed double lies face down on the field, and the turn goes on.
                Assert.Contains(table.Look(), o => o.Name.StartsWith("Bone ") && o.A < 0 && Math.Abs(o.Y) < 3);
                // The cancel button is gone, so the offer to close is over.
                Assert.DoesNotContain(table.Look(), o => o.Name == "cancel" && o.Button);

                // After a double another double may follow; pass declines it and ends the turn.
                while (!table.Look().Any(o => o.Name == "pass" && o.Button))
                {
                    Assert.True(table.Commands < 1000, "a pass is offered");
                    table.Step();
                    ColumnTurnsAtTheEdge(table);
                }
                // Tapping pass ends the turn and returns to main_block.
                Assert.Contains("state: main_block", driver.Send("tap pass"));
                Assert.DoesNotContain(table.Look(), o => o.Name == "pass" && o.Button);
            }
        }

        /// <summary>
        /// Four tails cross at the double: a column (up and down) through a row. The column goes on up
        /// while the board has room, and turns only within a tile's length of the board's top edge (2.9).
        /// </summary>
        static void ColumnTurnsAtTheEdge(Table table)
        {
            // Face-up bones in the field band only; the hand and the market band are left out.
            List<Shown> field = table.Look().Where(o => o.A >= 0 && o.Y >= -2.7 && o.Y < 3.4).ToList();
            // Only checked on the player's turn, and only once the field has bones.
            if (table.State != "player_run" || field.Count == 0) return;
            // The x shared by most field bones is the column's and the y shared by most is the
            // row's.
            float x = field.GroupBy(o => o.X).OrderByDescending(g => g.Count()).First().Key;
            float y = field.GroupBy(o => o.Y).OrderByDescending(g => g.Count()).First().Key;
            // A bone above the row and off the column means the column has turned; its top bone
            // must then be above 1.9, the edge at 2.9 less a tile's length.
            if (field.Any(o => o.Y > y && o.X != x)) Assert.True(field.Where(o => o.X == x).Max(o => o.Y) > 1.9f, "the column reaches within a tile of the top edge before it turns");
        }

        /// <summary>
        /// Pick sets the player count in the game's picker cell and presses play.
        /// </summary>
        internal static void Pick(Driver driver, string game, int players)
        {
            driver.EnterLobby();
            driver.Send("tap single");
            // The picker lays games out five to a row, 250 apart from -500: "goat" at index 3
            // gives -500 + 750 = 250, "mexican" at index 9 gives 9 % 5 = 4, so 500.
            int x = -500 + 250 * (Array.IndexOf(Keys, game) % 5);
            // The count starts at 2 and each inc adds one, so 4 players takes two taps.
            for (int i = 2; i < players; i++) driver.Send("tap " + game + "/inc");
            // The players counter in this game's column must show the count before play.
            Assert.Contains(new Table(driver).Look(), o => o.Name == "players" && o.X == x && o.Text == players.ToString());
            driver.Send("tap " + game + "/play");
        }

        /// <summary>
        /// The order fixes each game's column in Pick.
        /// </summary>
        static readonly string[] Keys = { "draw", "block", "muggins", "goat", "sea_goat", "donkey", "bergen", "cross", "chchv", "mexican" };

        static int Pref(string prefs, string key)
        {
            // Prefs lines hold a type, key and value separated by tabs, as "i\tgame_balance\t0";
            // this takes the integer after the key.
            Match m = Regex.Match(prefs, "\\t" + key + "\\t(-?\\d+)");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }

        /// <summary>The values of the player's hand, then of the field.</summary>
        static string Bones(List<Shown> shown)
        {
            // Each bone becomes "A|B" and the list is sorted.
            Func<IEnumerable<Shown>, string> values = bones => string.Join(" ", bones.Select(o => o.A + "|" + o.B).OrderBy(v => v));
            // Hand values, then " / ", then field values.
            return values(shown.Where(o => o.A >= 0 && o.Y < -2.7)) + " / " + values(shown.Where(o => o.A >= 0 && o.Y >= -2.7 && o.Y < 3.4));
        }

        /// <summary>
        /// One line of a "look" reply: name, position, optional text, bone values and whether it is
        /// a button.
        /// </summary>
        internal sealed class Shown
        {
            public string Name, Text;
            public float X, Y;
            /// <summary>
            /// -1 when the line shows no values, as for face-down bones or anything other than a
            /// bone.
            /// </summary>
            public int A = -1, B = -1;
            public bool Button;
        }

        /// <summary>
        /// The player at the table: reads the screen, and on the player's turn closes the offered double,
        /// passes, draws from the market or moves a bone of the hand (y -4) that shares a value with a
        /// bone of the field, onto it; else waits. Round results are continued and the game-over table
        /// left with ok. Online, the turn is mp_player_run and the round result mp_tournament_over; the
        /// game-over table (mp_game_over) is left to the test.
        /// </summary>
        internal sealed class Table
        {
            /// <summary>
            /// Matches name, "(x, y)", an optional quoted text, optional "[a|b]" values and an
            /// optional " &lt;button&gt;"; "textBalance (0, 0) \"2025\"" gives name textBalance, x
            /// 0, y 0, text 2025.
            /// </summary>
            static readonly Regex Line = new Regex("^(.*) \\((-?[\\d.]+), (-?[\\d.]+)\\)(?: \"(.*)\")?(?: \\[(\\d+)\\|(\\d+)\\])?( <button>)?$");

            readonly Driver driver;

            public Table(Driver driver)
            {
                this.driver = driver;
            }

            /// <summary>
            /// Online swaps the turn and round-result state names used by Step.
            /// </summary>
            public bool DoubleTap, Online;
            /// <summary>
            /// Commands counts every command sent; Moves, Draws and Closed count moves, market
            /// draws and closed doubles.
            /// </summary>
            public int Commands, Moves, Draws, Closed;
            public readonly List<string> Sent = new List<string>();

            public string State
            {
                get { return driver.State; }
            }

            public List<Shown> Look()
            {
                List<Shown> shown = new List<Shown>();
                foreach (string line in Send("look").Split('\n'))
                {
                    // Trailing carriage returns are cut; lines that do not match are skipped.
                    Match m = Line.Match(line.TrimEnd('\r'));
                    if (!m.Success) continue;
                    shown.Add(new Shown
                    {
                        Name = m.Groups[1].Value,
                        X = float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
                        Y = float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture),
                        Text = m.Groups[4].Value,
                        A = m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : -1,
                        B = m.Groups[6].Success ? int.Parse(m.Groups[6].Value) : -1,
                        Button = m.Groups[7].Success,
                    });
                }
                return shown;
            }

            string Send(string command)
            {
                Commands++;
                Sent.Add("> " + command);
                return driver.Send(command);
            }

            public void WaitFor(params string[] states)
            {
                // Up to 40 waits of 0.5, then the state must be one of those given.
                for (int i = 0; i < 40 && !states.Contains(State); i++) Send("wait 0.5");
                Assert.Contains(State, states);
            }

            public void Step()
            {
                // One look per step; the checks below go in order and only one action is sent.
                List<Shown> shown = Look();
                // ok counts only on the game-over table; continue counts in any state.
                Shown button = shown.FirstOrDefault(o => o.Button && (o.Name == "continue" || o.Name == "ok" && State == "game_over"));
                if (State == "game_over" && button != null)
                {
                    Send("tap GameOver/ok");
                }
                else if (State == (Online ? "mp_tournament_over" : "show_result") && button != null)
                {
                    Send("tap continue");
                }
                else if (State != (Online ? "mp_player_run" : "player_run") || !Turn(shown))
                {
                    // Not the player's turn, or Turn found nothing to do.
                    Send("wait 0.5");
                }
            }

            bool Turn(List<Shown> shown)
            {
                // A cancel button means a double may be closed; the offer is accepted.
                if (shown.Any(o => o.Name == "cancel" && o.Button))
                {
                    Closed++;
                    Send("tap CloseMessage/ok");
                    return true;
                }
                if (shown.Any(o => o.Name == "pass" && o.Button))
                {
                    Send("tap pass");
                    return true;
                }
                // The market's bones lie face down under its counter; the path tells them from closed doubles.
                foreach (Shown market in shown.Where(o => o.Name.StartsWith("Bone ") && o.A < 0 && o.Y > 0.5 && o.Y < 2.5 && shown.Any(m => m.Name == "market")))
                {
                    // A "no object" reply means that tap hit nothing, so the next face-down bone
                    // is tried.
                    if (Send("tap Generator/" + market.Name).Contains("no object")) continue;
                    Draws++;
                    return true;
                }
                // Doubles first, then higher pip sums: [3|3], [6|5], [2|4].
                List<Shown> hand = shown.Where(o => o.A >= 0 && o.Y < -2.7).OrderByDescending(o => o.A == o.B).ThenByDescending(o => o.A + o.B).ToList();
                List<Shown> field = shown.Where(o => o.A >= 0 && o.Y >= -2.7 && o.Y < 3.4).ToList();
                foreach (Shown bone in hand)
                {
                    // An empty field takes the bone on "Field"; otherwise every field bone sharing
                    // a value is tried, inner ones too, and Moved tells whether the game took it.
                    IEnumerable<string> targets = field.Count == 0 ? new[] { "Field" } : field.Where(f => f.A == bone.A || f.A == bone.B || f.B == bone.A || f.B == bone.B).Select(f => f.Name);
                    foreach (string target in targets)
                    {
                        if (DoubleTap)
                        {
                            Send("tap " + bone.Name);
                            // The first tap may already play the bone, so the target is tapped
                            // only if it is still in the hand.
                            if (!Moved(bone)) Send("tap " + target);
                        }
                        else
                        {
                            Send("drag " + bone.Name + " " + target);
                        }
                        if (Moved(bone))
                        {
                            Moves++;
                            return true;
                        }
                        // With taps only the first target is tried for each bone.
                        if (DoubleTap) break;
                    }
                }
                // Nothing could be played, so Step waits.
                return false;
            }

            bool Moved(Shown bone)
            {
                // Moved once no face-up bone of that name is left in the hand band.
                return !Look().Any(o => o.Name == bone.Name && o.A >= 0 && o.Y < -2.7);
            }
        }
    }
}
