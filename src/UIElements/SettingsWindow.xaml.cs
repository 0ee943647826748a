/*
 * Lets the user edit an AppSettings object in place through data binding on innerGrid, and saves
 * it when the window closes. It also offers the enum values that the selection lists bind to.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using StationsKlok.Domain;
using StationsKlok.Properties;

namespace StationsKlok.UIElements
{
	public partial class SettingsWindow : Window
	{
		private AppSettings _settings;

		public SettingsWindow() : this(new AppSettings())
		{
		}
		public SettingsWindow(AppSettings settings)
		{
			InitializeComponent();

			_settings = settings;
			innerGrid.DataContext = _settings;

			// Saving is hooked to Closing, so it happens however the window is closed.
			this.Closing += delegate(object s, CancelEventArgs e) { _settings.SaveSettings(); };
		}

		public System.Collections.Generic.IEnumerable<ClockMode> ClockModeEnumValues
		{
			get { return Enum.GetValues(typeof(ClockMode)).Cast<ClockMode>(); }
		}
		public System.Collections.Generic.IEnumerable<TimeSelection> TimeSelectionEnumValues
		{
			get { return Enum.GetValues(typeof(TimeSelection)).Cast<TimeSelection>(); }
		}
		private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
		}
	}
}
