// Part of the PEXShared stand-in: the one data folder that holds the settings and caches.
using System;
using System.IO;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// The data folder is $WEATHER_DATA when set, else a folder under the user's home. It is read
	/// at every call, so a test can point it at a fresh folder.
	/// </summary>
	public static class DataFolder
	{
		public static string Path
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("WEATHER_DATA");
				if (string.IsNullOrEmpty(dir))
					dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".weather");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string File(string name)
		{
			return System.IO.Path.Combine(Path, name);
		}
	}
}
