/*
 * A remote method call message that holds the target method, the wire form of the arguments and
 * the callback for the call's result. The sending side builds it with Make or Init, which turn
 * runtime arguments into sendable ones through the method's parameter transform. The receiving
 * side loads it, converts the arguments back and runs invoke. invoke may return a pooled
 * MessageCallResult carrying this call's id. Objects come from a pool, so Release resets the
 * call's state for reuse.
 */
using Game.IO;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Game.Messages
{
	public class MessageCall : MessageCallBase, IAsyncCall
	{
		public delegate void MessageEventDel(eEventResultType rType, object[] objs);
		private Action<object> mOnResult;
		private bool mHasResult;
		/// <summary>
		/// Wire-form arguments, while runParams keeps the runtime form; both start as the shared
		/// empty array.
		/// </summary>
		protected object[] mParams = ArrayPool<object>.zero;
		public object[] runParams = ArrayPool<object>.zero;
		public override void Release()
		{
			base.Release();
			this.mParams = ArrayPool<object>.zero;
			this.mOnResult = null;
			this.mHasResult = false;
			this.runParams = ArrayPool<object>.zero;
		}
		/// <summary>
		/// Builds log text such as Call id:3.Type.Name(1,abc). An id of 255 means none was
		/// assigned, and the text then begins with Call. instead.
		/// </summary>
		public override string contexInfo
		{
			get
			{
				if (this.method != null)
				{
					StringBuilder stringBuilder = new StringBuilder();
					if (this.mID != 255u)
					{
						stringBuilder.Append("Call id:");
						stringBuilder.Append(this.mID);
						stringBuilder.Append(".");
					}
					else
					{
						stringBuilder.Append("Call.");
					}
					stringBuilder.Append(this.method.remotingType.fullName);
					stringBuilder.Append(".");
					stringBuilder.Append(this.method.name);
					stringBuilder.Append("(");
					if (this.mParams != null)
					{
						bool isFirst = true;
						object[] values = this.mParams;
						for (int i = 0; i < values.Length; i++)
						{
							object param = values[i];
							if (!isFirst)
							{
								stringBuilder.Append(",");
							}
							stringBuilder.Append(param);
							isFirst = false;
						}
					}
					else
					{
						stringBuilder.Append("Params Null");
					}
					stringBuilder.Append(")");
					return stringBuilder.ToString();
				}
				return "Call Null";
			}
		}
		public Action<object> OnResult
		{
			get
			{
				return this.mOnResult;
			}
			set
			{
				this.mOnResult = value;
			}
		}
		public bool hasResult
		{
			get
			{
				return this.mHasResult;
			}
		}
		/// <summary>
		/// Keeps the caller's arguments as runParams and stores their sendable form; a null method
		/// returns false and changes nothing.
		/// </summary>
		public bool Init(TransformContext context, MethodCallInfo _method, params object[] _params)
		{
			if (_method == null)
			{
				return false;
			}
			this.runParams = _params;
			base.SetMethodCall(_method);
			this.mParams = this.method.paramsTransform.transe_to_seralse(context, _params);
			return true;
		}
		/// <summary>
		/// Resolves funName on the type first, and a missing method is logged and returns false.
		/// Null args are logged and replaced with an empty array.
		/// </summary>
		public bool Init(TransformContext context, RemotingTypeCatch remotingType, string funName, params object[] args)
		{
			MethodCallInfo methodCallInfo = remotingType.Find(funName);
			if (methodCallInfo == null)
			{
				SafeLog.LogError.Invoke("make message error! not find method[{0}.{1}] whith {2} args", new object[]
				{
					remotingType.fullName,
					funName,
					(args != null) ? args.Length : 0
				});
				return false;
			}
			if (args == null)
			{
				SafeLog.LogError.Invoke("send message {0}.{1} param nill error!", new object[]
				{
					remotingType.fullName,
					funName
				});
				args = ArrayPool<object>.zero;
			}
			this.Init(context, methodCallInfo, args);
			return true;
		}
		public bool Init(TransformContext context, Game.NetObject.IMessageSender sender, string funName, params object[] args)
		{
			return this.Init(context, sender.remotingType, funName, args);
		}
		public override MessageType GetMsgType()
		{
			return MessageType.Call;
		}
		/// <summary>
		/// Marks the call answered and passes the result's value to OnResult, or null when no
		/// result message is given.
		/// </summary>
		internal void SetResult(MessageCallResult result)
		{
			this.mHasResult = true;
			if (this.mOnResult != null)
			{
				this.mOnResult((result != null) ? result.result : null);
			}
		}
		/// <summary>
		/// On a loaded message runParams is still the empty array, so the lengths differ and the
		/// wire arguments are converted to runtime form. A call built locally with Init keeps its
		/// original objects. A null return, or a method that needs no result, yields no result
		/// message. Otherwise the pooled result carries this call's id as its result message id.
		/// </summary>
		public MessageCallResult invoke(TransformContext context, bool _isEnsure, object tatget)
		{
			if (this.runParams.Length != this.mParams.Length)
			{
				this.runParams = this.method.paramsTransform.transe_to_run(context, this.mParams);
			}
			object returnValue = this.method.Invoke(tatget, this.runParams);
			if (returnValue == null)
			{
				return null;
			}
			if (!this.method.needResult)
			{
				return null;
			}
			MessageCallResult messageCallResult = MessageAlloc.CreateMessageCallResult();
			messageCallResult.Init(this.mID, _isEnsure, this.method, returnValue);
			return messageCallResult;
		}
		/// <summary>
		/// The parameter count is checked only after writing, and a mismatch is only logged.
		/// </summary>
		protected override void SaveImp(BinaryWriter writer)
		{
			base.SaveImp(writer);
			if (this.mMethod.args.Length != this.mParams.Length)
			{
				SafeLog.LogError.Invoke("write {0}.{1} param count error!", new object[]
				{
					this.mMethod.remotingType.fullName,
					this.mMethod.name
				});
			}
		}
		/// <summary>
		/// Allocates one slot per declared parameter and lets the method's serializer fill them
		/// from the stream.
		/// </summary>
		protected override void ReadParams(Stream s)
		{
			base.ReadParams(s);
			if (this.mMethod != null)
			{
				this.mParams = new object[this.mMethod.paramCount];
				this.mMethod.inParamsSerializer.Deserialize(s, this.mParams);
				return;
			}
			this.mParams = ArrayPool<object>.zero;
		}
		/// <summary>
		/// Nothing is serialized when there are no arguments.
		/// </summary>
		protected override void WriteParams(Stream s)
		{
			base.WriteParams(s);
			if (this.mParams.Length > 0)
			{
				this.mMethod.inParamsSerializer.Serialize(s, this.mParams);
			}
		}
		/// <summary>
		/// Null args are logged and replaced with an empty array; an unknown funName is logged and
		/// gives null.
		/// </summary>
		public static MessageCall Make(TransformContext context, RemotingTypeCatch remotingType, string funName, params object[] args)
		{
			if (args == null)
			{
				SafeLog.LogError.Invoke("send message {0}.{1} param nill error!", new object[]
				{
					remotingType.fullName,
					funName
				});
				args = ArrayPool<object>.zero;
			}
			MethodCallInfo methodCallInfo = remotingType.Find(funName);
			if (methodCallInfo == null)
			{
				SafeLog.LogError.Invoke("make message error! not find method[{0}.{1}] whith {2} args", new object[]
				{
					remotingType.fullName,
					funName,
					args.Length
				});
				return null;
			}
			return MessageCall.Make(context, methodCallInfo, args);
		}
		/// <summary>
		/// A count mismatch is only logged and the message is still built. The message comes from
		/// the pool and is meant to go back through MessageAlloc.DestroyMessage.
		/// </summary>
		public static MessageCall Make(TransformContext context, MethodCallInfo method, params object[] args)
		{
			if (method == null)
			{
				SafeLog.LogError.Invoke("make message error! not find method nill whith {0} args , at:{1}", new object[]
				{
					(args != null) ? args.Length : 0,
					Environment.StackTrace
				});
				return null;
			}
			if (args == null)
			{
				SafeLog.LogError.Invoke("send message {0}.{1} param nill error!", new object[]
				{
					method.remotingType.fullName,
					method.name
				});
				args = ArrayPool<object>.zero;
			}
			if (method.paramCount != args.Length)
			{
				SafeLog.LogError.Invoke("write {0}.{1} param count error!", new object[]
				{
					method.remotingType.fullName,
					method.name
				});
			}
			MessageCall messageCall = MessageAlloc.CreateMessageCall();
			messageCall.Init(context, method, args);
			return messageCall;
		}
	}
	public static class RemotingTypeCatchExt
	{
		public static MessageCall Make(this RemotingTypeCatch remotingType, TransformContext context, string funName, params object[] args)
		{
			return MessageCall.Make(context, remotingType, funName, args);
		}
		/// <summary>
		/// Returns null when the method belongs to a different type object, compared by reference.
		/// </summary>
		public static MessageCall Make(this RemotingTypeCatch remotingType, TransformContext context, MethodCallInfo method, params object[] args)
		{
			if (!object.ReferenceEquals(remotingType, method.remotingType))
			{
				return null;
			}
			return MessageCall.Make(context, method, args);
		}
	}
}
