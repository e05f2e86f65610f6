// Part of the PEXShared stand-in: ads. (Skeleton; filled in by the ads issue.)
using PEXShared.Interfaces;

namespace PEXShared.Data
{
	public delegate void AdsRefreshed(object sender);

	public class AdvertisingItem : ISupportGetTickerText
	{
		public string adText = string.Empty;

		public string GetTickerText() { return adText; }
		public void Action(out bool viewMore) { viewMore = false; }
		public void Impression() { }
	}

	public class AdvertisingCache
	{
		static AdvertisingCache instance = new AdvertisingCache();
		public static AdvertisingCache Instance { get { return instance; } }
		public event AdsRefreshed AdsRefreshed;

		public static AdvertisingItem GetNextWeatherAd() { return null; }
		public static AdvertisingItem GetNextBannerAd() { return null; }
		public static void ResetBannerAds() { }
		public static void SaveToCache() { }
	}

	public static class HomeSettings
	{
		public static bool ShowWeather { get { return false; } }
		public static string WeatherLocation { set { } }
		public static void SaveToCache() { }
	}

	public static class ChannelManagement
	{
		public static void TrackAction(string channel, string action) { }
		public static void SaveToCache() { }
	}
}
