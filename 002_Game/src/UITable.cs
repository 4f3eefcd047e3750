/*
 * UIItem describes one UI entry (name, resource, depth and grouping settings) read by column name,
 * and UITable adds a lookup by that name on top of the id-keyed table. The name dictionary is
 * filled in Init after the base table loads, so the string indexer returns null for every name
 * until Init has run.
 */
using System.Collections.Generic;

namespace Game
{
    public class UIItem : _TableItem
    {
        public int id;
        public string name;
        public string resource;
        public int depthType;
        public int fixDepth;
        public int canOpenMulty;
        public int group;
        public int changeSceneDestroy;
        public UIItem()
        {
            return;
        }
        
        /// <summary>
        /// Each field maps to the column with the same name; the order here differs from the
        /// declaration order.
        /// </summary>
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "name", "name");
            fields.addField(this, "depthType", "depthType");
            fields.addField(this, "fixDepth", "fixDepth");
            fields.addField(this, "canOpenMulty", "canOpenMulty");
            fields.addField(this, "group", "group");
            fields.addField(this, "resource", "resource");
            fields.addField(this, "changeSceneDestroy", "changeSceneDestroy");
            return;
        }
    }


    public class UITable : _Table<UIItem>
    {
        private Dictionary<string, UIItem> mDic = new Dictionary<string, UIItem>();

        public UITable() : base (new Dictionary<int, UIItem>())
        {
            return;
        }
        
        public UIItem this[string name]
        {
            get
            {
                UIItem item;
                // Unknown names give null rather than throwing.
                return this.mDic.TryGetValue(name, out item) ? item : null;
            }
        }
        
        public override void Init(TableInitType type)
        {
            base.Init(type);
            using (var itemEnum = this.items.GetEnumerator()) {
                while (itemEnum.MoveNext()) {
                    var item = itemEnum.Current;
                    // Dictionary.Add throws if two rows share a name, so names must be unique.
                    this.mDic.Add(item.name, item);
                }
            }

            return;
        }
    }
}
