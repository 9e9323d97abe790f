using Xunit;
using static Tests.SinglePlayerTests;

namespace Tests
{
    /// <summary>The interstitial (ads_show through AdMediator's stand-in) after a game, and none once ads are bought off.</summary>
    public class AdsTests
    {
        [Fact]
        public void GameExitShowsAnInterstitialUntilAdsAreBoughtOff()
        {
            using (Driver driver = new Driver())
            {
                driver.Start();
                Pick(driver, "draw", 2);
                new Table(driver).WaitFor("player_run", "rival_run");
                driver.Send("tap menu");
                // The two-second wait's output is joined to Exit's, so the ad line and the lobby
                // state are caught even if they print after the tap.
                string exit = driver.Send("tap Exit") + driver.Send("wait 2");
                Assert.Contains("AdMediator: interstitial shown", exit);
                Assert.Contains("state: lobby", exit);

                // CallStatic reaches only this session's own loaded copy of Stubs, so the call has
                // to come after Start and would be lost on a restart.
                driver.CallStatic("Stubs", "Unibiller", "SetPaying", true);
                driver.Send("tap shop");
                Assert.Contains("Purchase OK: ru.evrevex.domino.disableads", driver.Send("tap disableads"));
                driver.Send("tap main");
                Pick(driver, "block", 2);
                new Table(driver).WaitFor("player_run", "rival_run");
                driver.Send("tap menu");
                exit = driver.Send("tap Exit") + driver.Send("wait 2");
                Assert.DoesNotContain("interstitial", exit);
                Assert.Contains("state: lobby", exit);
            }
        }
    }
}
