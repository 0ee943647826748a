/*
 * Checks that AppSettings falls back to its defaults when its file is missing, and that every
 * property written by SaveSettings is read back by LoadSettings.
 */
using System;
using System.IO;
using StationsKlok.Domain;
using Xunit;

namespace StationsKlok.Tests
{
	public class AppSettingsTests
	{
		[Fact]
		public void MissingFileGivesDefaultsAndSavedValuesComeBack()
		{
			// A fresh folder under the temp path that does not exist yet, so the first load finds
			// no file and SaveSettings must create the folder.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			string path = Path.Combine(folder, "config.xml");
			try
			{
				AppSettings settings = AppSettings.LoadSettings(path);
				Assert.Equal(TimeSelection.PC, settings.TimeSelect);
				Assert.Equal(ClockMode.NL1, settings.ClockType);
				Assert.Equal("localhost", settings.ServerAddress);
				Assert.Equal(9000, settings.ServerPort);
				// The constructor sets no TimeScale, so it stays at the int default of 0.
				Assert.Equal(0, settings.TimeScale);
				Assert.True(settings.AutoTimeScale);

				settings.ClockType = ClockMode.CH1;
				settings.TimeSelect = TimeSelection.KoploperModelTijd;
				settings.ServerAddress = "koploper-pc";
				settings.ServerPort = 1234;
				settings.TimeScale = -3;
				settings.AutoTimeScale = false;
				settings.SaveSettings();

				AppSettings loaded = AppSettings.LoadSettings(path);
				Assert.Equal(ClockMode.CH1, loaded.ClockType);
				Assert.Equal(TimeSelection.KoploperModelTijd, loaded.TimeSelect);
				Assert.Equal("koploper-pc", loaded.ServerAddress);
				Assert.Equal(1234, loaded.ServerPort);
				Assert.Equal(-3, loaded.TimeScale);
				Assert.False(loaded.AutoTimeScale);
			}
			finally
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}
	}
}
