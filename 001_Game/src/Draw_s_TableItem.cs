/*
 * The display name of a draw box, by draw id.
 */
namespace Game
{
    public class Draw_s_TableItem : _TableItem
    {
        public int id;
        public string name;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "name", "name");
        }
    }
}
