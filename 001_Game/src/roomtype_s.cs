/*
 * Binds a room type row's columns to its fields and, for resource checking, reports the img path
 * labelled with the row ID.
 */
namespace Game
{
	public class roomtype_s : _TableItem
	{
		public int id;
		public string name;
		public string tip;
		public string des;
		public int level;
		public string img;
		public roomtype_s()
		{
		}
		public override void CollectFields( FieldPairTable fields )
		{
			fields.addField( this , "id" , "id" );
			fields.addField( this , "name" , "name" );
			fields.addField( this , "tip" , "tip" );
			fields.addField( this , "des" , "des" );
			fields.addField( this , "level" , "level" );
			fields.addField( this , "img" , "img" );
		}
		public override void CheckRes( _TableCheckRes data )
		{
			base.CheckRes( data );
			data.itemMsg = "roomtype_s ID:" + id;
			data.urls.Add( img );
		}
	}

}
