using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace KNmPcotaBD.Tests
{
	/// <summary>
	/// Runs the stand-in application server of stubs/KNmPcotaWCF with mono on a free port of
	/// localhost and keeps the lines it prints.
	/// </summary>
	public class StandIn : IDisposable
	{
		public readonly int Port;
		readonly List<string> lines = new List<string>();
		Process process;

		public StandIn() {
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Start();
		}

		public string Server => "localhost:" + Port;

		public string[] Lines {
			get { lock (lines) { return lines.ToArray(); } }
		}

		public bool WaitFor(string line) {
			for (int i = 0; i < 100; i++) {
				if (Lines.Contains(line)) {
					return true;
				}
				Thread.Sleep(100);
			}
			return false;
		}

		void Start() {
			// With a base directory like tests/bin/Debug/<framework>/, the parent's name is the
			// build configuration, and four levels up is the folder that holds stubs.
			string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
			string exe = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/KNmPcotaWCF/bin", configuration, "net48/KNmPcotaWCF.exe"));
			lock (lines) { lines.Clear(); }
			process = new Process { StartInfo = new ProcessStartInfo("mono", $"\"{exe}\" net.tcp://localhost:{Port}/KNmPcotaWCF") { RedirectStandardOutput = true } };
			process.OutputDataReceived += (sender, e) => { if (e.Data != null) { lock (lines) { lines.Add(e.Data); } } };
			process.Start();
			process.BeginOutputReadLine();
			for (int i = 0; i < 300 && !Lines.Any(l => l.StartsWith("Listening on")); i++) {
				Thread.Sleep(100);
			}
		}

		public void Restart() {
			Dispose();
			Start();
		}

		public void Dispose() {
			process.Kill();
			process.WaitForExit();
		}
	}
}
