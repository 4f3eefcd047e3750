using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Game.Tests
{
    // stubs/GameServer run as its own process on 127.0.0.1, on free ports; key=value settings override.
    public sealed class StandInServer : IDisposable
    {
        Process mServer;
        /// <summary>
        /// Written from the process's error-reading thread, so each append takes the lock; Dispose
        /// puts the text into its exception message.
        /// </summary>
        readonly StringBuilder mErrors = new StringBuilder();
        public readonly string LoginUrl;
        public readonly int HttpPort;

        public StandInServer(params string[] settings)
        {
            // a port found free may be taken again before the server binds it: the server then exits, and starts again on others
            for (int tries = 0; tries < 3 && (mServer == null || mServer.HasExited); tries++)
            {
                HttpPort = FreePort();
                LoginUrl = "http://127.0.0.1:" + HttpPort + "/";
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe");
                string args = "\"" + exe + "\" http_port=" + HttpPort + " game_port=" + FreePort() + " battle_port=" + FreePort() + " " + string.Join(" ", settings);
                // Both output streams are redirected so the handlers below can watch for readiness
                // and gather errors; UseShellExecute must be false for redirection.
                mServer = Process.Start(new ProcessStartInfo("mono", args)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                });
                ManualResetEvent started = new ManualResetEvent(false);
                // e.Data is null once the stream closes, so the null check comes before
                // StartsWith.
                mServer.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("stand-in login")) started.Set(); };
                mServer.ErrorDataReceived += (s, e) => { lock (mErrors) mErrors.AppendLine(e.Data); };
                mServer.BeginOutputReadLine();
                mServer.BeginErrorReadLine();
                DateTime end = DateTime.Now.AddSeconds(20);
                // Polls in 100 ms steps for up to 20 s and stops early if the process exits; an
                // exit sends the outer loop to another try. When 20 s pass with the process still
                // running, the constructor returns without an error.
                while (!started.WaitOne(100) && !mServer.HasExited && DateTime.Now < end)
                {
                }
            }
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick a free port; the listener is stopped at once so the
        /// server can bind that number.
        /// </summary>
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
            // A server that died during the test is reported here with its error output rather
            // than failing on Kill.
            if (mServer.HasExited)
                throw new InvalidOperationException("the stand-in server exited: " + mErrors);
            mServer.Kill();
            mServer.WaitForExit();
        }
    }
}
