// A stand-in for the game's login web server and game server, not the real ones: the game server
// on 001's ServerObject, with the login web server beside it. It keeps accounts (the check token
// the login side issued last, the account's player) and players in memory only.
using System.Collections.Generic;
using Game;
using Game.Net;
using Game.NetObject;

namespace GameServer
{
    /// <summary>
    /// Accounts sit in one dictionary locked on itself. IssueCheck creates an account on first use
    /// and replaces its check token, and FindAccount returns the account only for a non-empty check
    /// equal to the latest one. New players take user ids counting up from 10001. CheckName rejects
    /// empty or blank names and names another player already holds. Start opens the game port, then
    /// the login web side and the battle host.
    /// </summary>
    public class GameHost : ServerObject
    {
        public class Account
        {
            public string name;
            public string check;
            public PlayerSession player;
        }

        private Dictionary<string, Account> mAccounts = new Dictionary<string, Account>();
        private LoginHttp mHttp;
        private int mNextUserId = 10001;

        public Settings settings { get; private set; }
        public RoomMgr rooms { get; private set; }
        // the battle server beside it
        public BattleHost battle { get; private set; }

        public GameHost(Settings _settings)
            : base(MainLogic.singleton.pool_2K)
        {
            settings = _settings;
            mHttp = new LoginHttp(this, settings);
            rooms = new RoomMgr(this);
            battle = new BattleHost(this);
        }

        public void Start()
        {
            Start("game", settings.Int("game_port"));
            mHttp.Start();
            battle.Start();
        }

        public override void Stop()
        {
            mHttp.Stop();
            battle.Stop();
            base.Stop();
        }

        protected override ServerNetChannelSink Create(IChannel channel)
        {
            return new GameConn(this, channel);
        }

        // login web server thread: a fresh token for the account, the only one Verify accepts
        public string IssueCheck(string account)
        {
            lock (mAccounts)
            {
                Account acc;
                if (!mAccounts.TryGetValue(account, out acc))
                {
                    acc = new Account { name = account };
                    mAccounts.Add(account, acc);
                }
                acc.check = System.Guid.NewGuid().ToString("N");
                return acc.check;
            }
        }

        public Account FindAccount(string account, string check)
        {
            lock (mAccounts)
            {
                Account acc;
                if (account != null && mAccounts.TryGetValue(account, out acc) && !string.IsNullOrEmpty(check) && acc.check == check)
                {
                    return acc;
                }
                return null;
            }
        }

        public PlayerSession FindPlayer(System.Guid guid)
        {
            lock (mAccounts)
            {
                foreach (Account acc in mAccounts.Values)
                {
                    if (acc.player != null && acc.player.guid == guid)
                    {
                        return acc.player;
                    }
                }
                return null;
            }
        }

        // every account's player, as a list of its own
        public List<PlayerSession> Players()
        {
            lock (mAccounts)
            {
                var list = new List<PlayerSession>();
                foreach (Account acc in mAccounts.Values)
                {
                    if (acc.player != null)
                    {
                        list.Add(acc.player);
                    }
                }
                return list;
            }
        }

        public eCreatePlayerResult CheckName(string name, PlayerSession self)
        {
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                return eCreatePlayerResult.LengthError;
            }
            lock (mAccounts)
            {
                foreach (Account acc in mAccounts.Values)
                {
                    if (acc.player != null && acc.player != self && acc.player.data.baseInfo.name == name)
                    {
                        return eCreatePlayerResult.SameName;
                    }
                }
            }
            return eCreatePlayerResult.Success;
        }

        public PlayerSession CreatePlayer(Account acc, string name, string customIcon, int iconId)
        {
            acc.player = new PlayerSession(this, acc.name, mNextUserId++, name, customIcon, iconId);
            acc.player.InitProfile();
            return acc.player;
        }
    }
}
