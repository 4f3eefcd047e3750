// A stand-in for the game's game server, not the real one: the player's what the platform SDKs ask of the game server (chat token, share link).
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        public void RefreshRongToken()
        {
        }

        public string GetWeChatShareUrl()
        {
            return data.shareURL;
        }
    }
}
