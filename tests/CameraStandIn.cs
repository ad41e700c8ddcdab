/*
 * Test helper that runs stubs/camera.py with python3 as a child process on a loopback port,
 * passing any extra command-line options, and kills it on Dispose. Standard output and error are
 * gathered line by line into one buffer, which is read through Log. The constructor polls every 50
 * ms until the script's ready line appears in Log or 20 seconds pass. It returns either way and
 * never throws on that timeout.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Rennonor.Tests
{
    /// <summary>
    /// Runs stubs/camera.py on a free loopback port for one test.
    /// </summary>
    sealed class CameraStandIn : IDisposable
    {
        /// <summary>
        /// Four directories above the test output directory; the script path is built from it.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();
        public readonly int Port;

        public CameraStandIn(string options = "", int port = 0)
        {
            // A port of 0 means none was given, so a free one is picked.
            Port = port != 0 ? port : FreePort();
            _process = new Process();
            _process.StartInfo = new ProcessStartInfo("python3", $"-u {Root}/stubs/camera.py --port {Port} {options}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // These handlers run on other threads while tests read Log, so both sides lock the
            // same builder.
            _process.OutputDataReceived += (s, e) => { lock (_output) { _output.AppendLine(e.Data); } };
            _process.ErrorDataReceived += (s, e) => { lock (_output) { _output.AppendLine(e.Data); } };
            _process.Start();
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!Log.Contains("camera stand-in on") && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
        }

        public string Log
        {
            get { lock (_output) { return _output.ToString(); } }
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Kills the process only if it is still running, then waits for it to end before
            // releasing it.
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
