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
                Assert.Contains("state: init\nstate: login_game", start.Replace("\r", ""));
                Assert.Contains("guest", driver.Look());

                Assert.Contains("state: lobby", driver.Send("tap guest"));
                string lobby = driver.Look();
                Assert.Contains("single", lobby);
                Assert.Contains("multi", lobby);
                Assert.DoesNotContain("guest", lobby);

                string again = driver.Restart();
                Assert.Contains("state: lobby", again);
                Assert.DoesNotContain("login_game", again);

                driver.Send("quit");
                Assert.True(driver.Quit);
            }
        }
    }
}
