// Stand-in for Koploper, the railway control program (Windows only, not to be had): sends each client
// that connects one log line a second, "HH:mm:ss HH:mm:ss text", with the PC time and a model time that
// starts at the PC time and runs at a speed-up factor.
// Use: Koploper [port, default 9000] [speed-up, such as 4 or 0.25, default 1]
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Koploper
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 9000;
			double speedUp = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 1;
			DateTime start = DateTime.Now;

			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("Koploper stand-in on port {0}, model time x{1}", port, speedUp);
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() =>
				{
					try
					{
						using (client)
						using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true })
							while (true)
							{
								DateTime now = DateTime.Now;
								DateTime model = start + TimeSpan.FromTicks((long)((now - start).Ticks * speedUp));
								writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss} {1:HH:mm:ss} tijd", now, model));
								Thread.Sleep(1000);
							}
					}
					catch (IOException)
					{
						// The client went away.
					}
				}) { IsBackground = true }.Start();
			}
		}
	}
}
