using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The lobby's jobs through the start, against the stand-ins of the web server and sign-in.</summary>
    public class LobbyTests
    {
        /// <summary>
        /// The startup's init reply offers the day's bonus: collect credits it on the server, the
        /// message tells the reward, and the next init of the day sets the balance that the profile
        /// shows and offers no bonus.
        /// </summary>
        [Fact]
        public void DailyBonusFromInitIsCollectedOnceAndShowsInTheProfile()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                Assert.Contains("state: daily", driver.Send("tap guest"));
                Assert.Contains("\"Day 7\"", driver.Look());

                driver.Send("tap collect");
                string message = driver.Look();
                Assert.Contains("\"Daily bonus\"", message);
                Assert.Contains("\"+ 25 chips!\"", message);
                Assert.Contains("state: lobby", driver.Send("tap message_ok"));
                Assert.Contains("textBalance (0, 0) \"0\"", driver.Look());

                driver.Send("wait 10");
                Assert.DoesNotContain("state: daily", driver.Send("tap main") + driver.Send("wait 3"));
                Assert.Contains("textBalance (0, 0) \"25\"", driver.Look());
            }
        }

        /// <summary>
        /// A sign-in with VK at the first start sends the new account to the server before the lobby;
        /// quotes in the name reach it as they are.
        /// </summary>
        [Fact]
        public void FirstStartSignInWithVkReachesTheServer()
        {
            using (Driver driver = new Driver("--lang", "ru", "--vk", "42:Ivan \"Vanya\" Petrov"))
            {
                driver.Start();
                Assert.Contains("vkontakte", driver.Look());
                Assert.Contains("state: daily", driver.Send("tap vkontakte"));
                Assert.Contains("textName (0, 0) \"Ivan \"Vanya\" Petrov\"", driver.Look());

                driver.EnterLobby();
                Assert.Contains("label (0, 0) \"Главная\"", driver.Look());
                driver.Send("tap score");
                Assert.Contains("leaderName (320, 0) \"1. Ivan \"Vanya\" Petrov\"", driver.Look());
            }
        }

        /// <summary>The score tab: the local wins and losses of each game and the server's leaderboard.</summary>
        [Fact]
        public void ScoreTabShowsLocalTableAndLeaderboard()
        {
            using (Driver driver = new Driver())
            {
                Directory.CreateDirectory(driver.DataPath);
                File.WriteAllText(Path.Combine(driver.DataPath, "PlayerPrefs.txt"),
                    "i\tselect_enter_in_game\t0\ns\tmy_name\tBob\ni\tscoreboard_muggins_win\t3\ni\tscoreboard_muggins_lose\t1\n");
                driver.Start();
                driver.EnterLobby();

                Assert.Contains("state: score", driver.Send("tap score"));
                string score = driver.Look();
                Assert.Contains("textName (0, -80) \"3. Muggins\"", score);
                Assert.Contains("textWin (0, -80) \"3\"", score);
                Assert.Contains("textLose (0, -80) \"1\"", score);
                Assert.Contains("textTotal (0, -80) \"4\"", score);
                Assert.DoesNotContain("textWin (0, 0)", score);
                Assert.Contains("leaderName (320, 0) \"1. Bob\"", score);
            }
        }

        /// <summary>
        /// The account tab signs in with Facebook and Google and signs out through the server's
        /// unbind; the profile follows the name.
        /// </summary>
        [Fact]
        public void AccountTabSignsInAndOut()
        {
            using (Driver driver = new Driver("--fb", "1001:Ann Lee", "--google", "g7:Gina"))
            {
                driver.Start();
                driver.EnterLobby();
                driver.Send("tap account");
                driver.Send("tap facebook");
                string signedIn = driver.Look();
                Assert.Contains("\"You have signed in successfully.\"", signedIn);
                Assert.Contains("\"Sign out of Facebook\"", signedIn);
                Assert.Contains("textName (0, 0) \"Ann Lee\"", signedIn);

                driver.Send("tap message_ok");
                driver.Send("tap facebook");
                string signedOut = driver.Look();
                Assert.Contains("\"You have signed out.\"", signedOut);
                Assert.Contains("\"Sign in with Play Games\"", signedOut);
                Assert.DoesNotContain("Ann Lee", signedOut);

                driver.Send("tap message_ok");
                driver.Send("tap google");
                Assert.Contains("textName (0, 0) \"Gina\"", driver.Look());
            }
        }

        /// <summary>Sound, backlight, move type and bone style change MainSettings and last across a restart.</summary>
        [Fact]
        public void SettingsLastAcrossRestart()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                driver.EnterLobby();
                driver.Send("tap settings");
                Assert.Contains("textStateSound (0, 0) \"On\"", driver.Look());
                driver.Send("tap sound");
                driver.Send("tap backlight");
                driver.Send("tap move_type");
                driver.Send("tap bone_red");

                driver.Restart();
                driver.EnterLobby();
                driver.Send("tap settings");
                string settings = driver.Look();
                Assert.Contains("textStateSound (0, 0) \"Off\"", settings);
                Assert.Contains("textStateBacklight (0, 0) \"Off\"", settings);
                driver.End();
                string prefs = File.ReadAllText(Path.Combine(driver.DataPath, "PlayerPrefs.txt"));
                Assert.Contains("i\tfinger_move_type\t1", prefs);
                Assert.Contains("s\tbone_type_theme\tred", prefs);
            }
        }

        [Fact]
        public void FriendsTabOpens()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                driver.EnterLobby();
                Assert.Contains("state: friends", driver.Send("tap friends"));
                Assert.Contains("state: lobby", driver.Send("key escape"));
            }
        }

        /// <summary>The quit tab and the back key in the lobby end the program.</summary>
        [Fact]
        public void QuitTabAndEscapeEndTheProgram()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                driver.EnterLobby();
                driver.Send("tap quit");
                Assert.True(driver.Quit);

                driver.Restart();
                driver.EnterLobby();
                driver.Send("key escape");
                Assert.True(driver.Quit);
            }
        }
    }
}
