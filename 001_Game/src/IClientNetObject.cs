/*
 * Connection and login messages for the client's network object: player creation, login and
 * re-login, server time, exit, version report, busy and login-disabled notices, a device query,
 * level and punishment notices, and verification errors. Methods are bound to GameC2SMsg ids, and
 * every method returns void.
 */
using System;

using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;
using System.Security.Permissions;


using Game.Collections;
using Game;
using Game.Data;

namespace Game
{
	[RemotingGuidAttribute(eRemotingObjectType.ClientNetObject)]
	public interface IClientNetObject
	{

		[Game.Messages.MsgMethod((ushort)GameC2SMsg.RequestCreatePlayer)]
	void RequestCreatePlayer();
	
		/// <summary>
		/// result is an int code sent alongside the Guid of the created player.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.CreatePlayerResult)]
	void CreatePlayerResult(int result, System.Guid guid);
	
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.Login)]
	void Login(PlayerAsyncData data);
	
		/// <summary>
		/// serialNumber is a uint, the same type that IClientBattlePlayerNet.ReLogin takes.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.ReLogin)]
	void ReLogin(uint serialNumber);
	
		/// <summary>
		/// TimeBaseMgr.SetTime can move the clock to such a DateTime by storing an offset from
		/// local time.
		/// </summary>
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.SysTime)]
	void SysTime(System.DateTime sysTime);
	
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.ExitGame)]
	void ExitGame();
	
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.ToLogin)]
	void ToLogin();
	
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.NotifyVersion)]
	void NotifyVersion(System.String exeVersion, System.String resVersion);
	
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.ServerBusy)]
	void ServerBusy();
	
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.DisableLogin)]
	void DisableLogin(int time);
	
		[Game.Messages.MsgMethod((ushort)GameC2SMsg.GetDeviceDetail)]
	void GetDeviceDetail();

        [Game.Messages.MsgMethod((ushort)GameC2SMsg.ReturnNeedLevel)]
    void ReturnNeedLevel();                     //返回通知玩家的等级不足时间

        [Game.Messages.MsgMethod((ushort)GameC2SMsg.ReturnPrison)]
    void ReturnPrison();                        //返回玩家的惩罚时间到GS-》接受MLS，命令客户端拉回房间

        [Game.Messages.MsgMethod((ushort)GameC2SMsg.VerifyCallBack)]
    void VerifyCallBack(VerifyError error);
};
}
