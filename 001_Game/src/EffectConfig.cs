/*
 * Effect rows and the table that holds them. Each row names a prefab, a bind name and a follow
 * flag. Loading fills a dictionary keyed by row id, and Check runs the base check, then sends
 * every row's prefab to CheckInfo.CheckEffect.
 */
using System.Collections.Generic;


namespace Game
{
    public class Effect_TableItem : _TableItem
    {
        public int m_ID = 0;                             //输入特效配置中设置的ID
        public string m_PrefabName;               //输入特效名称
        public string m_BindName;
        public int m_IsFollow;

        public override void CollectFields(FieldPairTable fields)
        {
            // The m_ prefix is dropped in each column name, so m_ID reads the column ID and
            // m_PrefabName reads PrefabName.
            fields.addField(this, "m_ID", "ID");
            fields.addField(this, "m_PrefabName", "PrefabName");
            fields.addField(this, "m_BindName", "BindName");
            fields.addField(this, "m_IsFollow", "IsFollow");
        }

        /// <summary>
        /// Queues m_PrefabName for the resource check even when it is empty, unlike
        /// Msgbox_TableItem, which skips empty images.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Effect_TableItem ID:" + m_ID;
            data.urls.Add(m_PrefabName);
        }
    }

    public class Effect_Table : _Table<Effect_TableItem>
    {
        public Effect_Table() : base(new Dictionary<int, Effect_TableItem>())
        {
        }


        /// <summary>
        /// The base check runs first; then each row passes its prefab name twice, once as the
        /// effect and once as context, with its id in between.
        /// </summary>
        public override void Check(CheckInfo info)
        {
            base.Check(info);
            foreach (var item in getEnumeratorT())
            {
                info.CheckEffect(item.m_PrefabName, item.m_ID, item.m_PrefabName);
            }
        }
    }
}
