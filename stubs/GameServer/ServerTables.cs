// A stand-in for the game's game server, not the real one: the tables it charges and gives by, the
// same public tables 001 collects for the client, read from the client's data (Resources/Table beside the exe).
using System.Collections.Generic;
using Game;

namespace GameServer
{
    public class ServerTables : TableBaseMgr
    {
        protected override string zh_ch_path { get { return "Table/zh_ch/"; } }

        public static void Load(string folder)
        {
            new ResourceFiles(folder);
            var tables = new ServerTables();
            tables.LoadTables(tables.CollectPublicTables(new List<TableLoader>()));
            tables.InitUnInitTables(TableInitType.Server);
        }
    }
}
