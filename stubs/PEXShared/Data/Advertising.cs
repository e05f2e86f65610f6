// Part of the PEXShared stand-in: the host's ad, home screen and channel tracking services. They
// fetch and send nothing: the ads are the ones in ads.txt in the data folder (none when it is
// absent), and each service keeps its own plain file there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	public delegate void AdsRefreshed(object sender);

	/// <summary>
	/// One ad, a line "Kind|ViewMore|Impressions|Clicks|Text" of ads.txt: Kind is Weather (the row
	/// at the top of the location list) or Banner (the ticker); ViewMore says whether its action
	/// asks the host for more.
	/// </summary>
	public class AdvertisingItem : ISupportGetTickerText
	{
		public string adText = string.Empty;
		string kind = string.Empty;
		bool viewMore;
		int impressions, clicks;

		public string GetTickerText() { return adText; }

		/// <summary>The ad was tapped: the click is counted, and viewMore says whether it asks for more.</summary>
		public void Action(out bool viewMore)
		{
			clicks++;
			viewMore = this.viewMore;
		}

		/// <summary>The ad was shown once more.</summary>
		public void Impression()
		{
			impressions++;
		}

		internal bool IsKind(string name)
		{
			return string.Equals(kind, name, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The ad of a line of ads.txt; null for a line that holds none.</summary>
		internal static AdvertisingItem Parse(string line)
		{
			string[] parts = line.Split(new char[] { '|' }, 5);
			if (line.StartsWith("#") || parts.Length < 5)
				return null;
			AdvertisingItem ad = new AdvertisingItem();
			ad.kind = parts[0].Trim();
			bool.TryParse(parts[1].Trim(), out ad.viewMore);
			int.TryParse(parts[2].Trim(), out ad.impressions);
			int.TryParse(parts[3].Trim(), out ad.clicks);
			ad.adText = parts[4].Trim();
			return ad;
		}

		internal string ToLine()
		{
			return string.Join("|", new string[] { kind, viewMore.ToString(), impressions.ToString(), clicks.ToString(), adText });
		}
	}

	/// <summary>
	/// The ads of ads.txt in the data folder, read at first use and again when the data folder
	/// changes. While a listener is subscribed the file is watched: when something else rewrites it
	/// (as the host does when it has fetched new ads), it is read again and AdsRefreshed is raised on
	/// the watching thread, not the UI thread.
	/// </summary>
	public class AdvertisingCache
	{
		static readonly object sync = new object();
		static readonly AdvertisingCache instance = new AdvertisingCache();
		static List<AdvertisingItem> ads;
		static string loadedFrom;
		static DateTime loadedTime;
		static int nextWeather, nextBanner;
		readonly Timer watch;

		public static AdvertisingCache Instance { get { return instance; } }
		public event AdsRefreshed AdsRefreshed;

		AdvertisingCache()
		{
			watch = new Timer(Watch, null, 1000, 1000);
		}

		static List<AdvertisingItem> Ads
		{
			get
			{
				string file = DataFolder.File("ads.txt");
				if (ads == null || loadedFrom != file)
					Load(file);
				return ads;
			}
		}

		static void Load(string file)
		{
			List<AdvertisingItem> list = new List<AdvertisingItem>();
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					AdvertisingItem ad = AdvertisingItem.Parse(line);
					if (ad != null)
						list.Add(ad);
				}
			}
			ads = list;
			loadedFrom = file;
			loadedTime = File.GetLastWriteTimeUtc(file);
			nextWeather = nextBanner = 0;
		}

		void Watch(object state)
		{
			if (AdsRefreshed == null)
				return;
			lock (sync)
			{
				if (loadedFrom == null || File.GetLastWriteTimeUtc(loadedFrom) == loadedTime)
					return;
				Load(loadedFrom);
			}
			AdsRefreshed handler = AdsRefreshed;
			if (handler != null)
				handler(this);
		}

		/// <summary>The weather ads in turn, the first again after the last; null when there is none.</summary>
		public static AdvertisingItem GetNextWeatherAd()
		{
			lock (sync)
			{
				List<AdvertisingItem> weather = Ads.FindAll(delegate(AdvertisingItem a) { return a.IsKind("Weather"); });
				return weather.Count == 0 ? null : weather[nextWeather++ % weather.Count];
			}
		}

		/// <summary>The banner ads one by one; null after the last, until ResetBannerAds.</summary>
		public static AdvertisingItem GetNextBannerAd()
		{
			lock (sync)
			{
				List<AdvertisingItem> banner = Ads.FindAll(delegate(AdvertisingItem a) { return a.IsKind("Banner"); });
				return nextBanner < banner.Count ? banner[nextBanner++] : null;
			}
		}

		public static void ResetBannerAds()
		{
			lock (sync)
				nextBanner = 0;
		}

		/// <summary>Writes the ads back with their impressions and clicks.</summary>
		public static void SaveToCache()
		{
			lock (sync)
			{
				if (Ads.Count == 0)
					return;
				List<string> lines = new List<string>();
				foreach (AdvertisingItem ad in ads)
					lines.Add(ad.ToLine());
				File.WriteAllLines(loadedFrom, lines.ToArray());
				loadedTime = File.GetLastWriteTimeUtc(loadedFrom);
			}
		}
	}

	/// <summary>
	/// The host's home screen settings, in homesettings.txt: ShowWeather (True when the home screen
	/// shows a location's weather; off when absent) and WeatherLocation (that location).
	/// </summary>
	public static class HomeSettings
	{
		static readonly KeyValueFile file = new KeyValueFile("homesettings.txt");

		public static bool ShowWeather
		{
			get
			{
				string value;
				bool show;
				return file.Values.TryGetValue("ShowWeather", out value) && bool.TryParse(value, out show) && show;
			}
		}

		public static string WeatherLocation
		{
			set { file.Values["WeatherLocation"] = value; }
		}

		public static void SaveToCache()
		{
			file.Save();
		}
	}

	/// <summary>The host's channel tracking: how often each channel did each action, as "CHANNEL.ACTION=count" lines of channels.txt.</summary>
	public static class ChannelManagement
	{
		static readonly KeyValueFile file = new KeyValueFile("channels.txt");

		public static void TrackAction(string channel, string action)
		{
			string key = channel + "." + action, value;
			int count;
			file.Values.TryGetValue(key, out value);
			int.TryParse(value, out count);
			file.Values[key] = (count + 1).ToString();
		}

		public static void SaveToCache()
		{
			file.Save();
		}
	}
}
