/*
 * Role level row linking an id to a name index and the number of wins that level requires, loaded
 * from Table/Rolelevel.
 */
namespace Game
{
    public class Rolelevel_TableItem : _TableItem
    {
        public int id;   //ID
        public int nameid;   //名字编号
        public int victory;      //需要胜利场数
        
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "nameid", "nameid");
            fields.addField(this, "victory", "victory");
        }
    }
}
