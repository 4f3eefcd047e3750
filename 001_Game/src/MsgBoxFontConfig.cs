/*
 * Message-box definitions and their table: each row supplies a title, a body, two button captions
 * and two optional button images. The table adds no checks of its own beyond the base check.
 */
using System.Collections.Generic;

namespace Game
{
    public class Msgbox_TableItem : _TableItem
    {
        public int m_id;
        public string m_title;
        public string m_msg;
        public string m_okstring;
        public string m_ccstring;
        public string m_okstringimg;
        public string m_ccstringimg;

        /// <summary>
        /// Column names are the field names without the m_ prefix, such as okstringimg for
        /// m_okstringimg.
        /// </summary>
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "m_id", "id");
            fields.addField(this, "m_title", "title");
            fields.addField(this, "m_msg", "msg");
            fields.addField(this, "m_okstring", "okstring");
            fields.addField(this, "m_ccstring", "ccstring");
            fields.addField(this, "m_okstringimg", "okstringimg");
            fields.addField(this, "m_ccstringimg", "ccstringimg");
        }

        /// <summary>
        /// The two button images are optional. A null or empty m_okstringimg or m_ccstringimg is
        /// skipped, so a row with text-only buttons queues nothing and raises no missing-resource
        /// report.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Msgbox_TableItem ID:" + m_id;
            if (!string.IsNullOrEmpty(m_okstringimg))
            {
                data.urls.Add(m_okstringimg);
            }
            if (!string.IsNullOrEmpty(m_ccstringimg))
            {
                data.urls.Add(m_ccstringimg);
            }
        }
    }

    public class Msgbox_Table : _Table<Msgbox_TableItem>
    {
        public Msgbox_Table() : base(new Dictionary<int, Msgbox_TableItem>())
        {

        }

        /// <summary>
        /// Overridden only to call the base check; no row-level checks are added here.
        /// </summary>
        public override void Check(CheckInfo info)
        {
            base.Check(info);
            
        }
    }
}
