/*
 * The display name of an avatar item, by avatar id.
 */
namespace Game
{
    public class Avatar_s_TableItem : _TableItem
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
