// A stand-in for the game's battle server, not the real one: what a round's players do to other seats.
// The game server's item calls (expressions, gifts, FaceU) are shown to every seat from here, a seat's
// video or audio mode is told to the others, and the reports (tip-offs) are kept: each reporter's seat
// keeps the seats it reported, which its client is told.
using System;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class BattleRound
    {
        // both the player and the seat of that guid (a player's or a bot's) are in this round
        public bool Seated(PlayerSession from, Guid to)
        {
            return SeatOf(from) != null && SeatOf(to) != null;
        }

        // to every seat: the player's seat gave one to that guid's seat (PlayerGiveGift for gifts and
        // FaceU, GiveItemBattleScene for expressions)
        public void Give(string funName, PlayerSession from, Guid to, GameItemType type, int id)
        {
            if (Seated(from, to))
            {
                All(funName, SeatOf(from).pos, SeatOf(to).pos, type, id);
            }
        }

        // the card of a bot's seat, which no player of the game server stands behind; null for others
        public ChatPlayerInfo BotCard(Guid guid)
        {
            BattleSeat seat = SeatOf(guid);
            if (seat == null || seat.player != null)
            {
                return null;
            }
            return new ChatPlayerInfo { info = seat.data.info, custom_info = seat.data.customdata };
        }

        public void ChangeGameMode(BattleSeat seat, int mode)
        {
            seat.data.info.game_mode = mode;
            Others(seat, "PlayerChangeGameMode", seat.pos, mode);
        }

        // once the game proper began, a player may report another seat once a round while his
        // reports stay under complain_times; 0 when kept, 1 when refused
        public int Tipoff(BattleSeat seat, int pos, int reason)
        {
            BattleSeat target = SeatAt(pos);
            if (!started || seat.player == null || target == null || target == seat || seat.data.TipoffVictimList.Contains(pos)
                || seat.player.data.baseInfo.complain >= TableBaseMgr.singleton.values.complain_times)
            {
                return 1;
            }
            seat.data.TipoffVictimList.Add(pos);
            seat.player.data.baseInfo.complain++;
            Console.WriteLine("tip-off: {0} (seat {1}) reported {2} (seat {3}), reason {4}",
                seat.data.info.name, seat.pos, target.data.info.name, pos, reason);
            seat.player.client.Send("RefreshComplain", seat.player.data.baseInfo.complain);
            seat.Player("NotifyTargetTipoffR", seat.data.TipoffVictimList);
            return 0;
        }

        private BattleSeat SeatOf(Guid guid)
        {
            return mSeats.Find(s => s.data.info.guid == guid);
        }
    }
}
