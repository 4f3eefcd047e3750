using Game.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Transport")]
    public class BootTests
    {
        [Fact]
        public void GameMainBootsToTheLoginScreenAndRunsItsFrameLoop()
        {
            using (ClientRun client = new ClientRun())
            {
                // The login tables and config are read in Awake; InitEnd opens the first screen through UIMgr.
                Assert.NotNull(GameMain.singleton);
                Assert.NotNull(TableMgr.singleton.platform.GetItemByID(0));
                Assert.True(client.RunUntil(() => UIMgr.singleton.Find("LoginUI") != null));
                Assert.NotNull(TableMgr.singleton.ui["MainUI"]);

                bool fired = false;
                TimeMgr.singleton.AddOnceEvent(1, delegate { fired = true; });
                Assert.True(client.RunUntil(() => fired, 5));
            }
        }
    }
}
