/*
 * The column bindings of one row object. addField binds a field of a target to one column, and
 * addArrayFileds binds an int[] field to several columns, one element each. The target is most
 * often the row itself but may be an object the row holds (Packs_TableItem binds its slots), so
 * each row object gets its own FieldPairTable. The first binding is the row's id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Game
{
    public class FieldPairTable
    {
        private class FieldPair
        {
            public object mTarget;
            public FieldInfo mField;
            public string[] mColumns;
        }

        private List<FieldPair> mPairs = new List<FieldPair>();

        public void addField(object target, string field, string column)
        {
            Add(target, field, new string[] { column });
        }

        public void addArrayFileds(object target, string arrayField, params string[] columns)
        {
            Add(target, arrayField, columns);
        }

        private void Add(object target, string field, string[] columns)
        {
            FieldPair pair = new FieldPair();
            pair.mTarget = target;
            pair.mField = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            pair.mColumns = columns;
            mPairs.Add(pair);
        }

        /// <summary>
        /// The value of the first bound field, which every row binds to its id column.
        /// </summary>
        internal int key
        {
            get { return (int)mPairs[0].mField.GetValue(mPairs[0].mTarget); }
        }

        internal IEnumerable<string> columns
        {
            get
            {
                foreach (FieldPair pair in mPairs)
                {
                    foreach (string column in pair.mColumns)
                        yield return column;
                }
            }
        }

        /// <summary>
        /// Sets every bound field from the cells of one line; columns maps a column name to its
        /// cell index. A missing or blank cell leaves 0 in a number and "" in a string. With
        /// replaceEnter a written \n in a string becomes a newline. Throws FormatException naming
        /// the column when a cell does not parse as its field's type.
        /// </summary>
        internal void SetValues(Dictionary<string, int> columns, string[] cells, bool replaceEnter)
        {
            foreach (FieldPair pair in mPairs)
            {
                Type type = pair.mField.FieldType;
                if (type == typeof(int[]))
                {
                    int[] values = new int[pair.mColumns.Length];
                    for (int i = 0; i < values.Length; ++i)
                    {
                        values[i] = (int)Parse(typeof(int), pair.mColumns[i], Cell(columns, cells, pair.mColumns[i]), replaceEnter);
                    }
                    pair.mField.SetValue(pair.mTarget, values);
                }
                else
                {
                    pair.mField.SetValue(pair.mTarget, Parse(type, pair.mColumns[0], Cell(columns, cells, pair.mColumns[0]), replaceEnter));
                }
            }
        }

        private static string Cell(Dictionary<string, int> columns, string[] cells, string column)
        {
            int index;
            if (columns.TryGetValue(column, out index) && index < cells.Length)
                return cells[index];
            return string.Empty;
        }

        private static object Parse(Type type, string column, string cell, bool replaceEnter)
        {
            if (type == typeof(string))
                return replaceEnter ? cell.Replace("\\n", "\n") : cell;

            if (type == typeof(int))
            {
                int value = 0;
                if (cell.Length == 0 || int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    return value;
            }
            else if (type == typeof(float))
            {
                float value = 0;
                if (cell.Length == 0 || float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return value;
            }
            throw new FormatException(string.Format("column {0}: '{1}' is not a {2}", column, cell, type.Name));
        }
    }
}
