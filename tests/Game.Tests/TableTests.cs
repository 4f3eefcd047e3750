/*
 * Checks TableBaseMgr's table loading against tab-separated text held in an in-memory file system
 * keyed by path. Each test fills the files, loads them through a list of TableLoader entries with
 * LoadTables, runs InitUnInitTables, and then checks the parsed rows and the lookups that the
 * tables build. The tests cover column binding, row-by-row cross checks, a table listed twice in
 * one load, reloading with changed files, and refresh-cycle start times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Game;
using Xunit;

namespace Game.Tests
{
    public class TableTests
    {
        /// <summary>
        /// Serves only text: LoadTxt returns the stored text, or an empty string for a name it does
        /// not hold, and both LoadBytes and Load return null.
        /// </summary>
        class MemoryFileSystem : Game.IO.FileSystem
        {
            public Dictionary<string, string> files = new Dictionary<string, string>();

            public override byte[] LoadBytes(string fileName) { return null; }

            public override string LoadTxt(string fileName)
            {
                string text;
                return files.TryGetValue(fileName, out text) ? text : string.Empty;
            }

            public override Stream Load(string fileName) { return null; }
        }

        class TestTableMgr : TableBaseMgr
        {
            protected override string zh_ch_path { get { return "Table/zh_ch/"; } }
        }

        /// <summary>
        /// Joins the cells with tabs and ends the row with CRLF, so Line(1, 7) gives "1\t7\r\n".
        /// </summary>
        static string Line(params object[] cells)
        {
            return string.Join("\t", cells) + "\r\n";
        }

        /// <summary>
        /// Builds 26 columns: 14 named ones plus player1 to player12. Room 1's player cells hold
        /// 1..12 and room 2's hold 101..112, so room 2's twelfth player is 112.
        /// </summary>
        static string RoomFile()
        {
            List<object> header = new List<object> { "id", "player_count", "game_mode", "can_talk", "show_role", "mode_name",
                "wolf_time", "night_time", "exp_level", "police", "icon", "roomtype", "roomGuide", "report" };
            for (int i = 1; i <= 12; ++i)
                header.Add("player" + i);
            List<object> room1 = new List<object> { 1, 9, 0, 1, 0, 100, 30, 30, 0, 1, "Image/room1", 1, 0, 0 };
            List<object> room2 = new List<object> { 2, 12, 1, 0, 1, 101, 30, 40, 5, 0, "Image/room2", 2, 0, 1 };
            for (int i = 1; i <= 12; ++i)
            {
                room1.Add(i);
                room2.Add(100 + i);
            }
            return Line(header.ToArray()) + Line(room1.ToArray()) + Line(room2.ToArray());
        }

        /// <summary>
        /// The id column is followed by six props/type/number triples. Slot i holds props 10+i,
        /// type i and number 100*i, so slot 3 has props 13 and slot 6 has number 600.
        /// </summary>
        static string PacksFile()
        {
            List<object> header = new List<object> { "id" };
            List<object> row = new List<object> { 7 };
            for (int i = 1; i <= 6; ++i)
            {
                header.Add("props" + i);
                header.Add("type" + i);
                header.Add("number" + i);
                row.Add(10 + i);
                row.Add(i);
                row.Add(100 * i);
            }
            return Line(header.ToArray()) + Line(row.ToArray());
        }

        [Fact]
        public void LoadTablesReadsRowsRunsFillDataAndInitsOnce()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            fs.files["Table/match"] = Line("id", "roomid", "matchroomid", "order")
                + Line(1, 1, 2, 2) + Line(2, 1, 1, 1) + Line(3, 2, 2, 1);
            fs.files["Table/room"] = RoomFile();
            fs.files["Table/packs"] = PacksFile();
            // This file uses bare LF line ends and has an empty line between its two rows, yet the
            // test expects exactly two items.
            fs.files["Table/address"] = "id\taddress\tid2\tcity\n1\tNorth\t10\tHarbin\n\n2\tSouth\t20\tGuangzhou\n";
            // The C# literal "\\n" puts a backslash and an n into the cell, not a newline.
            fs.files["Table/zh_ch/string"] = Line("id", "value", "colorid") + Line(5, "first\\nsecond", 3);
            TestTableMgr mgr = new TestTableMgr();

            // The order TableMgr uses: match before room (Room_Table's FillData reads match_table),
            // and address twice in one load.
            List<TableBaseMgr.TableLoader> loaders = new List<TableBaseMgr.TableLoader>
            {
                new TableBaseMgr.TableLoader("Table/address", mgr._Address_Table, false),
                new TableBaseMgr.TableLoader("Table/packs", mgr.packs_table, false),
                new TableBaseMgr.TableLoader("Table/zh_ch/string", mgr._String, true),
                new TableBaseMgr.TableLoader("Table/match", mgr.match_table, false),
                new TableBaseMgr.TableLoader("Table/room", mgr._Room_Table, true),
                new TableBaseMgr.TableLoader("Table/address", mgr._Address_Table, false),
            };
            Assert.True(mgr.LoadTables(loaders));
            // Init runs here, after every file has been read. Match rows for room 1 are (id 1,
            // matchroomid 2, order 2) and (id 2, matchroomid 1, order 1). Sorting them by order
            // gives the matchroomids 1 then 2, which is the array checked below.
            mgr.InitUnInitTables(TableInitType.Client);

            // Match_Table.FillData: room 1's matches sorted by order.
            Assert.Equal(new[] { 1, 2 }, mgr.match_table.GetMatchDic(1));
            // Room_Table.FillData filled mDic and passed its check against match_table.
            Assert.Equal(2, mgr._Room_Table.SafetyCount);
            // Room 2's row has player_count 12 and icon "Image/room2", and its player12 cell holds
            // 112 at index 11.
            Room_TableItem room2 = mgr._Room_Table.GetSafetyRoom(2);
            Assert.Equal(12, room2.player_count);
            Assert.Equal("Image/room2", room2.icon);
            Assert.Equal(112, room2.players[11]);
            // Packs binds each slot object, not the row.
            Packs_TableItem pack = mgr.packs_table[7];
            // items[2] is slot 3, whose props cell is 10+3 = 13; items[5] is slot 6, whose number
            // cell is 100*6 = 600.
            Assert.Equal(13, pack.items[2].props);
            Assert.Equal(600, pack.items[5].number);
            // replaceEnter turns a written \n into a newline.
            Assert.Equal("first\nsecond", mgr._String.GetItemByID(5).m_value);
            Assert.Equal(3, mgr._String.GetItemByID(5).m_colorid);
            // Read twice, Init once: two rows, not four, and Address_Table.Init's Dictionary.Add
            // did not throw.
            Assert.Equal(2, mgr._Address_Table.items.Length);
            // Id 2's city cell is "Guangzhou"; id 3 appears in no row, so the lookup after it
            // gives null.
            Assert.Equal("Guangzhou", mgr._Address_Table.getProvinceName(2));
            Assert.Null(mgr._Address_Table.GetItemByID(3));
        }

        [Fact]
        public void LoadingTheSameTablesAgainStartsAfresh()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            // Id 1 feeds game_max_player_1. Id 31 holds the text "2.5", which is read as the float
            // battle_waite_all_player_connect.
            fs.files["Table/value"] = Line("id", "value") + Line(1, 7) + Line(31, "2.5");
            fs.files["Table/platform"] = Line("id", "debug", "update_url", "language_path", "verify_url", "plat_type")
                + Line(1, 0, "http://127.0.0.1/update", "zh_ch", "http://127.0.0.1/verify", 2);
            TestTableMgr mgr = new TestTableMgr();

            // As GameMain does: the login tables first, then the full set, which has them again.
            Assert.True(mgr.LoadTables(new List<TableBaseMgr.TableLoader>
            {
                new TableBaseMgr.TableLoader("Table/value", mgr.values, false),
                new TableBaseMgr.TableLoader("Table/platform", mgr.platform, false),
            }));
            mgr.InitUnInitTables(TableInitType.Client);
            Assert.Equal(7, mgr.values.game_max_player_1);
            Assert.Equal(2.5f, mgr.values.battle_waite_all_player_connect);

            // The new file sets id 1 to 8 and adds id 2 = 10, but has no id 31.
            fs.files["Table/value"] = Line("id", "value") + Line(1, 8) + Line(2, 10);
            Assert.True(mgr.LoadTables(new List<TableBaseMgr.TableLoader>
            {
                new TableBaseMgr.TableLoader("Table/value", mgr.values, false),
                new TableBaseMgr.TableLoader("Table/platform", mgr.platform, false),
            }));
            mgr.InitUnInitTables(TableInitType.Client);

            // Two items, not three: the reload replaces the old rows instead of merging with them.
            Assert.Equal(2, mgr.values.itemCount);
            Assert.Equal(8, mgr.values.game_max_player_1);
            Assert.Equal(10, mgr.values.game_max_player_2);
            // Id 31 is gone from the new file, so the value falls back to its default.
            Assert.Equal(20f, mgr.values.battle_waite_all_player_connect);
            // The platform file did not change, and reloading it leaves one row, not two.
            Assert.Single(mgr.platform.items);
            Assert.Equal("http://127.0.0.1/verify", mgr.platform.GetItemByID(1).verify_url);
        }

        [Fact]
        public void ARelativeCycleStartsWhereItsCurrentCycleBegan()
        {
            MemoryFileSystem fs = new MemoryFileSystem();
            // every day at 04:00 from 2016-01-02
            fs.files["Table/refresh"] = Line("ID", "y", "m", "d", "h", "mn", "s", "cycle") + Line(1, 2016, 1, 2, 4, 0, 0, 86400);
            TestTableMgr mgr = new TestTableMgr();
            Assert.True(mgr.LoadTables(new List<TableBaseMgr.TableLoader>
            {
                new TableBaseMgr.TableLoader("Table/refresh", mgr._Refresh_Table, false),
            }));
            mgr.InitUnInitTables(TableInitType.Client);

            // as the month and day rows do: the start of the cycle that holds now, not of the next one
            Refresh_Table.TimeInfo now = new Refresh_Table.TimeInfo(new DateTime(2026, 12, 18, 10, 0, 0));
            // Cycles start each day at 04:00. Now is 2026-12-18 10:00, so the cycle that holds now
            // began at 04:00 that same day, not at 04:00 on the 19th.
            Assert.Equal(new DateTime(2026, 12, 18, 4, 0, 0), mgr._Refresh_Table.LoopItemMap(1).GetStartTime(now, 0).now);
        }
    }
}
