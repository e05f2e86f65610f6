// Part of the PEXShared stand-in: the host's settings, read from a plain "Key=Value" file,
// settings.txt in the data folder. Absent keys take their defaults.
using System;
using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	public static class ExpressSettings
	{
		static readonly KeyValueFile file = new KeyValueFile("settings.txt");

		/// <summary>Forgets what was read, so the next read takes the file as it is now.</summary>
		public static void Reload()
		{
			file.Reload();
		}

		public static string Get(string key, string defaultValue)
		{
			string v;
			return file.Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			bool b;
			return bool.TryParse(Get(key, defaultValue.ToString()), out b) ? b : defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			int i;
			return int.TryParse(Get(key, defaultValue.ToString()), out i) ? i : defaultValue;
		}

		public static void Set(string key, object value)
		{
			file.Values[key] = value.ToString();
		}

		public static void Save()
		{
			file.Save();
		}

		/// <summary>"English" (F, mph, in) or "Metric" (C, kph, cm).</summary>
		public static string DefaultUnits
		{
			get { return Get("DefaultUnits", "English"); }
			set { Set("DefaultUnits", value); }
		}
		public static bool ShowToolbar
		{
			get { return GetBool("ShowToolbar", true); }
			set { Set("ShowToolbar", value); }
		}
		public static bool ShowBannerAds { get { return GetBool("ShowBannerAds", true); } }
		public static bool ShowWeatherAds { get { return GetBool("ShowWeatherAds", true); } }
		public static string ZIP { get { return Get("ZIP", string.Empty); } }
		public static string Country { get { return Get("Country", "US"); } }
		public static string CountryCode { get { return Get("CountryCode", "US"); } }
		public static string Language { get { return Get("Language", "en"); } }
		public static bool AllowAlphaNumericPostalCodes { get { return GetBool("AllowAlphaNumericPostalCodes", false); } }
		public static string ServerURL { get { return Get("ServerURL", "http://127.0.0.1:8780/"); } }
	}
}
