/*
 * Night rows hold a profession, an inning and a start time, plus two five-slot arrays of sound
 * ids.
 */
namespace Game
{
    public class Night_TableItem : _TableItem
    {
        public int id;
        public int profession;
        public int inning;
        public int start_time;
        public int[] soundID_1 = new int[5];
        public int[] soundID_2 = new int[5];
        public Night_TableItem() { }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "profession", "profession");
            fields.addField(this, "inning", "inning");
            fields.addField(this, "start_time", "start_time");
            // Columns soundID1 to soundID5 fill soundID_1[0..4], and soundID6 to soundID10 fill
            // soundID_2[0..4]; both header lists and both arrays are five long.
            fields.addArrayFileds(this, "soundID_1", new string[] { "soundID1", "soundID2", "soundID3", "soundID4", "soundID5" });
            fields.addArrayFileds(this, "soundID_2", new string[] { "soundID6", "soundID7", "soundID8", "soundID9", "soundID10" });
        }
    }
}
