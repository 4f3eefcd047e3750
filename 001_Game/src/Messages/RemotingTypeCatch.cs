using System;
using System.Collections.Generic;
using System.Reflection;

namespace Game.Messages
{
    /// <summary>
    /// One remoting interface: its type id and its methods, found by name (sending) or by the
    /// method id read from a message (receiving).
    /// </summary>
    public class RemotingTypeCatch
    {
        public struct Key
        {
            public byte mTypeKey;
            public ushort mMethodKey;
        }

        private Dictionary<string, MethodCallInfo> mByName = new Dictionary<string, MethodCallInfo>();
        private Dictionary<ushort, MethodCallInfo> mByID = new Dictionary<ushort, MethodCallInfo>();

        public readonly byte id;
        public readonly Type type;

        public RemotingTypeCatch(Type _type, byte _id)
        {
            type = _type;
            id = _id;
            foreach (MethodInfo info in _type.GetMethods())
            {
                MsgMethodAttribute attr = (MsgMethodAttribute)Attribute.GetCustomAttribute(info, typeof(MsgMethodAttribute));
                if (attr == null)
                {
                    continue;
                }
                if (attr.id > MessageCallBase.MaxMethodID)
                {
                    throw new Exception(string.Format("{0}.{1} method id {2} too big", _type.FullName, info.Name, attr.id));
                }
                if (mByID.ContainsKey(attr.id) || mByName.ContainsKey(info.Name))
                {
                    throw new Exception(string.Format("{0}.{1} method id {2} or name used twice", _type.FullName, info.Name, attr.id));
                }
                MethodCallInfo method = new MethodCallInfo(this, info, attr.id);
                mByName.Add(info.Name, method);
                mByID.Add(attr.id, method);
            }
        }

        public string fullName
        {
            get
            {
                return type.FullName;
            }
        }

        public MethodCallInfo Find(string name)
        {
            MethodCallInfo method;
            mByName.TryGetValue(name, out method);
            return method;
        }

        public MethodCallInfo FindByID(Key key)
        {
            MethodCallInfo method;
            mByID.TryGetValue(key.mMethodKey, out method);
            return method;
        }
    }
}
