// Part of the PEXShared stand-in: the weather update of several locations in one request, the
// server's page express30_supercall.php.
//
// Request: cmd=w_super with the common units and language, n=<number of locations> and, for
// each location i, l<i> (URL-encoded): Z~<postal code>~<country>, C~<city>~<state>~<country>
// (the state is empty outside the US and Canada), or S~<resort>~<state> for a ski location.
// Reply: lines of fields separated by "~":
//   start~<number of locations>~<units of the values>
//   for each location, in the order asked, location~<i>~found~<radar: yes|no> and its items, one a
//   line, <kind>~<Field>=<value>~..., the fields named as the item's public fields: current and
//   observation (WeaCurrentLocation, the current conditions first), forecast (WeaForecastItem),
//   marine (WeaMarineForecastItem), alert (WeaWatchItem), ski (WeaSkiReportItem);
//   or location~<i>~mismatch (a city the server can't place) or location~<i>~error, and the
//   message's lines as text~<line>: for a mismatch "CITY NOT FOUND." and the candidates as
//   "City, ST, CC".
//   end
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Server.Supercall
{
	public class SupercallWeather
	{
		static readonly Dictionary<string, KeyValuePair<Type, LocationItem.CacheTypeEnum>> kinds = new Dictionary<string, KeyValuePair<Type, LocationItem.CacheTypeEnum>> {
			{ "current", Kind(typeof(WeaCurrentLocation), LocationItem.CacheTypeEnum.CurrentWeather) },
			{ "observation", Kind(typeof(WeaCurrentLocation), LocationItem.CacheTypeEnum.Observation) },
			{ "forecast", Kind(typeof(WeaForecastItem), LocationItem.CacheTypeEnum.Forecast) },
			{ "marine", Kind(typeof(WeaMarineForecastItem), LocationItem.CacheTypeEnum.Marine) },
			{ "alert", Kind(typeof(WeaWatchItem), LocationItem.CacheTypeEnum.WeatherWatch) },
			{ "ski", Kind(typeof(WeaSkiReportItem), LocationItem.CacheTypeEnum.SkiReport) } };

		static KeyValuePair<Type, LocationItem.CacheTypeEnum> Kind(Type type, LocationItem.CacheTypeEnum cache)
		{
			return new KeyValuePair<Type, LocationItem.CacheTypeEnum>(type, cache);
		}

		LocationItem item;
		public SupercallWeather(LocationItem item) { this.item = item; }
		public LocationItem Item { get { return item; } }

		/// <summary>The location as the request names it.</summary>
		public string Request
		{
			get
			{
				if (item.LocType == LocationItem.LocationTypeEnum.Ski)
					return "S~" + item.Resort + "~" + item.State;
				bool usca = item.Country == "US" || item.Country == "CA";
				if (item.UseCityState || item.PostalCode.Length == 0)
					return "C~" + item.City + "~" + (usca ? item.State : string.Empty) + "~" + item.Country;
				return "Z~" + item.PostalCode + "~" + item.Country;
			}
		}

		/// <summary>Replaces the location's data with the items of its part of the reply.</summary>
		public void Fill(List<string[]> records, bool radar, string units)
		{
			item.ClearCache(0xff);
			foreach (string[] record in records)
			{
				KeyValuePair<Type, LocationItem.CacheTypeEnum> kind;
				if (!kinds.TryGetValue(record[0], out kind))
					continue;
				object weaItem = Activator.CreateInstance(kind.Key);
				for (int i = 1; i < record.Length; i++)
				{
					int eq = record[i].IndexOf('=');
					FieldInfo field = eq > 0 ? kind.Key.GetField(record[i].Substring(0, eq)) : null;
					if (field != null)
					{
						string value = record[i].Substring(eq + 1);
						field.SetValue(weaItem, field.FieldType == typeof(int) ? (object)Utility.ParseInteger(value) : value);
					}
				}
				FieldInfo metric = kind.Key.GetField("UsesMetric");
				if (metric != null)
					metric.SetValue(weaItem, units == "Metric");
				item.AddItem(weaItem, kind.Value);
			}
			item.RadarImageAvailable = radar;
			item.Timestamp = DateTime.Now.Ticks.ToString();
		}
	}

	public class SupercallProxyServer : ProxyServerBase
	{
		List<SupercallWeather> items = new List<SupercallWeather>();
		public List<SupercallWeather> Items { get { return items; } }

		public SupercallProxyServer()
		{
			BasePage = "express30_supercall.php?";
		}

		protected override string ConstructURL()
		{
			StringBuilder sb = new StringBuilder(base.ConstructURL() + ConstructCommonURLComponents("w_super"));
			sb.Append("&n=" + items.Count);
			for (int i = 0; i < items.Count; i++)
				sb.Append("&l" + i + "=" + Utility.EncodeURL(items[i].Request));
			return sb.ToString();
		}

		/// <summary>
		/// Hands each location its part of the reply. False when there was no reply, it can't be
		/// read, or a location got an error; a city the server can't place is an answer, and leaves
		/// LastError holding the candidates. The cache is saved when any location was updated.
		/// </summary>
		public override bool ProcessResponse()
		{
			string reply = ConvertStreamToString(dataStream, true);
			dataStream = null;
			if (reply == null)
				return false;
			string[] lines = reply.Replace("\r", string.Empty).Split('\n');
			string[] start = lines[0].Split(delimiter[0]);
			if (start[0] != "start" || start.Length < 3 || Array.IndexOf(lines, "end") < 0)
			{
				LastError = "The server's reply can't be read.";
				return false;
			}
			bool ok = true, updated = false;
			List<string[]> part = new List<string[]>();
			for (int i = lines.Length - 1; i > 0; i--)
			{
				string[] fields = lines[i].Split(delimiter[0]);
				if (fields[0] != "location")
				{
					part.Insert(0, fields);
					continue;
				}
				SupercallWeather weather = items[int.Parse(fields[1])];
				if (fields[2] == "found")
				{
					weather.Fill(part, fields[3] == "yes", start[2]);
					updated = true;
				}
				else
				{
					List<string> text = new List<string>();
					foreach (string[] line in part)
						if (line[0] == "text")
							text.Add(line[1]);
					LastError = string.Join("\n", text.ToArray());
					ok &= fields[2] == "mismatch";
				}
				part.Clear();
			}
			if (updated)
			{
				WeatherCache.Instance.Updated(start[2]);
				WeatherCache.SaveToCache();
			}
			return ok;
		}
	}
}
