using System;
using System.Collections.Generic;

namespace Game.Messages
{
    /// <summary>
    /// All known remoting interfaces, by their one-byte type id and by their Type.
    /// </summary>
    public class RemotingTypeCatchMgr
    {
        private RemotingTypeCatch[] mByID = new RemotingTypeCatch[256];
        private Dictionary<Type, RemotingTypeCatch> mByType = new Dictionary<Type, RemotingTypeCatch>();

        protected void Add(RemotingTypeCatch remotingType)
        {
            RemotingTypeCatch exist = mByID[remotingType.id];
            if (exist != null && exist.type != remotingType.type)
            {
                throw new Exception(string.Format("remoting type id {0} used by {1} and {2}", remotingType.id, exist.fullName, remotingType.fullName));
            }
            mByID[remotingType.id] = remotingType;
            mByType[remotingType.type] = remotingType;
        }

        public RemotingTypeCatch FindTypeByID(byte id)
        {
            return mByID[id];
        }

        public RemotingTypeCatch FindByType(Type type)
        {
            RemotingTypeCatch remotingType;
            mByType.TryGetValue(type, out remotingType);
            return remotingType;
        }
    }
}
