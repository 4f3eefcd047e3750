using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    // The client as the host starts it: the boot scene with GameMain, run frame by frame.
    public sealed class ClientRun : IDisposable
    {
        public ClientRun()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "client-" + Guid.NewGuid().ToString("N"));
            UnityPlayer.Player.Boot();
        }

        // Runs frames until the condition holds or the seconds are up; returns the condition.
        public bool RunUntil(Func<bool> done, double seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                EngineHost.Tick(UnityPlayer.Player.FrameSeconds);
                System.Threading.Thread.Sleep(5);
            }
            return done();
        }

        public void Dispose()
        {
            EngineHost.Quit();
            EngineHost.Tick(UnityPlayer.Player.FrameSeconds);
        }
    }
}
