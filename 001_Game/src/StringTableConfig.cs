/*
 * Two row shapes for text tables. StringSimple_TableItem carries only an id and a value and backs
 * the blocked-word lists, while String_TableItem adds a color id and backs the main string table.
 */
namespace Game
{
    public class StringSimple_TableItem : _TableItem
    {
        public int m_id;
        public string m_value;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "m_id", "id");
            fields.addField(this, "m_value", "value");
        }
    }

    /// <summary>
    /// Same id and value columns as StringSimple_TableItem, plus colorid.
    /// </summary>
    public class String_TableItem : _TableItem
    {
        public int m_id;
        public string m_value;
        public int m_colorid;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "m_id", "id");
            fields.addField(this, "m_value", "value");
            fields.addField(this, "m_colorid", "colorid");
        }
    }
}
