/*
 * Lets one server host several kinds of per-connection logic chosen by the client. Each accepted
 * connection gets a ServerServiceNet, which registers itself for IServerService. When UseService
 * is called with a service type and Guid, the creator registered under that type builds a
 * ServerServiceLogic. The logic is bound to the connection, stored in _logics under the Guid and
 * announced through onCreateLogic. The sink forwards Update, errors and close notices to its
 * logic, and closing either one closes the other. _logics holds at most one logic per Guid.
 */
using System;
using System.Collections.Generic;
using Game.NetObject;

namespace Game
{
    public abstract class ServerServiceLogic
    {
        /// <summary>
        /// Guards Close against repeated calls, such as the one from the sink's OnClose, which
        /// calls Close on its logic.
        /// </summary>
        bool isClosed = false;

        public ServerNetChannelSink net{get ;set;}
        /// <summary>
        /// Valid only after Create has set connectInfo.
        /// </summary>
        public Guid guid
        {
            get
            {
                return connectInfo.guid;
            }
        }

        public ConfigHelper _params { get; protected set; }

        public ConnectInfoData connectInfo { get; protected set; }
        protected ServerServiceLogic()
        {
            
        }

        public virtual void Create(ServerNetChannelSink _net,ConnectInfoData connectInfo)
        {
            this.connectInfo = connectInfo;
            this.net = _net;
            _params = new ConfigHelper(connectInfo._params);
        }

        public virtual void Update(TimeInfo t)
        {
            
        }

        /// <summary>
        /// OnClose runs before the connection is closed, so overrides still see net.
        /// </summary>
        public void Close()
        {
            if(isClosed == false)
            {
                isClosed = true;
                this.OnClose();
                if(this.net != null)
                {
                    this.net.Close();
                }
            }
        }

        public virtual void OnError(string _name, Exception e)
        {

        }
        public virtual void OnMessageError(bool isRecive, Game.Messages.IMessage msg, System.Exception e)
        {

        }
        public virtual void OnNetNotifyClose(string context, int _WaiteTime = 10)
        {

        }
        protected virtual void OnClose()
        {
        }

    }

    public class ServerService : Game.NetObject.ServerObject
    {
        class ServerServiceNet : Game.NetObject.ServerNetChannelSink , IServerService
        {
            ServerService service;
            ServerServiceLogic logic;
            public ServerServiceNet(ServerService _server,Net.IChannel channel)
                :base(_server,channel)
            {
                this.AddReciver(typeof(IServerService),this);
                service = _server;
            }

            public void UseService(string serviceType , Guid guid, Dictionary<string , string> _params)
            {
                // The old logic leaves _logics only if the map still points at it, since another
                // connection may have registered the same guid since. net is cleared before Close,
                // so closing the old logic leaves this connection open.
                if (logic != null)
                {
                    ServerServiceLogic cur;
                    if (service._logics.TryGetValue(logic.guid, out cur) && cur == logic)
                        service._logics.Remove(logic.guid);
                    logic.net = null;
                    logic.Close();
                    logic = null;
                }
                // For an unregistered service type, logic stays null and nothing more happens;
                // CreateLogic logs the error.
                logic = service.CreateLogic(serviceType);
                if (logic != null)
                {
                    ServerServiceLogic exsit;
                    // If another connection already holds this guid, its connection is closed and
                    // the map entry is then overwritten with the new logic.
                    if (service._logics.TryGetValue(guid, out exsit))
                    {
                        if (exsit.net != null)
                        {
                            exsit.net.Close();
                            MyLog.Log("Close old logic type {0},guid:{1}", exsit.GetType().FullName, guid);
                        }
                    }
                    service._logics[guid] = logic;
                    MyLog.Log("reg logic type {0},guid:{1}", logic.GetType().FullName, guid);

                    logic.Create(this, new ConnectInfoData()
                        {
                            ServiceType = serviceType,
                            guid = guid,
                            _params =_params,
                        });
                    // Create runs before onCreateLogic fires, so handlers see net and connectInfo
                    // already set.
                    service.OnCreateLogic(logic);
                }
            }

            public override void OnChannelError(Net.IChannel socket, Exception e)
            {
                base.OnChannelError(socket, e);
                SafeLog.LogError("OnChannelError ,{0},msg:{1}",logic,e.Message);
            }

            public override void Update(TimeInfo t)
            {
                base.Update(t);

                if (logic != null)
                    logic.Update(t);
            }

            protected override void OnClose()
            {
                base.OnClose();
                if (logic != null)
                {
                    if (service != null)
                    {
                        MyLog.LogWarning("remove logic {0}   {1}   {2}", logic.guid, logic.connectInfo.ServiceType,logic.GetType().FullName);
                        // Removal is by guid alone, whatever entry the map holds for it now.
                        service._logics.Remove(logic.guid);
                    }

                    logic.Close();
                    logic = null;
                }
            }

            protected override void OnError(string _name, Exception e)
            {
                base.OnError(_name, e);
                if (logic != null)
                    logic.OnError(_name, e);                
            }
            public override void OnMessageError(bool isRecive, Game.Messages.IMessage msg, System.Exception e)
            {
                base.OnMessageError(isRecive, msg, e);
                if (logic != null)
                    logic.OnMessageError(isRecive, msg, e);  
            }
            public override void NotifyClose(string context, int _WaiteTime = 10)
            {
                base.NotifyClose(context, _WaiteTime);
                if (logic != null)
                    logic.OnNetNotifyClose(context, _WaiteTime);  
            }
        }

        /// <summary>
        /// Creators are keyed by serviceType. RegCreator uses Dictionary.Add, so registering the
        /// same type twice throws ArgumentException.
        /// </summary>
        Dictionary<string, IServerServiceLogicCreator> creaters = new Dictionary<string, IServerServiceLogicCreator>();
        /// <summary>
        /// The active logic for each client-supplied guid.
        /// </summary>
        Dictionary<Guid, ServerServiceLogic> _logics = new Dictionary<Guid, ServerServiceLogic>();


        public ServerService(IArrayPool<byte> _send_pool)
            :base(_send_pool)
        {

        }

        public IEnumerable<IServerServiceLogicCreator> serviceCreaters
        {
            get
            {
                return creaters.Values;
            }
        }

        public IEnumerable<ServerServiceLogic> logics
        {
            get
            {
                return _logics.Values;
            }
        }

        public event Action<ServerServiceLogic> onCreateLogic;
        public void RegCreator(IServerServiceLogicCreator creator)
        {
            creaters.Add(creator.serviceType, creator);
            MyLog.Log("Reg Service {0}", creator.serviceType);
        }
        /// <summary>
        /// An unknown type is logged and returns null.
        /// </summary>
        public ServerServiceLogic CreateLogic(string serviceType)
        {
            IServerServiceLogicCreator creator;
            if (creaters.TryGetValue(serviceType,out creator))
            {
                var logic = creator.Create();

                return logic;
            }
            MyLog.LogError("ServerService create logic error!serviceType:{0}", serviceType);
            return null;
        }

        /// <summary>
        /// ServerObject.AcceptChannel calls this for each new connection.
        /// </summary>
        protected override ServerNetChannelSink Create(Net.IChannel channel)
        {
            var obj = new ServerServiceNet(this, channel);
            return obj;
        }

        void OnCreateLogic(ServerServiceLogic logic)
        {
            if (onCreateLogic != null)
                onCreateLogic(logic);
        }
    }
}
