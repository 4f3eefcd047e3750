using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    // The client as the host starts it: the boot scene with GameMain, run frame by frame.
    public sealed class ClientRun : IDisposable
    {
        public ClientRun(string loginUrl = null, string dataPath = null, bool android = false)
        {
            Application.persistentDataPath = dataPath ?? NewDataPath();
            UnityPlayer.Player.Boot(android);
            if (loginUrl != null)
                GameConfig.singleton.config.LoginUrl = loginUrl;
        }

        // A client's own folder, as a new install has (a new account on the desktop login).
        public static string NewDataPath()
        {
            return Path.Combine(Path.GetTempPath(), "client-" + Guid.NewGuid().ToString("N"));
        }

        // A typed line, as the host reads it: `<object name> <method> [argument]`, `type <object name> <text>`.
        public void Type(string line)
        {
            UnityPlayer.Player.Command(line, Console.Out);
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

        // A new account logged in through LoginUI and RegisterUI, up to the main screen.
        public void LogIn(string name)
        {
            LoginTests.EnterGame(this);
            LoginTests.CreateRole(this, name);
            LoginTests.MainScreenName(this);
        }

        public void Dispose()
        {
            EngineHost.Quit();
            EngineHost.Tick(UnityPlayer.Player.FrameSeconds);
        }
    }
}
