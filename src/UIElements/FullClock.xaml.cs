/*
 * Draws a station clock face and turns its hands to follow a ClockViewModel. Each property change
 * of the model is passed to the UI thread, where Update either rotates one hand or, on a ClockMode
 * change, rebuilds the face with DrawFace, which masks the mode against the feature constants.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using StationsKlok.Domain;
using StationsKlok.ViewModels;

namespace StationsKlok.UIElements
{
	/// <summary>
	/// A station clock dial whose hands follow a ClockViewModel. Its ClockMode picks the face.
	/// </summary>
	public partial class FullClock : UserControl
	{
		// Each feature of a face is shown for the modes OR-ed together here.
		private const ClockMode SecondHandModes = ClockMode.NL2 | ClockMode.NL3 | ClockMode.NL4 | ClockMode.NL5 | ClockMode.CH1 | ClockMode.IT1;
		private const ClockMode RedSecondHandModes = ClockMode.NL3 | ClockMode.NL5 | ClockMode.CH1 | ClockMode.IT1;
		private const ClockMode EndDiscModes = ClockMode.NL5 | ClockMode.CH1;
		private const ClockMode NumeralModes = ClockMode.NL4 | ClockMode.NL5 | ClockMode.IT1;

		private ClockViewModel _clock;

		public FullClock()
		{
			InitializeComponent();
		}

		public void SetClockViewModel(ClockViewModel clock)
		{
			_clock = clock;
			// PropertyChanged comes from the model's timer thread.
			_clock.PropertyChanged += (s, e) => Dispatcher.BeginInvoke(new Action(() => Update(e.PropertyName)));
		}

		private void Update(string propertyName)
		{
			switch (propertyName)
			{
				case "Hours":
					// Hours carries a fraction and can exceed 12: at 14:30 it is 14.5, and 14.5 ×
					// 30 = 435°, which draws the same as 75°.
					hourAngle.Angle = _clock.Hours * 30;
					break;
				case "Minutes":
					minuteAngle.Angle = _clock.Minutes * 6;
					break;
				case "Seconds":
					secondAngle.Angle = _clock.Seconds * 6;
					break;
				case "ClockMode":
					DrawFace(_clock.ClockMode);
					break;
			}
		}

		private void DrawFace(ClockMode mode)
		{
			// Cleared first because DrawFace runs on each mode change and would otherwise stack
			// another set of marks on the old ones.
			dial.Children.Clear();
			for (int i = 0; i < 60; i++)
			{
				bool hour = i % 5 == 0;
				if (hour && (mode & NumeralModes) != 0)
				{
					TextBlock numeral = new TextBlock() { Text = (i == 0 ? 12 : i / 5).ToString(), FontSize = 18, Width = 30, TextAlignment = TextAlignment.Center };
					double angle = i * Math.PI / 30;
					// With width 30, left 85 centres each numeral on x = 100; at i = 15 the angle
					// is π/2, giving left 163 and top 88.
					Canvas.SetLeft(numeral, 85 + 78 * Math.Sin(angle));
					Canvas.SetTop(numeral, 88 - 78 * Math.Cos(angle));
					dial.Children.Add(numeral);
				}
				else
				{
					Rectangle mark = new Rectangle() { Width = hour ? 6 : 2, Height = hour ? 20 : 7, Fill = Brushes.Black };
					Canvas.SetLeft(mark, 100 - mark.Width / 2);
					Canvas.SetTop(mark, 6);
					// The pivot is 94 below the mark's top, and with the mark at top 6 that is
					// canvas point (100, 100).
					mark.RenderTransform = new RotateTransform(i * 6, mark.Width / 2, 94);
					dial.Children.Add(mark);
				}
			}
			secondHand.Visibility = (mode & SecondHandModes) != 0 ? Visibility.Visible : Visibility.Collapsed;
			secondLine.Stroke = secondDisc.Fill = (mode & RedSecondHandModes) != 0 ? Brushes.Red : Brushes.Black;
			secondDisc.Visibility = (mode & EndDiscModes) != 0 ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
