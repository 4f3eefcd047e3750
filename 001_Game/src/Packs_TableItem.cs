/*
 * Pack rows hold an id plus six slots, each a props, type and number triple read from numbered
 * columns.
 */
namespace Game
{
    public class Packs_TableItem : _TableItem
    {
        public int id;

        public class Item {
            public int props;
            public int type;
            public int number;
            public Item(){
            }
        }
        
        public Item[] items = new Item[6];

        public Packs_TableItem() 
        { 
            // The slots are created here because CollectFields passes each Item object as the
            // target of its addField calls, so those objects must already exist.
            for(int i= 0;i<items.Length;++i)
            {
                items[i] = new Item();
            }
        }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            for(int i=0;i<items.Length;++i)
            {
                // Slot i reads the columns numbered i+1, so items[2] takes props3, type3 and
                // number3.
                fields.addField(items[i], "props", "props" + (i+1).ToString());
                fields.addField(items[i], "type", "type" + (i + 1).ToString());
                fields.addField(items[i], "number", "number" + (i + 1).ToString());
            }
        }
    }
}
