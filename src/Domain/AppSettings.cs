using System.IO;
using System.Xml.Serialization;

namespace StationsKlok.Domain
{
	/// <summary>
	/// The user's settings, kept as XML in the file they were loaded from.
	/// </summary>
	public class AppSettings
	{
		public ClockMode ClockType { get; set; }
		public TimeSelection TimeSelect { get; set; }
		public string ServerAddress { get; set; }
		public int ServerPort { get; set; }
		public int TimeScale { get; set; }
		public bool AutoTimeScale { get; set; }

		private string _path;

		public AppSettings()
		{
			ClockType = ClockMode.NL1;
			TimeSelect = TimeSelection.PC;
			ServerAddress = "localhost";
			ServerPort = 9000;
			AutoTimeScale = true;
		}

		/// <summary>
		/// Reads the settings from path, or gives the defaults when there is no file yet.
		/// </summary>
		public static AppSettings LoadSettings(string path)
		{
			AppSettings settings = new AppSettings();
			if (File.Exists(path))
			{
				using (FileStream stream = File.OpenRead(path))
					settings = (AppSettings)new XmlSerializer(typeof(AppSettings)).Deserialize(stream);
			}
			settings._path = path;
			return settings;
		}

		public void SaveSettings()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_path));
			using (FileStream stream = File.Create(_path))
				new XmlSerializer(typeof(AppSettings)).Serialize(stream, this);
		}
	}
}
