/*
 * Describes one skill row. CollectFields binds each member to the column of the same name when the
 * table is read. CheckRes labels the row with its ID and reports its four resource paths, icon,
 * target, opt_img and opt_eff, for resource checking.
 */
namespace Game
{
	public class Skill_TableItem : _TableItem
	{
		public int id;
		public int nameid;
		public int textid;
		public int stage;
		public int dead_use;
		public int self_use;
		public float time_limit;
		public float time_delay;
		public int use_count;
		public string icon;
		public string target;
		public string opt_img;
		public string opt_eff;
		public int opt_sound;
		public int ui;
		public int no_target_ui;
		public Skill_TableItem()
		{
		}
		public override void CollectFields( FieldPairTable fields )
		{
			fields.addField( this , "id" , "id" );
			fields.addField( this , "nameid" , "nameid" );
			fields.addField( this , "textid" , "textid" );
			fields.addField( this , "stage" , "stage" );
			fields.addField( this , "dead_use" , "dead_use" );
			fields.addField( this , "self_use" , "self_use" );
			fields.addField( this , "time_limit" , "time_limit" );
			fields.addField( this , "time_delay" , "time_delay" );
			fields.addField( this , "use_count" , "use_count" );
			fields.addField( this , "icon" , "icon" );
			fields.addField( this , "target" , "target" );
			fields.addField( this , "opt_img" , "opt_img" );
			fields.addField( this , "opt_eff" , "opt_eff" );
			fields.addField( this , "opt_sound" , "opt_sound" );
			fields.addField( this , "ui" , "ui" );
			fields.addField( this , "no_target_ui" , "no_target_ui" );
		}
		/// <summary>
		/// The base check runs first; itemMsg then labels the reported paths with this skill's ID.
		/// </summary>
		public override void CheckRes( _TableCheckRes data )
		{
			base.CheckRes( data );
			data.itemMsg = "Skill ID:" + id;
			data.urls.Add( icon );
			data.urls.Add( target );
			data.urls.Add( opt_img );
			data.urls.Add( opt_eff );
		}
	}

}
