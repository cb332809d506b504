// Starts Debian's chrony as a plain local NTP server (port 123, as root) for the test run, so that
// NISTDate, pointed here by SURVIVAL_NTP, gets network time; stops it when the run ends.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Survival.Tests
{
	public static class LocalNtp
	{
		private static Process server;

		public static void Start()
		{
			// A server that already answers, from an earlier test or the machine, is used as it
			// is.
			if (server != null || Answers())
			{
				return;
			}
			var folder = Directory.CreateTempSubdirectory("chrony").FullName;
			var config = Path.Combine(folder, "chrony.conf");
			// Command port 0 turns chrony's command socket off, and the pid and drift files stay
			// in the temporary folder.
			File.WriteAllText(config, "local stratum 10\nallow 127.0.0.1\nbindaddress 127.0.0.1\ncmdport 0\n"
				+ "pidfile " + Path.Combine(folder, "chronyd.pid") + "\ndriftfile " + Path.Combine(folder, "drift") + "\n");
			// With -d chronyd stays in the foreground, and with -x it leaves the system clock
			// alone.
			server = Process.Start(new ProcessStartInfo("/usr/sbin/chronyd", "-d -x -u root -f " + config)
			{
				RedirectStandardError = true,
				RedirectStandardOutput = true,
			});
			AppDomain.CurrentDomain.ProcessExit += (sender, args) => server.Kill();
			// Waits up to 50 tries of 100 ms, five seconds, for the first answer.
			for (var tries = 0; tries < 50 && !Answers(); tries++)
			{
				Thread.Sleep(100);
			}
		}

		private static bool Answers()
		{
			try
			{
				using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				// A 200 ms timeout makes a silent port fail fast with a SocketException.
				socket.ReceiveTimeout = 200;
				socket.Connect("localhost", 123);
				var packet = new byte[48];
				packet[0] = 0x1B;
				socket.Send(packet);
				// A full 48-byte reply means a server answered.
				return socket.Receive(packet) == 48;
			}
			catch (SocketException)
			{
				return false;
			}
		}
	}
}
