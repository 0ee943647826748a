/*
 * Shows a ClockViewModel on the window and feeds it time, read from a config.xml in the user's
 * application data folder. In PC mode a one-second System.Threading.Timer supplies the time; in
 * the other modes a TcpLogWatcher's TimeChanged events do. _timeReader_TimeChanged picks real or
 * model time, passes model-time pairs to the TimeScaleWatcher, and sets the clock on the UI thread
 * through the dispatcher. ApplySettings runs once after the view model exists and again whenever
 * the settings dialog closes. The time scale comes either from the watcher's event or from the
 * fixed setting.
 */
using System;
using System.Threading;
using System.Windows;
using StationsKlok.Domain;
using StationsKlok.ViewModels;
using perronsimulator.Domain;
using System.Windows.Input;
using StationsKlok.UIElements;
using System.IO;

namespace StationsKlok
{
	/// <summary>
	/// Interaction logic for StationsKlok.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// These are dependency properties so that bindings against the window itself (DataContext
		/// is set to this) follow them; this default is read once, when the type is initialized.
		/// </summary>
		public static readonly DependencyProperty ModelTimeProperty = DependencyProperty.Register("ModelTime", typeof(DateTime), typeof(MainWindow), new PropertyMetadata(DateTime.Now));
		public DateTime ModelTime
		{
			get { return (DateTime)GetValue(ModelTimeProperty); }
			set { SetValue(ModelTimeProperty, value); }
		}

		/// <summary>
		/// Each time update adds 18 degrees, so 20 updates make one full turn.
		/// </summary>
		public static readonly DependencyProperty ClockProgressAngleProperty = DependencyProperty.Register("ClockProgressAngle", typeof(double), typeof(MainWindow), new PropertyMetadata(0.0));
		public double ClockProgressAngle
		{
			get { return (double)GetValue(ClockProgressAngleProperty); }
			set { SetValue(ClockProgressAngleProperty, value); }
		}

		public static readonly DependencyProperty TimeScaleProperty = DependencyProperty.Register("TimeScale", typeof(int), typeof(MainWindow), new PropertyMetadata(0));
		public int TimeScale
		{
			get { return (int)GetValue(TimeScaleProperty); }
			set { SetValue(TimeScaleProperty, value); }
		}

		private readonly ClockViewModel _mainClock;

		private TcpLogWatcher _timeReader;
		private System.Threading.Timer _timer;
		private AppSettings _appSettings;
		private TimeScaleWatcher _timeScaleWatcher;

		public MainWindow()
		{
			_appSettings = AppSettings.LoadSettings(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "StationsKlok", "config.xml"));
			_timeScaleWatcher = new TimeScaleWatcher();

			InitializeComponent();

			this.DataContext = this;

			// Starting from a fixed past date makes the first real time a forward jump, and
			// ClockViewModel.DateTime always applies forward jumps at once.
			_mainClock = new ClockViewModel()
			{
				DateTime = new DateTime(2000, 1, 1) // forceer een update!
			};
			this.Clock.SetClockViewModel(_mainClock);

			this.Closing += this.MainWindow_Closing;
			_timeScaleWatcher.TimeScaleChanged += TimeScaleChanged;

