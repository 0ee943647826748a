using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using perronsimulator.Domain;
using Xunit;

namespace StationsKlok.Tests
{
	public class KoploperTimeTests
	{
		[Fact]
		public void TcpLogWatcherRaisesTheTimesOfEachTimeLine()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			TcpLogWatcher watcher = new TcpLogWatcher("localhost", ((IPEndPoint)listener.LocalEndpoint).Port);
			List<TimeChangedEventArgs> times = new List<TimeChangedEventArgs>();
			watcher.TimeChanged += (s, e) => { lock (times) times.Add(e); };
			try
			{
				// The first line has no time pair and Parse skips it, so this connection yields
				// two events.
				Send(listener, "Koploper gestart\n12:00:01 13:30:05 trein 1\n12:00:02 13:30:09 trein 2\n");
				SpinWait.SpinUntil(() => { lock (times) return times.Count >= 2; }, 5000);
				// The connection dropped: the watcher connects again.
				Send(listener, "12:00:03 13:30:13 trein 3\n");
				SpinWait.SpinUntil(() => { lock (times) return times.Count >= 3; }, 5000);
			}
			finally
			{
				watcher.Close();
				listener.Stop();
			}

			Assert.Equal(3, times.Count);
			// TryParseExact given only a time of day fills in today's date, hence DateTime.Today
			// in the expected values.
			Assert.Equal(DateTime.Today.Add(new TimeSpan(12, 0, 1)), times[0].SystemTime);
			Assert.Equal(DateTime.Today.Add(new TimeSpan(13, 30, 5)), times[0].ModelTime);
			Assert.Equal(DateTime.Today.Add(new TimeSpan(13, 30, 9)), times[1].ModelTime);
			Assert.Equal(DateTime.Today.Add(new TimeSpan(13, 30, 13)), times[2].ModelTime);
		}

		private static void Send(TcpListener listener, string lines)
		{
			// Each call accepts one connection, writes its lines and closes it, so the second Send
			// waits for the watcher to reconnect after its 3 s pause.
			Task<TcpClient> accept = listener.AcceptTcpClientAsync();
			Assert.True(accept.Wait(10000));
			using (TcpClient client = accept.Result)
			using (StreamWriter writer = new StreamWriter(client.GetStream()))
				writer.Write(lines);
		}

		[Fact]
		public void TimeScaleWatcherMeasuresTheModelSpeedAndResets()
		{
			TimeScaleWatcher watcher = new TimeScaleWatcher();
			List<int?> scales = new List<int?>();
			watcher.TimeScaleChanged += (s, e) => scales.Add(e == null ? (int?)null : e.TimeScale);
			DateTime start = new DateTime(2000, 1, 1, 12, 0, 0);

			for (int i = 0; i <= 90; i++)
				watcher.Update(start.AddSeconds(i), start.AddSeconds(4 * i));
			watcher.Reset();
			for (int i = 0; i <= 90; i++)
				watcher.Update(start.AddSeconds(100 + i), start.AddSeconds(i / 4));

			// Factor 4 gives 3, raised once over three windows, and Reset raises null. In run two,
			// i / 4 is integer division: 7 model seconds in the first 30 s give 1 / 0.233 − 1 ≈
			// 3.3, so −3.
			Assert.Equal(new int?[] { 3, null, -3 }, scales);
		}
	}
}
