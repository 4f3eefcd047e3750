/*
 * Central registry that holds one object for each configuration table, kept as a singleton whose
 * concrete subclass supplies the localized folder and may rewrite paths. Callers first build a
 * list of TableLoader entries with CollectLoginTables or CollectPublicTables and pass it to
 * LoadTables, which reads, checks and queues each table. They then call InitUnInitTables to run
 * Init on everything queued. Localized files come from publicPath + zh_ch_path and the others from
 * publicPath + "Table/". Loading continues past a failed read, and the combined result reports
 * whether every read succeeded.
 */
using System.Collections.Generic;
using Game.Tables;

namespace Game
{
    /// <summary>
    /// Abstract with a protected constructor, so only a subclass that supplies zh_ch_path can be
    /// instantiated.
    /// </summary>
    public abstract class TableBaseMgr : Singleton<TableBaseMgr>
    {
        /// <summary>
        /// Folder segment placed between publicPath and the file name for localized tables, as in
        /// publicPath + zh_ch_path + "string". Nothing inserts a separator, so the value must end
        /// with one.
        /// </summary>
        protected abstract string zh_ch_path { get; }

        /// <summary>
        /// Each table object is created once with the manager and filled in place by LoadTables;
        /// the same instance can appear in both collect lists.
        /// </summary>
        public Game.Value_Table values = new Value_Table();
        public _Table<String_TableItem> _String = new _Table<String_TableItem>(new Dictionary<int, String_TableItem>());
        public _Table<Picture_TableItem> _Picture = new _Table<Picture_TableItem>(new Dictionary<int, Picture_TableItem>());

        public _Table<StringSimple_TableItem> chatBlackStrings = new _Table<StringSimple_TableItem>(new Dictionary<int, StringSimple_TableItem>());
        public _Table<StringSimple_TableItem> blackStrings = new _Table<StringSimple_TableItem>(new Dictionary<int, StringSimple_TableItem>());

        public _Table<Platform_TableItem> platform = new _Table<Platform_TableItem>(new Dictionary<int, Platform_TableItem>());

        public _Table<Period_TableItem> _Period_Table = new _Table<Period_TableItem>(new Dictionary<int, Period_TableItem>());

        public Refresh_Table _Refresh_Table = new Refresh_Table();

        public Address_Table _Address_Table = new Address_Table();
        public _Table<headIcon> _headIcon = new _Table<headIcon>(new Dictionary<int, headIcon>());

        public Room_Table _Room_Table = new Room_Table();
        public _Table<room_s_Item> _Room_s_Table = new _Table<room_s_Item>();
        public _Table<roomtype_s> room_type_table = new _Table<roomtype_s>();

        public _Table<Player_TableItem> _Player_Table = new _Table<Player_TableItem>(new Dictionary<int, Player_TableItem>());
        public _Table<Process_TableItem> _Process_Table = new _Table<Process_TableItem>(new Dictionary<int, Process_TableItem>());
        public _Table<Skill_TableItem> _Skill_Table = new _Table<Skill_TableItem>(new Dictionary<int, Skill_TableItem>());
        public BattleData_Table _BattleData_Table = new BattleData_Table();

        public _Table<Rolelevel_TableItem> _Rolelevel_Table = new _Table<Rolelevel_TableItem>(new Dictionary<int, Rolelevel_TableItem>());

        public _Table<FaceUConfig> _FaceU_Config = new _Table<FaceUConfig>(new Dictionary<int, FaceUConfig>());
        public _Table<FaceU_s_TableItem> _FaceU_s = new _Table<FaceU_s_TableItem>(new Dictionary<int, FaceU_s_TableItem>());
        public _Table<Gift_s_TableItem> gift_s_table = new _Table<Gift_s_TableItem>(new Dictionary<int, Gift_s_TableItem>());

        public _Table<Gift_TableItem> gift_table = new _Table<Gift_TableItem>(new Dictionary<int, Gift_TableItem>());
        public _Table<Packs_TableItem> packs_table = new _Table<Packs_TableItem>(new Dictionary<int, Packs_TableItem>());
        public GiftPacks_Table giftpack_table = new GiftPacks_Table();

