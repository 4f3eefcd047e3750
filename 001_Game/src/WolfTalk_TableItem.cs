/*
 * Binds a WolfTalk table row's columns to its fields and reports its icon path, labelled with the
 * row ID, for resource checking.
 */
namespace Game
{
	public class WolfTalk_TableItem : _TableItem
	{
		public int id;
		public int textid;
		public int number;
		public int role;
		public string icon;
		public WolfTalk_TableItem()
		{
		}
		public override void CollectFields( FieldPairTable fields )
		{
			fields.addField( this , "id" , "id" );
			fields.addField( this , "textid" , "textid" );
			fields.addField( this , "icon" , "icon" );
			fields.addField( this , "number" , "number" );
			fields.addField( this , "role" , "role" );
		}
		public override void CheckRes( _TableCheckRes data )
		{
			base.CheckRes( data );
			data.itemMsg = "WolfTalk_TableItem ID:" + id;
			data.urls.Add( icon );
		}
	}

}
