/*
 * Runs a TCP server that listens on both the IPv4 and IPv6 wildcard addresses of one port. Each
 * accepted connection goes to a sink built by the subclass's Create. Start builds the two
 * listeners and hooks their accept, error and dispose events. AcceptChannel stores the new sink in
 * the channel's data and adds it to nets through threadLogic, which here is MainLogic.singleton.
 * Update runs the base update, then lets each listener remove its finished channels, and Stop
 * closes the sinks before the listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Game.Net;
using Game.Net.Tcp;
using Game.Messages;

namespace Game.NetObject
{
    public abstract class ServerObject : BaseServerObject , IDisposable
    {
        protected int mPort;
        public string name;

        /// <summary>
        /// Builds the sink for a newly accepted channel; AcceptChannel calls it.
        /// </summary>
        protected abstract ServerNetChannelSink Create(IChannel channel);

        protected List<TcpServerChannel> mServers = new List<TcpServerChannel>();

        public ServerObject(IArrayPool<byte> _send_pool)
            :base(_send_pool, MainLogic.singleton)
        {
            
        }

        /// <summary>
        /// Both listeners share the port and bExclusiveAddressUse, and their factory delegates
        /// route received messages to ChannelRecive. If either constructor throws, the error is
        /// logged and rethrown, and a listener already added stays in mServers for Stop to shut
        /// down.
        /// </summary>
        public virtual void Start(string _name ,int port ,bool bExclusiveAddressUse=true)
        {
            try
            {
                mPort = port;
                this.name = _name;
                Console.WriteLine("Server Start {0} Port:{1}", name, port);
                MyLog.Log("Server Start {0} Port:{1}", name, port);
                mServers.Add(new Game.Net.Tcp.TcpServerChannel(System.Net.IPAddress.Any, port, delegate
                {
                    ChannelSink sink = new ChannelSink(ChannelRecive);
                    return sink;
                },bExclusiveAddressUse));

                mServers.Add(new Game.Net.Tcp.TcpServerChannel(System.Net.IPAddress.IPv6Any, port, delegate
                  {
                      ChannelSink sink = new ChannelSink(ChannelRecive);
                      return sink;
                  }, bExclusiveAddressUse));

                foreach (var serv in mServers)
                {
                    serv.AcceptChannel += AcceptChannel;
                    serv.ChannelError += ChannelError;
                    serv.ChannelDispose += ChannelDispose;
                }
            }
            catch (Exception e)
            {
                SafeLog.LogError("Start {0} port:{1},Error!msg:{2}", this, port, e);
                throw;
            }
        }

        /// <summary>
        /// Each listener's Stop is wrapped separately, so one failure doesn't keep the rest from
        /// stopping.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            foreach (var server in mServers)
            {
                try
                {
                    if (server != null)
                    {
                        MyLog.Log("Server Stop Port:{0}", mPort);
                        server.Stop();
                        MyLog.Log("Server Stop Port:{0} end", mPort);
                    }
                }
                catch (System.Exception ex)
                {
                    MyLog.Log("Server Stop Port:{0} end , error:{1}", mPort, ex);
                }
            }
            mServers.Clear();
        }

        public void Dispose()
        {
            this.Stop();
        }

        void AcceptChannel(IChannel socket)
        {
            var chanel = Create(socket);
            // ChannelRecive and ChannelDispose read the sink back from socket.data.
            socket.data = chanel;
            // Only the addition to nets is deferred; the sink already exists and is attached to
            // the channel.
            this.threadLogic.AddRun(delegate()
            {
                this.nets.Add(chanel);
            });
        }

        /// <summary>
        /// Unlike Stop, this closes no sinks and leaves mServers in place.
        /// </summary>
        public void StopListening()
        {
            foreach (var server in mServers)
            {
                try
                {
                    if (server != null)
                    {
                        MyLog.Log("Server Stop Port:{0}", mPort);
                        server.StopListening();
                        MyLog.Log("Server Stop Port:{0} end", mPort);
                    }
                }
                catch (System.Exception ex)
                {
                    MyLog.Log("Server Stop Port:{0} end , error:{1}", mPort, ex);
                }
            }
        }

        void ChannelError(IChannel socket, Exception e)
        {
            SafeLog.Log("[{0}]error:{1}\n{2}",socket!=null?socket.remoteIP:"ip=null",e.Message, e.StackTrace);
        }

        /// <summary>
        /// A listener error here is logged and doesn't stop the loop over the others.
        /// </summary>
        public override void Update(TimeInfo t)
        {
            base.Update(t);

            foreach (var serv in mServers)
            {
                try
                {
                    if (serv != null)
                    {
                        serv.UpdateRemoveChannels();
                    }
                }
                catch (System.Exception ex)
                {
                    MyLog.Log("Server Stop Port:{0} end , error:{1}", mPort, ex);
                }
            }

        }

        /// <summary>
        /// ProcessReciveMessages destroys, unhandled, any message for a sink whose hasShutdownReciv
        /// is set.
        /// </summary>
        public void ShutdownReciv()
        {
            foreach (var item in this.nets)
            {
                item.ShutdownReciv();
            }
        }
    }
}
