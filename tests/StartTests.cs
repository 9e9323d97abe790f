using Xunit;

namespace Tests
{
    public class StartTests
    {
        /// <summary>
        /// The loading scene hands over to the Domino scene; the first start asks for a sign-in, the
        /// guest reaches the lobby, and a second start goes straight there.
        /// </summary>
        [Fact]
        public void FirstStartLogsInAsGuestAndSecondStartOpensTheLobby()
        {
            using (Driver driver = new Driver())
            {
                string start = driver.Start();
                Assert.Contains("state: init\n", start.Replace("\r", ""));
                Assert.Contains("state: login_game", start);
                Assert.Contains("guest", driver.Look());

                // The web server's first init of the day offers the daily bonus before the lobby.
                Assert.Contains("state: daily", driver.Send("tap guest"));
                driver.Send("tap collect");
                Assert.Contains("state: lobby", driver.Send("tap message_ok"));
                string lobby = driver.Look();
                Assert.Contains("single", lobby);
                Assert.Contains("multi", lobby);
                Assert.DoesNotContain("guest", lobby);

                string again = driver.Restart();
                Assert.Contains("state: daily", again);
                Assert.DoesNotContain("login_game", again);

                driver.Send("quit");
                Assert.True(driver.Quit);
            }
        }
    }
}