			// Must come after _mainClock is created, because ApplySettings writes to it.
			ApplySettings();
		}

		private void TimeScaleChanged(object sender, TimeScaleChangedEventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(delegate()
			{
				// The event's scale is used only in model-time mode; otherwise it is 0. A fixed
				// setting overrides it when AutoTimeScale is off. Example: e.TimeScale 3, auto on,
				// model time gives 3, and the clock multiplier becomes 4.
				int scale = e != null && _appSettings.TimeSelect == TimeSelection.KoploperModelTijd ? e.TimeScale : 0;

				if (!_appSettings.AutoTimeScale) 
					scale = _appSettings.TimeScale;

				this.TimeScale = scale;
				_mainClock.KoploperTimeScale = scale;
			}));
		}

		private void ApplySettings()
		{
			_mainClock.ClockMode = _appSettings.ClockType;
			// The other modes get 0, which gives the clock a multiplier of 1, i.e. real speed.
			_mainClock.KoploperTimeScale = _appSettings.TimeSelect == TimeSelection.KoploperModelTijd ? _appSettings.TimeScale : 0;

			// cleanup
			if (_timer != null)
			{
				_timer.Dispose();
				_timer = null;
			}

			// PC mode drops the reader and ticks once a second with null arguments, which
			// _timeReader_TimeChanged turns into DateTime.Now; the callback runs on a pool thread.
			if (_appSettings.TimeSelect == TimeSelection.PC)
			{
				if (_timeReader != null)
				{
					_timeReader.TimeChanged -= _timeReader_TimeChanged;
					_timeReader.Close();
					_timeReader = null;
				}
				_timer = new System.Threading.Timer((obj) => _timeReader_TimeChanged(null, null), null, 1000, 1000);
			}
			else
			{
				if (_timeReader != null)
				{
					// The reader is kept across settings changes and rebuilt only when the server
					// or port differs.
					if (_timeReader.Server != _appSettings.ServerAddress || _timeReader.Port != _appSettings.ServerPort)
					{
						_timeReader.TimeChanged -= _timeReader_TimeChanged;
						_timeReader.Close();
						_timeReader = null;
					}
				}

				if (_timeReader == null)
				{
					_timeReader = new TcpLogWatcher(_appSettings.ServerAddress, _appSettings.ServerPort);
					_timeReader.TimeChanged += _timeReader_TimeChanged;
				}
			}

			this._timeScaleWatcher.Reset();
		}

		private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A small owned window stays up while the timer and reader are closed, and is closed
			// afterwards.
			Window w = new Window();
			w.Title = "Bezig met afsluiten...";
			w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			w.WindowStyle = WindowStyle.ToolWindow;
			w.Width = 200;
			w.Height = 20;
			w.Owner = this;

			w.Show();

			if (_timer != null)
				_timer.Dispose();

			if (_timeReader != null)
				_timeReader.Close();

			w.Close();
		}

		/// <summary>
		/// In PC mode e is null; the Koploper modes ignore a null event, since they have no time to
		/// show.
		/// </summary>
		private void _timeReader_TimeChanged(object sender, TimeChangedEventArgs e)
		{
			DateTime update;

			switch (_appSettings.TimeSelect) {
				case TimeSelection.KoploperEchteTijd:
					if (e == null) return;
					update = e.SystemTime;
					break;
				case TimeSelection.KoploperModelTijd:
					if (e == null) return;
					update = e.ModelTime;
					// Only model-time mode hands both timestamps to the scale watcher.
					_timeScaleWatcher.Update(e.SystemTime, e.ModelTime);
					break;
				case TimeSelection.PC:
				default:
					update = DateTime.Now;
					break;
			}

			// The dependency properties and clock are set through the dispatcher, because timer
			// callbacks arrive off the UI thread.
			Dispatcher.BeginInvoke(new Action(delegate()
			{
				// trilt de klok (uitsluitend visueel!)
				ClockProgressAngle = (ClockProgressAngle + 18) % 360;

				_mainClock.DateTime = update;
				ModelTime = update;
			}));
		}

		private void MenuItemExit_Click(object sender, RoutedEventArgs e)
		{
			this.Cursor = Cursors.Wait;

			this.Close();
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.F11) {
				// F11 flips the menu check first, then reuses the click handler, which reads that
				// check state.
				MenuFullScreen.IsChecked = !MenuFullScreen.IsChecked;
				MenuItemFullScreen_Click(this, null);
			}
			if (e.Key == System.Windows.Input.Key.F1)
				MenuInfo_Click(this, null);
		
		}
		private void MenuItemFullScreen_Click(object sender, RoutedEventArgs e)
		{
			// Full screen removes the border, menu and status bar; leaving it restores all three.
			if (MenuFullScreen.IsChecked) {
				WindowStyle = WindowStyle.None;
				ResizeMode = ResizeMode.NoResize;
				WindowState = WindowState.Maximized;
				menuBar.Visibility = Visibility.Collapsed;
				statusbar.Visibility = Visibility.Collapsed;
			} else {
				WindowStyle = WindowStyle.SingleBorderWindow;
				ResizeMode = ResizeMode.CanResize;
				WindowState = WindowState.Normal;
				menuBar.Visibility = Visibility.Visible;
				statusbar.Visibility = Visibility.Visible;
			}
		}

		private void MenuInfo_Click(object sender, RoutedEventArgs e)
		{
			Window infoWindow = new Window();
			infoWindow.Title = "Info";
			infoWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			infoWindow.WindowStyle = WindowStyle.ToolWindow;
			infoWindow.Width = 600;
			infoWindow.Height = 400;
			infoWindow.Owner = this;

			Info info = new Info();
			// The Info control's own close event closes the modal host window.
			info.CloseClicked += (_s, _e) => infoWindow.Close();

			infoWindow.Content = info;
			infoWindow.ShowDialog();
		}
		private void MenuSettings_Click(object sender, RoutedEventArgs e)
		{
			SettingsWindow settingsWindow = new SettingsWindow(_appSettings);
			settingsWindow.Owner = this;
			settingsWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// SettingsWindow edits this same AppSettings instance, so ApplySettings on Closed sees
			// the edited values.
			settingsWindow.Closed += delegate(object s, EventArgs evt) { ApplySettings(); };
			settingsWindow.ShowDialog();
		}
	}
}
