/*
 * A team formed before a match: its number and join code, the room type it plays, the owner and
 * the members with their ready flags. Passed to the team screens as their open parameter.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class TeamData
    {
        public int id;
        public int code;
        public int game_type;
        public Guid owner_id;
        public List<TeamPlayerSysData> players = new List<TeamPlayerSysData>();
    }
}
