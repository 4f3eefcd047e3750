// A stand-in for the game's game server, not the real one: the player's what the platform SDKs ask of the game server (chat token, share link).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        // The chat service's token for an account (PlayerInfo.token), signed with the key the chat service checks (sdk_key).
        public static string ChatToken(GameHost host, string account)
        {
            using (HMACSHA256 h = new HMACSHA256(Encoding.UTF8.GetBytes(host.settings["sdk_key"])))
                return BitConverter.ToString(h.ComputeHash(Encoding.UTF8.GetBytes("chat:" + account))).Replace("-", "").ToLowerInvariant();
        }

        public void RefreshRongToken()
        {
            data.baseInfo.token = ChatToken(mHost, data.baseInfo.account);
            client.Send("RefreshRongTokenR", data.baseInfo.token);
        }

        // the share page's address alone: ShareUI adds "/?roomNo=…&roomPassword=…"
        public string GetWeChatShareUrl()
        {
            return data.shareURL.Split('?')[0].TrimEnd('/');
        }
    }
}