        public _Table<Night_TableItem> night_table = new _Table<Night_TableItem>(new Dictionary<int, Night_TableItem>());

        public Accountwhitelist_Table accountwhite_Table = new Accountwhitelist_Table();

        public Recharge_Table recharge_table = new Recharge_Table();
        public _Table<Recharge_s_TableItem> recharge_s_table = new _Table<Recharge_s_TableItem>(new Dictionary<int, Recharge_s_TableItem>());

        public _Table<Item_TableItem> item_table = new _Table<Item_TableItem>(new Dictionary<int, Item_TableItem>());
        public _Table<Achieve_TableItem> _Achieve_Table = new _Table<Achieve_TableItem>(new Dictionary<int, Achieve_TableItem>());
        public _Table<Achieve_s_TableItem> _Achieve_s_Table = new _Table<Achieve_s_TableItem>(new Dictionary<int, Achieve_s_TableItem>());

        public Avatar_Table _Avatar_Table = new Avatar_Table();
        public _Table<Avatar_s_TableItem> _Avatar_s_Table = new _Table<Avatar_s_TableItem>(new Dictionary<int, Avatar_s_TableItem>());

        public _Table<Draw_TableItem> _Draw_Table = new _Table<Draw_TableItem>(new Dictionary<int, Draw_TableItem>());
        public _Table<Draw_s_TableItem> _Draw_s_Table = new _Table<Draw_s_TableItem>(new Dictionary<int, Draw_s_TableItem>());

        public Match_Table match_table = new Match_Table();

        public _Table<ActivityConfig> _ActivityConfigTable = new _Table<ActivityConfig>(new Dictionary<int, ActivityConfig>());

        /// <summary>
        /// One pending load: the file path before transePath is applied, the table that reads it,
        /// and the flag passed as the second argument to Read.
        /// </summary>
        public struct TableLoader
        {
            public string mFileName;
            public _TableLoader mTable;
            public bool mNeedReplaceEnter;
            public TableLoader(string fileName, _TableLoader table, bool needReplaceEnter = false)
            {
                mFileName = fileName;
                mTable = table;
                mNeedReplaceEnter = needReplaceEnter;
            }
        }

        /// <summary>
        /// Tables that have been read but not yet initialized. Being a HashSet, it queues a table
        /// listed twice in one batch only once, so platform and _String, which appear in both
        /// collect methods, are initialized once.
        /// </summary>
        public HashSet<_TableLoader> notInitTables = new HashSet<_TableLoader>();

        /// <summary>
        /// Prefix for every path the collect methods build. It is empty here, so paths stay
        /// relative unless a subclass assigns it before collecting.
        /// </summary>
        protected string publicPath = string.Empty;

        protected TableBaseMgr() { }

        /// <summary>
        /// Hook applied to each file name just before Read; the base version returns it unchanged.
        /// </summary>
        protected virtual string transePath(string path) { return path; }

        /// <summary>
        /// One CheckInfo is shared by every table's Check in this batch, so results from all tables
        /// land in the same object.
        /// </summary>
        public bool LoadTables(IEnumerable<TableLoader> loaders)
        {
            bool result = true;
            CheckInfo info = new CheckInfo();
            foreach (var loader in loaders)
            {
                // The &= keeps the loop going after a failed read, so the remaining tables still
                // load, yet any false makes the whole result false; reads of true, false, true
                // return false.
                result &= loader.mTable.Read(transePath(loader.mFileName), loader.mNeedReplaceEnter);
                // Check runs right after Read, whether or not the read succeeded.
                loader.mTable.Check(info);
                // The table is queued instead of initialized here, so Init runs only when the
                // caller asks, after the whole batch has been read.
                notInitTables.Add(loader.mTable);
            }
            return result;
        }

        /// <summary>
        /// Runs Init with the given type on each queued table in HashSet enumeration order, which
        /// is not guaranteed to match the load order.
        /// </summary>
        public void InitUnInitTables(TableInitType type)
        {
            foreach (var _table in notInitTables)
                _table.Init(type);
            // Clearing the set means a later batch initializes only its own tables, and a table
            // that is loaded again is queued again.
            notInitTables.Clear();
        }

