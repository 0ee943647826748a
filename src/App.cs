using System.Windows;
using StationsKlok.UIElements;

namespace StationsKlok
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// The startup window comes from StartupUri in App.xaml.
		/// </summary>
		public App()
		{
		}
	}
}
