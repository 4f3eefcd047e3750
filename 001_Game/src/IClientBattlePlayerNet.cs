/*
 * Connection-level battle messages. EnterSceneStart carries the scene data and EnterSceneEnd
 * carries the players. ReLogin and ToLogin match the IClientNetObject messages of the same names.
 */
using Game.Battles.Datas;

namespace Game
{
	[RemotingGuidAttribute(eRemotingObjectType.ClientBattlePlayerNet)]
	public interface IClientBattlePlayerNet
	{
		[Game.Messages.MsgMethod((ushort)BattlePlayerNetMsg.EnterSceneStart)]
	void EnterSceneStart(SceneAsyncData sceneInfo);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerNetMsg.EnterSceneEnd)]
	void EnterSceneEnd(ScenePlayersData players);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerNetMsg.ReLogin)]
	void ReLogin(uint serialNumber);
	
		[Game.Messages.MsgMethod((ushort)BattlePlayerNetMsg.ToLogin)]
	void ToLogin();
}
}
