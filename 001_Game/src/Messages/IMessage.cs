/*
 * Message contract: a type tag, target method, validity flag and context text, with binary Load
 * and Save through BinaryReader and BinaryWriter.
 */
using System.IO;

namespace Game.Messages
{
    public enum MessageType
    {
        ReturnEvent = 0,
        Call,
        Return,
        SerialNumber //序列号

    }

    public interface IMessage
    {
        MessageType GetMsgType();
        MethodCallInfo method { get; }
        bool iaValidata { get; }
        string contexInfo { get; }

        void Load(BinaryReader reader);

        void Save(BinaryWriter writer);
    }
}
