/*
 * The texts of a recharge product, by recharge id: its title and its recommendation line.
 */
namespace Game
{
    public class Recharge_s_TableItem : _TableItem
    {
        public int id;
        public string title;
        public string rec_text;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "title", "title");
            fields.addField(this, "rec_text", "rec_text");
        }
    }
}
