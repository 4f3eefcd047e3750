/*
 * A phone area code (the code string, e.g. +86) and the name of its region.
 */
namespace Game
{
    public class mobileCode_TableItem_s : _TableItem
    {
        public int id;
        public string code;
        public string name;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "code", "code");
            fields.addField(this, "name", "name");
        }
    }
}
