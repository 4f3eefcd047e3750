using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Game.Tests
{
    // stubs/GameServer run as its own process on 127.0.0.1, on free ports; key=value settings override.
    public sealed class StandInServer : IDisposable
    {
        Process mServer;
        public readonly string LoginUrl;
        public readonly int HttpPort;

        public StandInServer(params string[] settings)
        {
            HttpPort = FreePort();
            LoginUrl = "http://127.0.0.1:" + HttpPort + "/";
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe");
            string args = "\"" + exe + "\" http_port=" + HttpPort + " game_port=" + FreePort() + " battle_port=" + FreePort() + " " + string.Join(" ", settings);
            mServer = Process.Start(new ProcessStartInfo("mono", args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            mServer.OutputDataReceived += delegate { };
            mServer.ErrorDataReceived += delegate { };
            mServer.BeginOutputReadLine();
            mServer.BeginErrorReadLine();
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!Listening(HttpPort) && DateTime.Now < end)
                System.Threading.Thread.Sleep(100);
        }

        static bool Listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            mServer.Kill();
            mServer.WaitForExit();
        }
    }
}
