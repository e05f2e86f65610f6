// Part of the PEXShared stand-in: the one data folder that holds the settings and caches, and the
// plain "Key=Value" files kept there.
using System;
using System.Collections.Generic;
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

	/// <summary>A plain "Key=Value" file in the data folder, read at first use and again when the data folder changes.</summary>
	class KeyValueFile
	{
		readonly string name;
		Dictionary<string, string> values;
		string loadedFrom;

		public KeyValueFile(string name)
		{
			this.name = name;
		}

		public Dictionary<string, string> Values
		{
			get
			{
				string file = DataFolder.File(name);
				if (values == null || loadedFrom != file)
				{
					values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					loadedFrom = file;
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							int eq = line.IndexOf('=');
							if (eq > 0 && !line.StartsWith("#"))
								values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
						}
					}
				}
				return values;
			}
		}

		/// <summary>Forgets what was read, so the next read takes the file as it is now.</summary>
		public void Reload()
		{
			values = null;
		}

		public void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(loadedFrom, lines.ToArray());
		}
	}
}
