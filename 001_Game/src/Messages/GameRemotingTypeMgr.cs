using System;
using System.Reflection;

namespace Game.Messages
{
    /// <summary>
    /// The registry that messages are read and written with. RegAssembly adds every interface of an
    /// assembly that carries a MsgType8Attribute (RemotingGuidAttribute).
    /// </summary>
    public class GameRemotingTypeMgr : RemotingTypeCatchMgr, ISingleton
    {
        public static GameRemotingTypeMgr singleton;

        public GameRemotingTypeMgr()
        {
            singleton = this;
        }

        public void RegAssembly(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (!type.IsInterface)
                {
                    continue;
                }
                MsgType8Attribute attr = (MsgType8Attribute)Attribute.GetCustomAttribute(type, typeof(MsgType8Attribute));
                if (attr != null && FindByType(type) == null)
                {
                    Add(new RemotingTypeCatch(type, attr.id));
                }
            }
        }

        public void ClearSingleton()
        {
            singleton = null;
        }
    }
}
