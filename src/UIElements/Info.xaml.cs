using System;
using System.Windows;
using System.Windows.Controls;

namespace StationsKlok.UIElements
{
	/// <summary>
	/// The info panel; its host window closes on CloseClicked.
	/// </summary>
	public partial class Info : UserControl
	{
		public event EventHandler CloseClicked;

		public Info()
		{
			InitializeComponent();
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			if (CloseClicked != null) CloseClicked(this, EventArgs.Empty);
		}
	}
}
