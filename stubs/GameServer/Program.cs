// A stand-in for the game's login web server and game server, not the real ones: the process.
// It reads settings.txt beside the exe (command-line key=value overrides), starts both, and runs
// the game server's loop on this thread until the process ends.
using System;
using System.IO;
using System.Threading;
using Game;
using Game.Messages;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var settings = Settings.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.txt"), args);
            new TimeMgr();
            new MainLogic();
            new GameRemotingTypeMgr();
            GameRemotingTypeMgr.singleton.RegAssembly(typeof(IPlayer).Assembly);
            ServerTables.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"));
            new AchievementMgr();

            var host = new GameHost(settings);
            host.Start();
            Console.WriteLine("stand-in login http://{0}:{1}/ game {0}:{2}", settings["host"], settings["http_port"], settings["game_port"]);
            while (true)
            {
                MainLogic.singleton.UpdateRun();
                TimeMgr.singleton.Update();
                host.Update(TimeMgr.singleton.curTime);
                host.battle.Update(TimeMgr.singleton.curTime);
                Thread.Sleep(10);
            }
        }
    }
}
