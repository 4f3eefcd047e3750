/*
 * Client-side table manager that holds the game's data tables and hands out loaders for them. The
 * constructor publishes the instance through the static singleton property and ClearSingleton
 * clears it, so singleton is null before construction and after clearing. CollectClientTables and
 * CollectClientLoginTables only append TableLoader entries to the caller's list and return that
 * same list; reading the files is left to whoever runs the loaders.
 */
using System.Collections.Generic;

namespace Game
{
    public class TableMgr : TableBaseMgr
    {
        public _Table<Tables.SoundItem> _Sound = new _Table<Tables.SoundItem>();
        public _Table<Tables.EffectItem> _Effect = new _Table<Tables.EffectItem>();
        public _Table<Tables.Score_TableItem> _Score = new _Table<Tables.Score_TableItem>();
        public _Table<Msgbox_TableItem> _Msgbox = new _Table<Msgbox_TableItem>();
        public MobileCode_TableItem_s_Table mobileCode = new MobileCode_TableItem_s_Table();
        /// <summary>
        /// These tables are built with an explicit Dictionary&lt;int, T&gt;, unlike _Sound or
        /// _colorTable, which use the parameterless constructor.
        /// </summary>
        public _Table<Guild_TableItem> guild_TableItem = new _Table<Guild_TableItem>(new Dictionary<int, Guild_TableItem>());
        public _Table<FightUI_TableItem> _FightUI = new _Table<FightUI_TableItem>(new Dictionary<int, FightUI_TableItem>());
        public _Table<Color_TableItem> _colorTable = new _Table<Color_TableItem>();
        public _Table<WolfTalk_TableItem> _WolfTalk_Table = new _Table<WolfTalk_TableItem>(new Dictionary<int, WolfTalk_TableItem>());
        public _Table<AnchorItem> Anchor_Table = new _Table<AnchorItem>(new Dictionary<int, AnchorItem>());
        public Name_Table _NameTable = new Name_Table();
        public UITable ui = new UITable();
        /// <summary>
        /// Overwritten by every new TableMgr, so the last constructed instance wins.
        /// </summary>
        public static TableMgr s_singleton;

        public TableMgr()
        {
            TableMgr.s_singleton = this;
            return;
        }
        
        public override void ClearSingleton()
        {
            base.ClearSingleton();
            TableMgr.s_singleton = null;
            return;
        }
        
        protected override string zh_ch_path
        {
            get
            {
                return "Table/zh_ch/";
            }
        }
        
        public static TableMgr singleton
        {
            get
            {
                return TableMgr.s_singleton;
            }
        }
        
        public IEnumerable<TableLoader> CollectClientTables(List<TableLoader> loaders)
        {
            // Base public tables are appended first, then the client tables in the order below.
            base.CollectPublicTables(loaders);
            loaders.Add(new TableLoader("Table/ui", this.ui, false));
            loaders.Add(new TableLoader("Table/fightui", this._FightUI, false));
            loaders.Add(new TableLoader("Table/color", this._colorTable, false));
            loaders.Add(new TableLoader("Table/wolftalk", this._WolfTalk_Table, false));
            // _Address_Table, publicPath, values and platform are inherited members, not declared
            // in this class.
            loaders.Add(new TableLoader("Table/address", this._Address_Table, false));
            loaders.Add(new TableLoader("Table/Sound", this._Sound, false));
            // Paths are built three ways: plain "Table/" files, the zh_ch folder (giving
            // "Table/zh_ch/Anchor"), and publicPath placed before that folder for guide_s and
            // name.
            loaders.Add(new TableLoader(this.zh_ch_path + "Anchor", this.Anchor_Table, false));
            loaders.Add(new TableLoader(this.zh_ch_path + "Msgbox", this._Msgbox, true));
            loaders.Add(new TableLoader(this.zh_ch_path + "mobileCode_s", this.mobileCode, true));
            loaders.Add(new TableLoader(this.publicPath + this.zh_ch_path + "guide_s", this.guild_TableItem, false));
            loaders.Add(new TableLoader(this.publicPath + this.zh_ch_path + "name", this._NameTable, false));
            return loaders;
        }
        
        public IEnumerable<TableLoader> CollectClientLoginTables(List<TableLoader> loaders)
        {
            // Unlike CollectClientTables, this adds no base public tables, only the value and
            // platform loaders.
            loaders.Add(new TableLoader("Table/value", this.values, false));
            loaders.Add(new TableLoader("Table/platform", this.platform, false));
            return loaders;
        }
    }
}
