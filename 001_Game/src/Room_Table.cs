/*
 * Defines the room table row and the room table. After loading, the table keeps a map of rooms
 * numbered from 1 and checks that rooms and the match table refer to each other. Loading fails if
 * any room is missing from the match table's roomid values, or if any match row's matchroomid
 * names a room that does not exist.
 */
using System.Collections.Generic;

namespace Game
{
	public class Room_TableItem : _TableItem
	{
		public int id;
		public int player_count;
		public int game_mode;
		public int can_talk;
		public int show_role;
		public int mode_name;
		public int wolf_time;
		public int night_time;
		public int exp_level;
		public int police;
		public string icon;
		public int roomtype;
		public int roomGuide;
		public int report;
		/// <summary>
		/// Fixed at 12 slots, filled from columns player1 through player12.
		/// </summary>
		public int[] players = new int[12];
		public Room_TableItem()
		{
		}
		public override void CollectFields( FieldPairTable fields )
		{
			fields.addField( this , "id" , "id" );
			fields.addField( this , "player_count" , "player_count" );
			fields.addField( this , "game_mode" , "game_mode" );
			fields.addField( this , "can_talk" , "can_talk" );
			fields.addField( this , "show_role" , "show_role" );
			fields.addField( this , "mode_name" , "mode_name" );
			fields.addField( this , "wolf_time" , "wolf_time" );
			fields.addField( this , "night_time" , "night_time" );
			fields.addField( this , "exp_level" , "exp_level" );
			fields.addField( this , "police" , "police" );
			fields.addField( this , "icon" , "icon" );
			fields.addField( this , "roomtype" , "roomtype" );
			fields.addField( this , "roomGuide" , "roomGuide" );
			fields.addField( this , "report" , "report" );
			fields.addArrayFileds( this , "players" , new string[] { "player1" , "player2" , "player3" , "player4" , "player5" , "player6" , "player7" , "player8" , "player9" , "player10" , "player11" , "player12" } );
		}
		public override void CheckRes( _TableCheckRes data )
		{
			base.CheckRes( data );
			data.itemMsg = "Room_TableItem ID:" + id;
			data.urls.Add( icon );
		}
	}
	// room表
    public class Room_Table : _Table<Room_TableItem>
	{
		/// <summary>
		/// Holds only the rooms whose IDs run 1, 2, 3 and onward without a gap; SafetyCount and
		/// GetSafetyRoom read this map, not the full table.
		/// </summary>
		public Dictionary<int, Room_TableItem> mDic = new Dictionary<int, Room_TableItem>();
		public Room_Table()
			: base( new Dictionary<int , Room_TableItem>() )
		{
		}
		public int SafetyCount
		{
			get { return mDic.Count; }
		}

		public Room_TableItem GetSafetyRoom( int id )
		{
			Room_TableItem item;
			if ( mDic.TryGetValue( id, out item ) )
			{
				return item;
			}
			return null;
		}
		protected override bool FillData()
		{
			base.FillData();
			// Stops at the first missing ID. With itemCount 5 and IDs 1, 2, 4, 5, 6, the map gets
			// 1 and 2 and an error is logged for 3.
			for (int i = 1; i <= this.itemCount; i++ )
			{
				Room_TableItem item = this.GetItemByID(i);
				if(item == null)
				{
					MyLog.LogError("room not find id={0} " , i);
					break;
				}
				mDic[i] = item;
			}

			// The load result is the cross-check, which reads TableBaseMgr.singleton.match_table,
			// so that table must already be filled.
			return CheckMatch();
		}
		// 配置检测
		bool CheckMatch()
		{
			foreach ( Room_TableItem item in this.items )
			{
				if ( !MatchHasRoomId( item.id ) )
				{
					MyLog.LogError( "match_table not have room roomid={0}" , item.id );
					return false;
				}
			}

			foreach ( Match_TableItem item in TableBaseMgr.singleton.match_table.items )
			{
				if ( GetItemByID( item.matchroomid ) == null )
				{
					MyLog.LogError( "match_table matchroomid not in room, matchroomid={0}" , item.matchroomid );
					return false;
				}
			}
			return true;
		}
		bool MatchHasRoomId( int roomid )
		{
			foreach ( Match_TableItem item in TableBaseMgr.singleton.match_table.items )
			{
				if ( item.roomid == roomid )
				{
					return true;
				}
			}
			return false;
		}
		
	}
}
