using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using StationsKlok.ViewModels;
using Xunit;

namespace StationsKlok.Tests
{
	public class ClockViewModelTests
	{
		[Fact]
		public void HandsAndTimeChangedFollowTheSetTime()
		{
			ClockViewModel clock = new ClockViewModel();
			// The timer's first tick moves the clock a whole second; later ticks move it 20 ms.
			SpinWait.SpinUntil(() => clock.DateTime.Ticks > 0, 5000);
			List<DateTime> changes = new List<DateTime>();
			clock.TimeChanged += (s, e) => changes.Add(e.NewDateTime);

			clock.DateTime = new DateTime(2000, 1, 1, 14, 30, 10);
			Assert.Equal(14.5, clock.Hours);
			Assert.Equal(30, clock.Minutes);
			Assert.Single(changes);

			clock.DateTime = new DateTime(2000, 1, 1, 14, 30, 58, 500);
			Assert.Equal(60, clock.Seconds);
			Assert.Single(changes);

			// Less than 10 s behind: ignored.
			clock.DateTime = new DateTime(2000, 1, 1, 14, 30, 50);
			Assert.True(clock.DateTime >= new DateTime(2000, 1, 1, 14, 30, 58, 500));

			clock.DateTime = new DateTime(2000, 1, 1, 14, 31, 0, 100);
			Assert.InRange(clock.Minutes, 30.001, 30.999);
			Assert.Equal(2, changes.Count);

			// More than 10 s behind: the clock goes back.
			clock.DateTime = new DateTime(2000, 1, 1, 14, 0, 0);
			Assert.Equal(14, clock.Hours);
			Assert.Equal(3, changes.Count);
		}

		[Fact]
		public void SetsRacingEachOtherAndTheTicksLoseNoUpdate()
		{
			ClockViewModel clock = new ClockViewModel();
			DateTime early = new DateTime(2000, 1, 1, 8, 0, 0), late = new DateTime(2000, 1, 1, 13, 0, 0);
			ConcurrentBag<DateTime> shown = new ConcurrentBag<DateTime>();
			clock.TimeChanged += (s, e) => shown.Add(e.NewDateTime);
			void SetInTurn()
			{
				for (int i = 0; i < 500000; i++) clock.DateTime = i % 2 == 0 ? early : late;
			}

			Thread[] setters = { new Thread(SetInTurn), new Thread(SetInTurn) };
			foreach (Thread setter in setters) setter.Start();
			foreach (Thread setter in setters) setter.Join();

			// Each time shown is one that was set, plus less than a second of ticks.
			Assert.All(shown, t => Assert.True((t >= early && t < early.AddSeconds(1)) || (t >= late && t < late.AddSeconds(1)), t.ToString("O")));
		}
	}
}
