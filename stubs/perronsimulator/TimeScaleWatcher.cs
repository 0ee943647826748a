// Stand-in for TimeScaleWatcher of perronsimulator.Domain, the library of another program that cannot be
// had: derives the model clock's speed-up from pairs of PC and model times.
using System;

namespace perronsimulator.Domain
{
	public class TimeScaleChangedEventArgs : EventArgs
	{
		public int TimeScale { get; set; }
	}

	public class TimeScaleWatcher
	{
		public event EventHandler<TimeScaleChangedEventArgs> TimeScaleChanged;

		private DateTime _systemStart = DateTime.MinValue;
		private DateTime _modelStart;
		private int? _lastScale;

		/// <summary>
		/// Measures over at least 30 s of system time. The scale is 0 at real speed, 3 at four times
		/// as fast and -3 at a quarter speed, as ClockViewModel.KoploperTimeScale takes it.
		/// </summary>
		public void Update(DateTime systemTime, DateTime modelTime)
		{
			double seconds = (systemTime - _systemStart).TotalSeconds;
			if (seconds >= 0 && seconds < 30)
				return;

			double factor = (modelTime - _modelStart).TotalSeconds / seconds;
			bool measured = _systemStart != DateTime.MinValue && seconds > 0 && factor > 0;
			_systemStart = systemTime;
			_modelStart = modelTime;
			if (!measured)
				return;

			int scale = factor >= 1 ? (int)Math.Round(factor - 1) : -(int)Math.Round(1 / factor - 1);
			if (scale != _lastScale)
			{
				_lastScale = scale;
				Raise(new TimeScaleChangedEventArgs() { TimeScale = scale });
			}
		}

		public void Reset()
		{
			_systemStart = DateTime.MinValue;
			_lastScale = null;
			Raise(null);
		}

		private void Raise(TimeScaleChangedEventArgs e)
		{
			EventHandler<TimeScaleChangedEventArgs> handler = TimeScaleChanged;
			if (handler != null)
				handler(this, e);
		}
	}
}
