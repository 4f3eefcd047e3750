/*
 * Row with an id, a distance threshold and a score increment, both floats, each read from the
 * column of the same name.
 */
namespace Game.Tables
{
    public class Score_TableItem : _TableItem
    {
        public int id;
        public float distance;
        public float score_add;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "distance", "distance");
            fields.addField(this, "score_add", "score_add");
        }
    }
}
