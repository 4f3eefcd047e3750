/*
 * Network-level contract with two parameterless messages, Active and RequestCloseNet, bound to
 * GameNetMsg ids. Neither returns a value.
 */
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
	[RemotingGuidAttribute(eRemotingObjectType.INet)]
	public interface INet
	{
		[Game.Messages.MsgMethod((ushort)GameNetMsg.Active)]
	void Active();
	
		[Game.Messages.MsgMethod((ushort)GameNetMsg.RequestCloseNet)]
	void RequestCloseNet();
};
}
