/*
 * Row type for a score table: CollectFields registers id, name, score and icon with the loader,
 * each under a column of the same name.
 */
namespace Game
{
	namespace Tables
    {
        public class Score_TableItem : _TableItem
        {
            public int id;
            public string name;
            public int score;
            public string icon;
		    public override void CollectFields (FieldPairTable fields)
		    {
		    	fields.addField (this, "id", "id");
		    	fields.addField (this, "name", "name");
		    	fields.addField (this, "score", "score");
		    	fields.addField (this, "icon", "icon");
		    }
        }
    }
}
