using System;
using System.Linq.Expressions;
using System.Reflection;
using Game.Serializing;

namespace Game.Messages
{
    /// <summary>
    /// One [MsgMethod] method of a remoting interface: its wire id, how its arguments and result
    /// are written, and how it is invoked on a receiver.
    /// </summary>
    public class MethodCallInfo
    {
        /// <summary>
        /// A delegate parameter of the method: the peer answers it with a MessageEventResult
        /// carrying the delegate's arguments.
        /// </summary>
        public class ActionInfo
        {
            public readonly MethodCallInfo method;
            public readonly byte index;
            public readonly byte argIndex;
            public readonly Type delegateType;
            public readonly ParamsSerializer mInParamsSerializer;

            public ActionInfo(MethodCallInfo m, byte index, byte argIndex, Type delegateType)
            {
                this.method = m;
                this.index = index;
                this.argIndex = argIndex;
                this.delegateType = delegateType;
                mInParamsSerializer = new ParamsSerializer(delegateType.GetMethod("Invoke").GetParameters());
            }

            //! makes a delegate of delegateType that hands its arguments to onInvoke
            public Delegate Create(Action<object[]> onInvoke)
            {
                System.Reflection.ParameterInfo[] infos = delegateType.GetMethod("Invoke").GetParameters();
                ParameterExpression[] ps = new ParameterExpression[infos.Length];
                Expression[] boxed = new Expression[infos.Length];
                for (int i = 0; i < infos.Length; i++)
                {
                    ps[i] = Expression.Parameter(infos[i].ParameterType, infos[i].Name);
                    boxed[i] = Expression.Convert(ps[i], typeof(object));
                }
                Expression body = Expression.Invoke(Expression.Constant(onInvoke), Expression.NewArrayInit(typeof(object), boxed));
                return Expression.Lambda(delegateType, body, ps).Compile();
            }
        }

        private MethodInfo mInfo;
        private ThreadSafeInt mReciveSize = ThreadSafeInt.make();
        private ThreadSafeInt mWriteSize = ThreadSafeInt.make();

        public readonly RemotingTypeCatch remotingType;
        public readonly string name;
        public readonly ParameterInfo[] args;
        public readonly int paramCount;
        public readonly Type declearType;
        public readonly RemotingTypeCatch.Key id;
        public readonly bool needResult;
        public readonly ParamsSerializer inParamsSerializer;
        public readonly ValueSerializer returnTypeSerializer;
        public readonly IParamsTransform paramsTransform;
        public ActionInfo[] actions = new ActionInfo[0];

        public MethodCallInfo(RemotingTypeCatch _remotingType, MethodInfo info, ushort methodID)
        {
            mInfo = info;
            remotingType = _remotingType;
            name = info.Name;
            declearType = info.DeclaringType;
            id.mTypeKey = _remotingType.id;
            id.mMethodKey = methodID;

            System.Reflection.ParameterInfo[] infos = info.GetParameters();
            args = new ParameterInfo[infos.Length];
            for (int i = 0; i < infos.Length; i++)
            {
                args[i] = new ParameterInfo(infos[i]);
            }
            paramCount = args.Length;
            inParamsSerializer = new ParamsSerializer(infos);

            needResult = info.ReturnType != typeof(void);
            if (needResult)
            {
                returnTypeSerializer = ValueSerializer.Get(info.ReturnType);
            }
            paramsTransform = ParamsTransformExt.MakeTransform(this);
        }

        public object Invoke(object target, object[] args)
        {
            return mInfo.Invoke(target, args);
        }

        public void AddReciveSize(long size)
        {
            mReciveSize.Add(size);
        }

        public void AddWriteSize(long size)
        {
            mWriteSize.Add(size);
        }
    }
}
