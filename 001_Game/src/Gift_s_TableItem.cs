/*
 * The display name of a gift, by gift id.
 */
namespace Game
{
    public class Gift_s_TableItem : _TableItem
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
