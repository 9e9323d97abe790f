using System.Linq;
using System.Text.RegularExpressions;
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
                Assert.Equal(new[] { "init", "login_game" }, States(driver.Start()));
                Assert.Contains("guest", driver.Look());

                // The lobby hands over at once to the daily bonus that the web server's first init of
                // the day offers.
                Assert.Equal(new[] { "lobby", "daily" }, States(driver.Send("tap guest")));
                driver.Send("tap collect");
                Assert.Contains("state: lobby", driver.Send("tap message_ok"));
                string lobby = driver.Look();
                Assert.Contains("single", lobby);
                Assert.Contains("multi", lobby);
                Assert.DoesNotContain("guest", lobby);

                Assert.Equal(new[] { "init", "lobby", "daily" }, States(driver.Restart()));

                driver.Send("quit");
                Assert.True(driver.Quit);
            }
        }

        static string[] States(string output)
        {
            return Regex.Matches(output, "state: (\\w+)").Select(m => m.Groups[1].Value).ToArray();
        }
    }
}
