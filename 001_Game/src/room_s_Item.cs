/*
 * Binds a room row's display columns to its fields. For resource checking it labels the row by ID
 * and reports only imgpath and bgimg. The text columns and can_talk_res, show_role_res and
 * police_res are read but not reported.
 */
namespace Game
{
	public class room_s_Item : _TableItem
	{
		public int id;
		public string name;
		public string imgpath;
		public string bgimg;
		public string des;
		public string can_talk_res;
		public string show_role_res;
		public string police_res;
		public room_s_Item()
		{
		}
		public override void CollectFields( FieldPairTable fields )
		{
			fields.addField( this , "id" , "id" );
			fields.addField( this , "name" , "name" );
			fields.addField( this , "imgpath" , "imgpath" );
			fields.addField( this , "bgimg" , "bgimg" );
			fields.addField( this , "des" , "des" );
			fields.addField( this , "can_talk_res" , "can_talk_res" );
			fields.addField( this , "show_role_res" , "show_role_res" );
			fields.addField( this , "police_res" , "police_res" );
		}
		public override void CheckRes( _TableCheckRes data )
		{
			base.CheckRes( data );
			data.itemMsg = "room_s_Item ID:" + id;
			data.urls.Add( imgpath );
			data.urls.Add( bgimg );
		}
	}

}
