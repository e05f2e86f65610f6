// Part of the PEXShared stand-in: one saved location with its cached weather data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PEXShared.Data
{
	/// <summary>One cached entry, in the form the cache file stores it.</summary>
	public class CacheEntry
	{
		public int Type;
		public object Item;
	}

	[XmlInclude(typeof(WeaForecastItem)), XmlInclude(typeof(WeaMarineForecastItem)), XmlInclude(typeof(WeaCurrentLocation)),
	 XmlInclude(typeof(WeaSkiReportItem)), XmlInclude(typeof(WeaWatchItem))]
	public class LocationItem
	{
		/// <summary>Names that read the same data share one value.</summary>
		public enum CacheTypeEnum
		{
			Forecast = 0, SevenDayForecast = 0, TwoDayForecast = 0, Marine = 0, FORECAST = 0,
			Extended = 1,
			CurrentWeather = 2, Current = 2, Observation = 2,
			WeatherWatch = 3, ALERT = 3,
			SkiReport = 4, SKI_RPT = 4
		}

		public enum LocationTypeEnum { Custom = 0, WorldCityCode = 0, GPS = 1, Extended = 2, Ski = 3, SkiReportLocCode = 3 }

		Dictionary<int, ArrayList> caches = new Dictionary<int, ArrayList>();
		string timestamp = string.Empty;

		public LocationTypeEnum LocType;
		public bool UseCityState;
		public string PostalCode = string.Empty;
		public string Country = string.Empty;
		public string City = string.Empty;
		public string State = string.Empty;
		public string Resort = string.Empty;
		public bool RadarImageAvailable;
		[XmlIgnore] public System.Drawing.Image RadarImage;

		/// <summary>Set as DateTime ticks in text; read back as a local date and time.</summary>
		public string Timestamp
		{
			get
			{
				long ticks;
				if (long.TryParse(timestamp, out ticks))
					return new DateTime(ticks).ToString("M/d h:mm tt");
				return timestamp;
			}
			set { timestamp = value ?? string.Empty; }
		}

		/// <summary>The caches as the cache file stores them.</summary>
		public CacheEntry[] Caches
		{
			get
			{
				List<CacheEntry> entries = new List<CacheEntry>();
				foreach (KeyValuePair<int, ArrayList> kv in caches)
					foreach (object o in kv.Value)
					{
						CacheEntry entry = new CacheEntry();
						entry.Type = kv.Key;
						entry.Item = o;
						entries.Add(entry);
					}
				return entries.ToArray();
			}
			set
			{
				caches.Clear();
				foreach (CacheEntry entry in value)
					AddItem(entry.Item, (CacheTypeEnum)entry.Type);
			}
		}

		public string LocationDesc
		{
			get
			{
				if (LocType == LocationTypeEnum.Ski)
					return State.Length > 0 ? Resort + ", " + State : Resort;
				if (UseCityState || PostalCode.Length == 0)
				{
					bool usca = Country == "US" || Country == "CA";
					string region = usca ? State : Country;
					return region.Length > 0 ? City + ", " + region : City;
				}
				return (Country == "US" || Country.Length == 0) ? PostalCode : PostalCode + ", " + Country;
			}
		}

		public string LocTypeString
		{
			get
			{
				switch (LocType)
				{
					case LocationTypeEnum.Ski: return SharedStrings.SkiReport;
					case LocationTypeEnum.GPS: return "GPS";
					case LocationTypeEnum.Extended: return "Extended";
					default: return SharedStrings.WeatherForecast;
				}
			}
		}

		ArrayList Cache(CacheTypeEnum type)
		{
			ArrayList list;
			caches.TryGetValue((int)type, out list);
			return list;
		}

		/// <summary>Never null: a cache that holds nothing gives an empty enumerator.</summary>
		public IEnumerator GetEnumerator(CacheTypeEnum type)
		{
			ArrayList list = Cache(type);
			return (list ?? new ArrayList()).GetEnumerator();
		}

		public void AddItem(object item, CacheTypeEnum type)
		{
			if (!caches.ContainsKey((int)type))
				caches[(int)type] = new ArrayList();
			caches[(int)type].Add(item);
		}

		/// <summary>Each bit of the mask stands for one cache type: bit 1 &lt;&lt; type; 0xff clears all.</summary>
		public void ClearCache(int mask)
		{
			foreach (int type in new List<int>(caches.Keys))
				if ((mask & (1 << type)) != 0)
					caches.Remove(type);
		}

		bool Holds(CacheTypeEnum type, Type itemType)
		{
			ArrayList list = Cache(type);
			if (list != null)
				foreach (object o in list)
					if (itemType.IsInstanceOfType(o))
						return true;
			return false;
		}

		public bool CacheAvailable { get { return caches.Count > 0; } }
		public bool AlertsAvailable { get { return Holds(CacheTypeEnum.WeatherWatch, typeof(WeaWatchItem)); } }
		public bool MarineAvailable { get { return Holds(CacheTypeEnum.Marine, typeof(WeaMarineForecastItem)); } }

		/// <summary>True when the forecast for that day carries its detail values.</summary>
		public bool HasForecastDetails(DateTime date)
		{
			ArrayList list = Cache(CacheTypeEnum.Forecast);
			if (list != null)
				foreach (object o in list)
				{
					WeaForecastItem item = o as WeaForecastItem;
					if (item != null && Miscellaneous.Utility.ParseDateTime(item.Date, "MM/dd/yy").Date == date.Date &&
						(item.Humidity != "*" || item.Comfort != "*" || item.DewPoint != "*" || item.WindSpeed != "*" || item.Visibility != "*"))
						return true;
				}
			return false;
		}

		/// <summary>Copies the place, the type and the cached data.</summary>
		public void Copy(LocationItem other)
		{
			LocType = other.LocType;
			UseCityState = other.UseCityState;
			PostalCode = other.PostalCode;
			Country = other.Country;
			City = other.City;
			State = other.State;
			Resort = other.Resort;
			timestamp = other.timestamp;
			RadarImageAvailable = other.RadarImageAvailable;
			RadarImage = other.RadarImage;
			caches.Clear();
			foreach (KeyValuePair<int, ArrayList> kv in other.caches)
				caches[kv.Key] = new ArrayList(kv.Value);
		}

		/// <summary>The same place: type, postal code, city, state, country and resort, case aside.</summary>
		public bool Compare(LocationItem other)
		{
			if (other == null)
				return false;
			StringComparer c = StringComparer.OrdinalIgnoreCase;
			return LocType == other.LocType && UseCityState == other.UseCityState && c.Equals(PostalCode, other.PostalCode) &&
				c.Equals(City, other.City) && c.Equals(State, other.State) && c.Equals(Country, other.Country) && c.Equals(Resort, other.Resort);
		}

		public override string ToString()
		{
			return LocationDesc;
		}
	}
}
