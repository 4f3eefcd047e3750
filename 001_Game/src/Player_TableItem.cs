/*
 * Player rows hold name text ids, a group, a race, a night text, a price, four image paths, four
 * skill ids and three sound ids. CheckRes submits the four image paths for the resource check.
 */
namespace Game
{
    public class Player_TableItem : _TableItem
    {
        public int id;
        public int nameid;
        public int simple_name;
        public int group;
        public int race;
        public int night_txt;
        public int price;
        public string icon;
        public string head;
        public string card;
        public string eff_card;
        /// <summary>
        /// Sized to match the four skillid columns mapped in CollectFields.
        /// </summary>
        public int[] skills = new int[4];
        /// <summary>
        /// Sized to match columns sound1 to sound3.
        /// </summary>
        public int[] sounds = new int[3];

        public Player_TableItem() 
        {
        }
        
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "nameid", "nameid");
            fields.addField(this, "simple_name", "simple_name");
            fields.addField(this, "group", "group");
            fields.addField(this, "race", "race");
            fields.addField(this, "night_txt", "night_txt");
            fields.addField(this, "price", "price");
            fields.addField(this, "icon", "icon");
            fields.addField(this, "head", "head");
            fields.addField(this, "card", "card");
            fields.addField(this, "eff_card", "eff_card");
            // Columns skillid1 to skillid4 fill skills[0] to skills[3], and sound1 to sound3 fill
            // sounds[0] to sounds[2].
            fields.addArrayFileds(this, "skills", new string[] { "skillid1", "skillid2", "skillid3","skillid4" });
            fields.addArrayFileds(this, "sounds", new string[] { "sound1", "sound2", "sound3" });
        }
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "Player ID:" + id;
            // icon, head, card and eff_card are all submitted even when empty, labelled with the
            // player id.
            data.urls.Add(icon);
            data.urls.Add(head);
            data.urls.Add(card);
            data.urls.Add(eff_card);
        }
    }
}
