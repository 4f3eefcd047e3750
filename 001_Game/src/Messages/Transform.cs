/*
 * Converts call arguments between their runtime form and a sendable form. Ordinary arguments pass
 * through unchanged. On the sending side, a delegate argument is replaced by an event id from the
 * context's ProductEventMgr. On the receiving side, that id is registered in the ReciveEventMgr
 * and replaced by a new delegate that reports an OK result for the event when called.
 * TransformContext owns both managers and re-raises their results through its own events.
 */
using Game.IO;
using System;
using System.Collections.Generic;
using System.IO;
namespace Game.Messages
{
    public class TransformContext
    {
        private ProductEventMgr _productEvent;
        public ReciveEventMgr _reciveEvent;
        public event Action<EventMgrBase.Event, eEventResultType, object[]> onProductEventResult;
        public event Action<EventMgrBase.Event, eEventResultType, object[]> onReciveEventResult;
        /// <summary>
        /// Created on first use and subscribed once, so the manager's results are forwarded to
        /// onProductEventResult.
        /// </summary>
        public ProductEventMgr productEvent
        {
            get
            {
                if (this._productEvent == null)
                {
                    this._productEvent = new ProductEventMgr();
                    this._productEvent.onEventResult += delegate(EventMgrBase.Event _event, eEventResultType rType, object[] args)
                    {
                        if (this.onProductEventResult != null)
                        {
                            this.onProductEventResult(_event, rType, args);
                        }
                    };
                }
                return this._productEvent;
            }
        }
        /// <summary>
        /// Same lazy creation and forwarding as productEvent, raising onReciveEventResult.
        /// </summary>
        public ReciveEventMgr reciveEvent
        {
            get
            {
                if (this._reciveEvent == null)
                {
                    this._reciveEvent = new ReciveEventMgr();
                    this._reciveEvent.onEventResult += delegate(EventMgrBase.Event _event, eEventResultType rType, object[] args)
                    {
                        if (this.onReciveEventResult != null)
                        {
                            this.onReciveEventResult(_event, rType, args);
                        }
                    };
                }
                return this._reciveEvent;
            }
        }
    }
    public class OnlyCopyTrans : ITransformType
    {
        public object transe_to_run(TransformContext context, object _arg)
        {
            return _arg;
        }
        public object transe_to_seralse(TransformContext context, object resV)
        {
            return resV;
        }
    }
    public class MessageDelegateTransform : ITransformType
    {
        private MethodCallInfo.ActionInfo action;
        public MessageDelegateTransform(MethodCallInfo.ActionInfo action)
        {
            this.action = action;
        }
        /// <summary>
        /// The argument must be a boxed int id. For -1 or any other negative id no event is
        /// registered and the method receives null. Otherwise the returned delegate, when invoked,
        /// ends the event with OK and its arguments.
        /// </summary>
        public object transe_to_run(TransformContext context, object _arg)
        {
            EventMgrBase.Event @event = context.reciveEvent.AddEvent((int)_arg, this.action);
            if (@event == null)
            {
                return null;
            }
            return this.action.Create(delegate(object[] args)
            {
                @event.SetResult(eEventResultType.OK, args);
            });
        }
        /// <summary>
        /// A delegate is swapped for a new event id, and it runs with the result values only if the
        /// event ends with OK, not on timeout. Anything else, including null, is sent as -1.
        /// </summary>
        public object transe_to_seralse(TransformContext context, object resV)
        {
            Delegate del = resV as Delegate;
            if (del != null)
            {
                EventMgrBase.Event sentEvent = context.productEvent.ProductEvent(this.action);
                sentEvent.onResult += delegate(int id, eEventResultType rType, object[] objs)
                {
                    if (rType == eEventResultType.OK)
                    {
                        del.DynamicInvoke(objs);
                    }
                };
                return sentEvent.id;
            }
            return -1;
        }
    }
    public class ParamsTransformExt
    {
        /// <summary>
        /// IsSubclassOf(Delegate) holds for every delegate type, so one delegate parameter is
        /// enough to pick RunTypeParamsTransform.
        /// </summary>
        public static IParamsTransform MakeTransform(MethodCallInfo method)
        {
            bool hasDelegate = false;
            ParameterInfo[] args = method.args;
            for (int i = 0; i < args.Length; i++)
            {
                ParameterInfo parameterInfo = args[i];
                if (parameterInfo.parameterType.IsSubclassOf(typeof(Delegate)))
                {
                    hasDelegate = true;
                    break;
                }
            }
            if (!hasDelegate)
            {
                return new DirectlyParamsTransform(method);
            }
            return new RunTypeParamsTransform(method);
        }
    }
    public class RunTypeParamsTransform : IParamsTransform
    {
        private MethodCallInfo method;
        private ITransformType[] trans;
        /// <summary>
        /// Builds one transform per parameter. Each delegate parameter gets an ActionInfo numbered
        /// 0, 1, ... in parameter order together with its parameter index, and these are stored on
        /// method.actions. Example: (int, Action, string, Action&lt;int&gt;) gives copy, action 0
        /// at index 1, copy, then action 1 at index 3.
        /// </summary>
        public RunTypeParamsTransform(MethodCallInfo method)
        {
            this.method = method;
            List<MethodCallInfo.ActionInfo> actionList = null;
            this.trans = new ITransformType[method.args.Length];
            for (int i = 0; i < method.args.Length; i++)
            {
                ParameterInfo parameterInfo = method.args[i];
                if (parameterInfo.parameterType.IsSubclassOf(typeof(Delegate)))
                {
                    if (actionList == null)
                    {
                        actionList = new List<MethodCallInfo.ActionInfo>();
                    }
                    byte id = (byte)actionList.Count;
                    MethodCallInfo.ActionInfo actionInfo = new MethodCallInfo.ActionInfo(method, id, (byte)i, parameterInfo.parameterType);
                    this.trans[i] = new MessageDelegateTransform(actionInfo);
                    actionList.Add(actionInfo);
                }
                else
                {
                    this.trans[i] = new OnlyCopyTrans();
                }
            }
            if (actionList != null)
            {
                method.actions = actionList.ToArray();
            }
        }
        /// <summary>
        /// Both directions work element by element, so the argument array must not be longer than
        /// the parameter list.
        /// </summary>
        public object[] transe_to_run(TransformContext context, object[] _args)
        {
            object[] runArgs = new object[_args.Length];
            for (int i = 0; i < _args.Length; i++)
            {
                runArgs[i] = this.trans[i].transe_to_run(context, _args[i]);
            }
            return runArgs;
        }
        public object[] transe_to_seralse(TransformContext context, object[] _args)
        {
            object[] sentArgs = new object[_args.Length];
            for (int i = 0; i < _args.Length; i++)
            {
                sentArgs[i] = this.trans[i].transe_to_seralse(context, _args[i]);
            }
            return sentArgs;
        }
    }
}
