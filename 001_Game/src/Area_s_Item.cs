/*
 * An area's text row; titleOrder groups and orders the rows under their titles.
 */
namespace Game
{
    public class Area_s_Item : _TableItem
    {
        public int id;
        public int titleOrder;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "titleOrder", "titleOrder");
        }
    }
}
