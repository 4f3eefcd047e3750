/*
 * Maps the ID and name columns of a table row onto m_id and m_name when the table is read.
 */
namespace Game
{
	public class Refresh_s_TableItem : _TableItem
	{
		public int m_id;
		public string m_name;
		public Refresh_s_TableItem()
		{
		}
		public override void CollectFields( FieldPairTable fields )
		{
			fields.addField( this , "m_id" , "ID" );
			fields.addField( this , "m_name" , "name" );
		}
	}

}
