/*
 * Animates a clock with its own 20 ms timer. Each tick moves _dateTime forward by the measured gap
 * times a multiplier, and the DateTime setter supplies target times. Forward jumps, and backward
 * jumps of more than 10 s, are applied at once. Smaller backward jumps only move the target, and
 * ticks stop while the clock is 1 s or more ahead of it. Seconds, Minutes and Hours give eased
 * hand positions. One lock serializes the setter and the ticks.
 */
using System;
using System.ComponentModel;
using System.Timers;

namespace StationsKlok.ViewModels
{
	public class ClockViewModel : INotifyPropertyChanged
	{
		public class TimeChangedEventArgs : EventArgs
		{
			public DateTime NewDateTime { get; set; }
		}
		public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
		public event TimeChangedEventHandler TimeChanged;

		/// <summary>
		/// Maps the scale to a speed: 0 gives 1, 3 gives 4 and -3 gives 1/4.
		/// </summary>
		public int KoploperTimeScale
		{
			set
			{
				if (value >= 0) 
					_timeMultiplier = 1 + (double) value;
				else
					_timeMultiplier = 1 / (1 - (double) value);
			}
		}

		private System.Timers.Timer _timer;
		private Domain.ClockMode _clockMode;
		private DateTime _dateTime;
		private DateTime _lastDateTimeChanged;
		private DateTime _forcedDateTime;
		private double _timeMultiplier;
		private DateTime lastTimeStamp = new DateTime();
		public Domain.ClockMode ClockMode
		{
			get { return _clockMode; }
			set
			{
				_clockMode = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ClockMode"));
			}
		}
		public DateTime DateTime
		{
			get { return _dateTime; }
			set
			{
				lock (lockObject) {
					TimeSpan delta = value - _dateTime;
					// The target is always stored, even when the jump is not applied, because the
					// tick's one-second check compares against it.
					_forcedDateTime = value;

					// wordt er te ver in de toekomst gezet, laat de klok dan `hangen` totdat de tijd daar om is.
					// Als dit niet gebeurde, zou dit de ticking zenuwachtig maken.
					if (delta.TotalSeconds >= 0 || delta.TotalSeconds < -10) 
						ProgressDateTime(delta);
				}
			}
		}

		private void ProgressDateTime(TimeSpan delta)
		{
			_dateTime += delta;

			OnTimeChanged();

			OnPropertyChanged(new PropertyChangedEventArgs("Seconds"));
			OnPropertyChanged(new PropertyChangedEventArgs("Minutes"));
			OnPropertyChanged(new PropertyChangedEventArgs("Hours"));
		}

		/// <summary>
		/// Eases the fractional part along a half cosine over the first 7/8 of each unit, then
		/// holds at the next integer. Example: 12.5 gives a shift of 0.571, a cosine value of about
		/// 0.611, and 12.611 as the result.
		/// </summary>
		private double SmoothMove(double value)
		{
			int intValue = (int)value;
			double delta = value - intValue;

			double verschuiving = Math.Min(delta * 8/7, 1);

			double cosPhase = verschuiving * Math.PI;
			double cosWaarde = (Math.Cos(Math.PI + cosPhase) + 1) / 2;

			return intValue + cosWaarde;
		}
		public double Seconds
		{
			get
 			{
				var dateTime = _dateTime;

				// Scaling by 62/60 makes the hand reach 60 at about 58.06 s; the clamp then holds
				// it at the top for the rest of the minute.
				double value = ((dateTime.Millisecond / 1000.0) + dateTime.Second) * 62 / 60;

				return Math.Min(SmoothMove(value), 60);
			}
		}
		public double Minutes
		{
			get
			{
				var dateTime = _dateTime;

				// The minute hand moves only during the first 750 ms of a minute. At 0 s 375 ms
				// past minute 0, the value is 59.5, which eases to about 59.611.
				if (dateTime.Second >= 1 || dateTime.Millisecond > 750)
					return dateTime.Minute;

				double minutes = dateTime.Minute;

				minutes = (minutes + 59) % 60;
				minutes += dateTime.Millisecond / 750.0;

				return SmoothMove(minutes);
			}
		}
		public double Hours
		{
			get
			{
				var dateTime = _dateTime;
				return dateTime.Hour + dateTime.Minute / 60.0;
			}
		}

		public ClockViewModel()
		{
			_timeMultiplier = 1;

			// 20 ms ticks with AutoReset; the timer is started in the constructor.
			_timer = new Timer() { AutoReset = true, Interval = 20 };
			_forcedDateTime = DateTime.MinValue;
			_lastDateTimeChanged = DateTime.MinValue;

			startTimer();
		}
		public void startTimer() {
			_timer.Elapsed += _timer_Elapsed;
			_timer.Enabled = true;
		}
		private object lockObject = new object();
		// note: soms komt er twee keer de tick binnen voordat de eerste verwerkt wordt
		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// 200000 ticks is used when SignalTime is not later than the last tick.
			double timestampDelta = 200000; // 20 ms
			lock (lockObject) {
				if (e.SignalTime > lastTimeStamp) {
					// The gap is clamped to 0 to one second.
					timestampDelta = Math.Max(0, Math.Min(TimeSpan.TicksPerSecond, (e.SignalTime - lastTimeStamp).Ticks));
				}
				lastTimeStamp = e.SignalTime;
			
				// Example: a multiplier of 4 and a 20 ms gap advance the clock by 80 ms.
				if ((_dateTime - _forcedDateTime).TotalMilliseconds < 1000) 
					ProgressDateTime(TimeSpan.FromTicks((long) (timestampDelta * _timeMultiplier)));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(PropertyChangedEventArgs e) {
			if (PropertyChanged != null) this.PropertyChanged(this, e);
		}
		public void OnTimeChanged() {
			// alleen event ontsteken als uur of min verandert
			if (_lastDateTimeChanged.Minute == _dateTime.Minute && _lastDateTimeChanged.Hour == _dateTime.Hour)
				return;

			// _lastDateTimeChanged starts at MinValue, so the first time whose hour and minute are
			// not 00:00 fires the event.
			_lastDateTimeChanged = _dateTime;
			if (TimeChanged != null) this.TimeChanged(this, new TimeChangedEventArgs() { NewDateTime = _dateTime });
		}
	}
}
