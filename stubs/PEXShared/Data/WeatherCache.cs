// Part of the PEXShared stand-in: the saved locations and their weather, kept in
// weathercache.xml in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using PEXShared.Miscellaneous;
using PEXShared.Server.Supercall;

namespace PEXShared.Data
{
	public class WeatherCache
	{
		static WeatherCache instance;
		static string loadedFrom;

		List<LocationItem> items = new List<LocationItem>();

		public List<LocationItem> Items { get { return items; } }
		/// <summary>The units of the last update.</summary>
		public string DefaultUnits = string.Empty;
		/// <summary>DateTime.MinValue until the first update.</summary>
		public DateTime DateLastUpdated = DateTime.MinValue;

		static string FileName { get { return DataFolder.File("weathercache.xml"); } }

		/// <summary>Loaded from the data folder at first use, and again when that folder changes.</summary>
		public static WeatherCache Instance
		{
			get
			{
				string file = FileName;
				if (instance == null || loadedFrom != file)
				{
					loadedFrom = file;
					instance = new WeatherCache();
					if (File.Exists(file))
					{
						using (Stream s = File.OpenRead(file))
							instance = (WeatherCache)new XmlSerializer(typeof(WeatherCache)).Deserialize(s);
					}
				}
				return instance;
			}
		}

		public int AddItem(LocationItem item)
		{
			items.Add(item);
			return items.Count - 1;
		}

		public bool RemoveItem(LocationItem item)
		{
			return items.Remove(item);
		}

		/// <summary>A location was changed in place: the cache file is written at once.</summary>
		public void SetDirty()
		{
			SaveToCache();
		}

		/// <summary>Queues every saved location for the next weather update.</summary>
		public void UpdateAll(SupercallProxyServer proxyServer)
		{
			foreach (LocationItem item in items)
				proxyServer.Items.Add(new SupercallWeather(item));
		}

		/// <summary>Records a finished update in the given units.</summary>
		public void Updated(string units)
		{
			DefaultUnits = units;
			DateLastUpdated = DateTime.Now;
		}

		public static void SaveToCache()
		{
			WeatherCache cache = Instance;
			using (Stream s = File.Create(FileName))
				new XmlSerializer(typeof(WeatherCache)).Serialize(s, cache);
		}
	}
}
