// Stand-in for TcpLogWatcher of perronsimulator.Domain, the library of another program that cannot be
// had: reads Koploper's log over TCP and reports the PC and model times that start each line.
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace perronsimulator.Domain
{
	public class TimeChangedEventArgs : EventArgs
	{
		public DateTime SystemTime { get; set; }
		public DateTime ModelTime { get; set; }
	}

	public class TcpLogWatcher
	{
		public string Server { get; private set; }
		public int Port { get; private set; }
		public event EventHandler<TimeChangedEventArgs> TimeChanged;

		private volatile bool _closed;
		private TcpClient _client;

		public TcpLogWatcher(string server, int port)
		{
			Server = server;
			Port = port;
			new Thread(Run) { IsBackground = true }.Start();
		}

		public void Close()
		{
			_closed = true;
			TcpClient client = _client;
			if (client != null)
				client.Close();
		}

		private void Run()
		{
			while (!_closed)
			{
				try
				{
					using (TcpClient client = new TcpClient())
					{
						_client = client;
						client.Connect(Server, Port);
						StreamReader reader = new StreamReader(client.GetStream());
						string line;
						while ((line = reader.ReadLine()) != null && !_closed)
							Parse(line);
					}
				}
				catch (Exception)
				{
					// The connection failed, dropped or was closed: try again unless closed.
				}
				if (!_closed)
					Thread.Sleep(3000);
			}
		}

		private void Parse(string line)
		{
			// "HH:mm:ss HH:mm:ss log text": first the PC's clock, then the model clock.
			string[] parts = line.Split(' ');
			DateTime systemTime, modelTime;
			if (parts.Length < 2 || !ParseTime(parts[0], out systemTime) || !ParseTime(parts[1], out modelTime))
				return;
			EventHandler<TimeChangedEventArgs> handler = TimeChanged;
			if (handler != null)
				handler(this, new TimeChangedEventArgs() { SystemTime = systemTime, ModelTime = modelTime });
		}

		private static bool ParseTime(string text, out DateTime time)
		{
			return DateTime.TryParseExact(text, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
		}
	}
}