        /// <summary>
        /// Appends the three tables needed before login to the caller's list and returns that same
        /// list, so the result can be passed straight to LoadTables.
        /// </summary>
        public IEnumerable<TableLoader> CollectLoginTables(List<TableLoader> loaders)
        {
            loaders.Add(new TableLoader(publicPath + "Table/platform", platform, false));
            // The two text-based tables pass true for the Read flag, while platform passes false.
            loaders.Add(new TableLoader(publicPath + "Table/accountwhitelist", accountwhite_Table, true));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "string", _String, true));
            return loaders;
        }

        /// <summary>
        /// Appends the full game table set to the caller's list and returns it. Platform and
        /// _String are repeated from the login set, so loading both lists reads those two files
        /// twice.
        /// </summary>
        public IEnumerable<TableLoader> CollectPublicTables(List<TableLoader> loaders)
        {
            loaders.Add(new TableLoader(publicPath + "Table/value", values, false));
            loaders.Add(new TableLoader(publicPath + "Table/platform", platform, false));
            loaders.Add(new TableLoader(publicPath + "Table/player", _Player_Table, false));
            loaders.Add(new TableLoader(publicPath + "Table/process", _Process_Table, false));
            loaders.Add(new TableLoader(publicPath + "Table/skill", _Skill_Table, false));
            loaders.Add(new TableLoader(publicPath + "Table/HeadIcon", _headIcon, false));
            loaders.Add(new TableLoader(publicPath + "Table/refresh", _Refresh_Table, false));
            loaders.Add(new TableLoader(publicPath + "Table/giftPacks", giftpack_table, false));
            loaders.Add(new TableLoader(publicPath + "Table/packs", packs_table, false));
            loaders.Add(new TableLoader(publicPath + "Table/gift", gift_table, false));

            // From here the localized files come from the zh_ch_path folder; most of them, though
            // not achieve_s, pass true for the Read flag.
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "blank_str", blackStrings, true));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "chatshield", chatBlackStrings, true));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "string", _String, true));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "picture", _Picture, true));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "gift_s", gift_s_table, true));

            // These two Table/ files pass true for the flag, like room at the end of the list.
            loaders.Add(new TableLoader(publicPath + "Table/battle_data", _BattleData_Table, true));
            loaders.Add(new TableLoader(publicPath + "Table/Rolelevel", _Rolelevel_Table, true));

            loaders.Add(new TableLoader(publicPath + "Table/FaceU", _FaceU_Config, false));
            loaders.Add(new TableLoader(publicPath + "Table/night", night_table, false));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "FaceU_s", _FaceU_s, true));

            loaders.Add(new TableLoader(publicPath + "Table/recharge", recharge_table, false));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "recharge_s", recharge_s_table, true));

            loaders.Add(new TableLoader(publicPath + "Table/item", item_table, false));
            loaders.Add(new TableLoader(publicPath + "Table/achieve", _Achieve_Table, false));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "achieve_s", _Achieve_s_Table, false));
            loaders.Add(new TableLoader(publicPath + "Table/avatar", _Avatar_Table, false));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "avatar_s", _Avatar_s_Table, true));
            loaders.Add(new TableLoader(publicPath + "Table/draw", _Draw_Table, false));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "draw_s", _Draw_s_Table, true));

            // The ad file fills _ActivityConfigTable, whose rows are ActivityConfig.
            loaders.Add(new TableLoader(publicPath + "Table/ad", _ActivityConfigTable, false));
            loaders.Add(new TableLoader(publicPath + "Table/address", _Address_Table, false));
            loaders.Add(new TableLoader(publicPath + "Table/match", match_table, false));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "room_s", _Room_s_Table, true));
            loaders.Add(new TableLoader(publicPath + zh_ch_path + "roomtype_s", room_type_table, true));
            loaders.Add(new TableLoader(publicPath + "Table/room", _Room_Table, true));

            return loaders;
        }
    }
}
