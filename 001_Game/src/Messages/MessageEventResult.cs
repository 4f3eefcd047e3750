/*
 * Holds a return-event message: an event id, one chosen action of a remote method, that action's
 * argument array and an ensure flag. Init fills these fields, and Release clears every field back
 * to its empty value. SaveImp writes the base data, then the event id as a 7-bit int, the action
 * index as one byte and the arguments through the action's in-parameter serializer. LoadImp reads
 * the same fields in the same order, so the two methods must change together. contexInfo turns the
 * current state into a readable string for logs.
 */
using System.IO;
using Game.IO;
using Game.Serializing;

namespace Game.Messages
{
    /// <summary>
    /// mono上面的dll不支持跨dll构造函数（视PublicSerializerLib）
    /// </summary>
    public class MessageEventResult : MessageCallBase
    {
        /// <summary>
        /// Holds the ensure flag in slot 1; isEnsure reads it and Init writes it through
        /// ByteFlageOP.
        /// </summary>
        protected byte mMessageFlags = 0;

        //! delegate id
        public int event_id;

        public MethodCallInfo.ActionInfo action = null;
        //! 传递参数
        protected object[] mParams = ArrayPool<object>.zero;

        public MessageEventResult()
        {
        }

        public bool isEnsure
        {
            get
            {
                return ByteFlageOP.GetFlag(mMessageFlags, 1);
            }
        }

        public override MessageType GetMsgType()
        {
            return MessageType.ReturnEvent;
        }

        public object[] args
        {
            get
            {
                return mParams;
            }
        }

        public override void Release()
        {
            base.Release();

            mMessageFlags = 0;
            action = null;
            mParams = ArrayPool<object>.zero;
            event_id = -1;
        }

        public void Init(int _event_id, bool _isEnsure, MethodCallInfo.ActionInfo _action, object[] _args)
        {
            // A null action only logs the stack trace and returns, so nothing is set and a later
            // SaveImp throws because action is still null.
            if (_action == null)
            {
                MyLog.LogError("MessageEventResult Init error:{0}", System.Environment.StackTrace);
                return;
            }
            action = _action;
            // Binds the base call to the action's method, which LoadImp, SaveImp and contexInfo
            // reach through method.
            SetMethodCall(_action.method);
            event_id = _event_id;

            // Stores the caller's array reference, so later changes the caller makes to that array
            // show up in this message.
            mParams = _args;

            ByteFlageOP.SetFlage(ref mMessageFlags, _isEnsure, 1);
        }

        protected override void LoadImp(BinaryReader reader, RemotingTypeCatchMgr callCatch)
        {
            base.LoadImp(reader, callCatch);

            // This read order mirrors SaveImp: event id first, then the action index byte, then
            // the parameters.
            event_id = reader.Read7BitEncodedInt();

            byte actionIndex = reader.ReadByte();
            // Rejects an index outside the method's actions; with two actions, index 2 throws.
            if (actionIndex >= method.actions.Length)
            {
                throw new System.Exception(string.Format("not find action in mMethod {0}.{1}", method.declearType.FullName, method.name));
            }
            this.action = method.actions[actionIndex];
            // Sizes the array to the serializer's member count so Deserialize has one slot for
            // each parameter.
            mParams = new object[action.mInParamsSerializer.members.Length];
            action.mInParamsSerializer.Deserialize(reader.BaseStream, mParams);
        }

        protected override void SaveImp(BinaryWriter writer)
        {
            // Checked before base.SaveImp, so a missing action throws before any byte is written.
            if (action == null)
            {
                throw new System.Exception(string.Format("not find action in mMethod {0}.{1}", method.declearType.FullName, method.name));
            }

            base.SaveImp(writer);
            writer.Write7BitEncodedInt(event_id);
            // LoadImp reads this back with ReadByte, so the written value must take exactly one
            // byte.
            writer.Write(action.index);

            action.mInParamsSerializer.Serialize(writer.BaseStream, mParams);
        }

        public override string contexInfo
        {
            get
            {
                if (method != null)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // An id of 255 counts as unset, so it is left out; otherwise the result looks
                    // like "EventResult id:3.Type.Method.0(a,b)".
                    if (mID != 255)
                    {
                        sb.Append("EventResult id:");
                        sb.Append(mID);
                        sb.Append(".");
                    }
                    else
                    {
                        sb.Append("EventResult.");
                    }

					sb.Append(method.remotingType.fullName);					
					sb.Append (".");

                    sb.Append(method.name);

                    if (action != null)
                    {
                        sb.Append(".");
						sb.Append(action.index);
                    }
                    else
                    {
                        sb.Append(".null");
                    }
                    sb.Append("(");
                    if (mParams != null)
                    {
                        // f stays true until the first value is appended, so no comma comes before
                        // it.
                        bool f = true;
                        foreach (object value in mParams)
                        {
                            if (!f)
                            {
                                sb.Append(",");
                            }
                            sb.Append(value);
                            f = false;
                        }

                    }
                    else
                    {
                        sb.Append("Params Null");
                    }
                    sb.Append(")");
                    return sb.ToString();
                }
                return "EventResult Null";
            }
        }
    }
}
