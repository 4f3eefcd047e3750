/*
 * One gift pack of the daily series: which pack (a packs row) it hands out, and the seconds to
 * wait after the last pack before it can be opened.
 */
namespace Game
{
    public class GiftPacks_TableItem : _TableItem
    {
        public int id;
        public int packid;
        public int time;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "packid", "packid");
            fields.addField(this, "time", "time");
        }
    }
}
