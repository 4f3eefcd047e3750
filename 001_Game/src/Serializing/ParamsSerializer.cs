using System;
using System.IO;

namespace Game.Serializing
{
    /// <summary>
    /// Writes and reads the arguments of a call, one after the other, each by the serializer of its
    /// declared parameter type. A delegate parameter travels as its int event id.
    /// </summary>
    public class ParamsSerializer
    {
        public readonly ValueSerializer[] members;

        public ParamsSerializer(System.Reflection.ParameterInfo[] infos)
        {
            members = new ValueSerializer[infos.Length];
            for (int i = 0; i < infos.Length; i++)
            {
                Type type = infos[i].ParameterType;
                members[i] = ValueSerializer.Get(type.IsSubclassOf(typeof(Delegate)) ? typeof(int) : type);
            }
        }

        public void Serialize(Stream s, object[] args)
        {
            BinaryWriter writer = new BinaryWriter(s);
            for (int i = 0; i < members.Length; i++)
            {
                members[i].Write(writer, args[i]);
            }
        }

        public void Deserialize(Stream s, object[] args)
        {
            BinaryReader reader = new BinaryReader(s);
            for (int i = 0; i < members.Length; i++)
            {
                args[i] = members[i].Read(reader);
            }
        }
    }
}
