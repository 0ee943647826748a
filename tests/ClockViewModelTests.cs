using System;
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
	}
}
