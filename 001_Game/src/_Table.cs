/*
 * A table of rows of type T, read from a plain text file through FileSystem: a header line of
 * column names, then one row a line, cells separated by tabs, blank lines skipped. Each line makes
 * a new T whose CollectFields binds its fields to columns; the row is keyed by its id (the first
 * binding). Read starts afresh, because some tables are read more than once, and runs FillData
 * after the rows are in, so a subclass can build its own lookups there; Init runs later, from
 * TableBaseMgr.InitUnInitTables.
 */
using System;
using System.Collections.Generic;
using Game.IO;

namespace Game
{
    public class _Table<T> : _TableLoader where T : _TableItem, new()
    {
        private Dictionary<int, T> mDic;
        private List<T> mItems = new List<T>();
        private TableItems<T> mItemsView;

        public _Table() : this(new Dictionary<int, T>())
        {
        }

        public _Table(Dictionary<int, T> dic)
        {
            mDic = dic;
            mItemsView = new TableItems<T>(mItems);
        }

        /// <summary>
        /// The rows in file order (then in the order AddData added them).
        /// </summary>
        public TableItems<T> items { get { return mItemsView; } }

        public int itemCount { get { return mItems.Count; } }

        /// <summary>
        /// The row with this id, or null.
        /// </summary>
        public T this[int id] { get { return GetItemByID(id); } }

        public T GetItemByID(int id)
        {
            T item;
            mDic.TryGetValue(id, out item);
            return item;
        }

        public IEnumerable<T> getEnumeratorT()
        {
            return mItems;
        }

        public void AddData(T item)
        {
            FieldPairTable fields = new FieldPairTable();
            item.CollectFields(fields);
            mDic.Add(fields.key, item);
            mItems.Add(item);
        }

        protected virtual bool FillData()
        {
            return true;
        }

        /// <summary>
        /// False when the file is missing or empty, lacks a bound column, or has a cell that does
        /// not parse or a repeated id (those rows are left out and logged), or when FillData
        /// fails. FillData runs in every case.
        /// </summary>
        public override bool Read(string path, bool replaceEnter)
        {
            mDic.Clear();
            mItems.Clear();
            bool result = Load(path, replaceEnter);
            bool filled = FillData();
            return result && filled;
        }

        private bool Load(string path, bool replaceEnter)
        {
            string text = FileSystem.singleton.LoadTxt(path);
            if (string.IsNullOrEmpty(text))
            {
                MyLog.LogError("table {0} is missing or empty", path);
                return false;
            }

            string[] lines = text.TrimStart('\uFEFF').Split('\n');
            string[] header = lines[0].TrimEnd('\r').Split('\t');
            Dictionary<string, int> columns = new Dictionary<string, int>();
            for (int i = 0; i < header.Length; ++i)
            {
                columns[header[i]] = i;
            }

            bool result = true;
            FieldPairTable probe = new FieldPairTable();
            new T().CollectFields(probe);
            foreach (string column in probe.columns)
            {
                if (!columns.ContainsKey(column))
                {
                    MyLog.LogError("table {0} has no column {1}", path, column);
                    result = false;
                }
            }

            for (int i = 1; i < lines.Length; ++i)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length == 0)
                    continue;

                T item = new T();
                FieldPairTable fields = new FieldPairTable();
                item.CollectFields(fields);
                try
                {
                    fields.SetValues(columns, line.Split('\t'), replaceEnter);
                }
                catch (FormatException e)
                {
                    MyLog.LogError("table {0} line {1}: {2}", path, i + 1, e.Message);
                    result = false;
                    continue;
                }

                int id = fields.key;
                if (mDic.ContainsKey(id))
                {
                    MyLog.LogError("table {0} line {1}: id {2} is repeated", path, i + 1, id);
                    result = false;
                    continue;
                }
                mDic.Add(id, item);
                mItems.Add(item);
            }
            return result;
        }
    }
}
