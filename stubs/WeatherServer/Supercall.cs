// Part of the weather server stand-in: the page express30_supercall.php, the weather update of
// several locations in one request. The request and reply formats are described in the client's
// stubs/PEXShared/Server/Supercall/Supercall.cs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace WeatherServer
{
	/// <summary>One reply line: the kind of item, then Field=value pairs.</summary>
	public class Record
	{
		readonly StringBuilder line;

		public Record(string kind)
		{
			line = new StringBuilder(kind);
		}

		public Record Set(string field, object value)
		{
			line.Append('~').Append(field).Append('=').Append(Convert.ToString(value, CultureInfo.InvariantCulture).Replace('~', '-').Replace('\n', ' '));
			return this;
		}

		public override string ToString()
		{
			return line + "\n";
		}
	}

	public class Supercall
	{
		readonly Atlas atlas;

		public Supercall(Atlas atlas)
		{
			this.atlas = atlas;
		}

		public Reply Answer(NameValueCollection query)
		{
			int count;
			string units = query["units"];
			if (query["cmd"] != "w_super" || !int.TryParse(query["n"], out count))
				return Reply.Text("BAD REQUEST.", 400);
			if (units != "English" && units != "Metric")
				return Reply.Text("UNKNOWN UNITS.", 400);
			Units u = new Units(units == "Metric");
			DateTime now = DateTime.Now;
			StringBuilder reply = new StringBuilder("start~" + count + "~" + units + "\n");
			for (int i = 0; i < count; i++)
				reply.Append("location~" + i + Location((query["l" + i] ?? string.Empty).Split('~'), u, now));
			reply.Append("end\n");
			return Reply.Text(reply.ToString());
		}

		/// <summary>The rest of the location's line and its items.</summary>
		string Location(string[] loc, Units u, DateTime now)
		{
			Place place;
			List<Place> candidates = new List<Place>();
			if (loc[0] == "S" && loc.Length == 3)
			{
				Resort resort = atlas.FindResort(loc[1], loc[2]);
				if (resort == null)
					return "~error\ntext~RESORT " + loc[1] + " NOT FOUND.\n";
				Record ski = new Record("ski");
				foreach (string[] field in SkiReport(resort, u, now))
					ski.Set(field[0], field[1]);
				return "~found~no\n" + ski;
			}
			if (loc[0] == "Z" && loc.Length == 3)
				place = atlas.FindPostalCode(loc[1], loc[2]);
			else if (loc[0] == "C" && loc.Length == 4)
				place = atlas.FindCity(loc[1], loc[2], loc[3], candidates);
			else
				return "~error\ntext~BAD LOCATION.\n";
			if (place == null && loc[0] == "Z")
				return "~error\ntext~POSTAL CODE " + loc[1] + " NOT FOUND.\n";
			if (place == null)
			{
				string text = "~mismatch\ntext~CITY NOT FOUND.\n";
				foreach (Place p in candidates)
					text += "text~" + p + "\n";
				return text;
			}
			return "~found~" + (place.Radar ? "yes" : "no") + "\n" + Weather(place, u, now);
		}

		static string Weather(Place place, Units u, DateTime now)
		{
			StringBuilder items = new StringBuilder();
			Day[] days = new Day[8];
			for (int d = 0; d < days.Length; d++)
				days[d] = new Day(place, now.AddDays(d));
			string tendency = days[1].Pressure > days[0].Pressure + 2 ? "Rising" : days[1].Pressure < days[0].Pressure - 2 ? "Falling" : "Steady";
			string region = place.Country == "US" || place.Country == "CA" ? place.State : place.Country;
			items.Append(Conditions("current", place.City + ", " + region, days[0], now, null, u, tendency));
			foreach (string[] airport in place.Airports)
				items.Append(Conditions("observation", airport[1] + " (" + airport[0] + ")", days[0], now, Day.Random(airport[0], now), u, tendency));
			for (int d = 0; d < 7; d++)
				items.Append(Forecast(days[d], d < 2, place.Latitude, u));
			if (place.MarineZone.Length > 0)
				for (int i = 0; i < 4; i++)
					items.Append(Marine(place, days[i / 2], i % 2 == 0 ? "Day" : "Night", u));
			DateTime issued = now.Date.AddHours(now.Hour);
			foreach (string[] alert in place.Alerts)
				items.Append(new Record("alert").Set("Title", alert[0]).Set("IssuingOffice", alert[1]).Set("Description", alert[2])
					.Set("IssueTime", issued.ToString("h:mm tt ddd MMM d", CultureInfo.InvariantCulture))
					.Set("ExpirationTime", issued.AddHours(24).ToString("h:mm tt ddd MMM d", CultureInfo.InvariantCulture)));
			return items.ToString();
		}

		/// <summary>Conditions now; an airport's differ a little from the place's, by its own numbers.</summary>
		static Record Conditions(string kind, string name, Day day, DateTime now, Random random, Units u, string tendency)
		{
			Func<double, double> off = scale => random == null ? 0 : (random.NextDouble() - 0.5) * scale;
			double t = day.Temperature(now.Hour) + off(3);
			double humidity = Math.Max(10, Math.Min(100, day.Humidity + off(10)));
			double wind = Math.Max(0, day.Wind + off(8));
			return new Record(kind).Set("Image", day.Icon).Set("Name", name).Set("Description", day.Sky)
				.Set("Temperature", u.Temperature(t)).Set("WindSpeed", u.Speed(wind)).Set("WindDirection", day.WindDirection)
				.Set("Humidity", Math.Round(humidity)).Set("ComfortLevel", u.Temperature(Day.FeelsLike(t, humidity, wind)))
				.Set("DewPoint", u.Temperature(Day.DewPoint(t, humidity))).Set("Visibility", u.Distance(day.Visibility))
				.Set("BarometricPressure", u.Pressure(day.Pressure + off(2))).Set("BarometricTendency", tendency);
		}

		/// <summary>A forecast day; the detail values only for the first two days.</summary>
		static Record Forecast(Day day, bool details, double latitude, Units u)
		{
			string name = day.Date.DayOfWeek.ToString();
			Record r = new Record("forecast").Set("Image", day.Icon).Set("Date", day.Date.ToString("MM/dd/yy", CultureInfo.InvariantCulture))
				.Set("DayOfWeek", name).Set("DayOfWeekAbbr", name.Substring(0, 3)).Set("Description", day.Sky)
				.Set("HighTemp", u.Temperature(day.High)).Set("LowTemp", u.Temperature(day.Low)).Set("Precip_Probability", day.Chance);
			if (day.Precipitation > 0)
				r.Set(day.Snow ? "Snowfall" : "Rainfall", u.Rain(day.Snow ? day.Precipitation * 10 : day.Precipitation));
			if (details)
			{
				int uv = day.UVIndex(latitude);
				r.Set("Humidity", Math.Round(day.Humidity)).Set("Comfort", u.Temperature(Day.FeelsLike(day.High, day.Humidity, day.Wind)))
					.Set("DewPoint", u.Temperature(Day.DewPoint(day.High, day.Humidity))).Set("WindSpeed", u.Speed(day.Wind))
					.Set("WindDirection", day.WindDirection).Set("Visibility", u.Distance(day.Visibility))
					.Set("UV_Index", uv).Set("UV_Description", Day.UVDescription(uv));
			}
			return r;
		}

		/// <summary>The seas off a coastal place: the waves grow with the wind over the water.</summary>
		static Record Marine(Place place, Day day, string segment, Units u)
		{
			Random random = Day.Random(place.MarineZone + segment, day.Date);
			double wind = day.Wind * (segment == "Day" ? 1.2 : 0.9) + random.NextDouble() * 5;
			double wave = 0.2 + wind / 30;
			string speed = u.Metric ? " kph" : " mph", height = " " + u.HeightUnit, name = day.Date.DayOfWeek.ToString();
			string swell = new string[] { "E", "SE", "S", "SW" }[random.Next(4)];
			return new Record("marine").Set("WaveImage", 1 + Math.Min(3, (int)(wave / 0.6)))
				.Set("Date", day.Date.ToString("MM/dd/yy", CultureInfo.InvariantCulture)).Set("DayOfWeek", name).Set("DayOfWeekAbbr", name.Substring(0, 3))
				.Set("DaySegment", segment).Set("DaySegmentAbbr", segment.Substring(0, 1))
				.Set("WindDescription", day.WindDirection + " winds " + u.Speed(wind * 0.8) + " to " + u.Speed(wind * 1.2) + speed)
				.Set("WindSpeed", u.Speed(wind)).Set("WindDirection", day.WindDirection)
				.Set("SeaState", wave < 0.5 ? "Smooth" : wave < 1.25 ? "Slight chop" : wave < 2.5 ? "Moderate chop" : "Rough")
				.Set("WaveDescription", "Waves " + u.Height(wave * 0.7) + " to " + u.Height(wave * 1.3) + height)
				.Set("SurfDescription", u.Height(wave * 0.5) + " to " + u.Height(wave) + height).Set("WaveHeight", u.Height(wave))
				.Set("MeanWaveDirection", swell).Set("MeanWavePeriod", (int)(4 + wave * 3))
				.Set("WindWaveDirection", day.WindDirection).Set("WindWavePeriod", (int)(2 + wave * 2))
				.Set("PeakWaveDirection", swell).Set("PeakWavePeriod", (int)(6 + wave * 4));
		}

		/// <summary>
		/// The resort's report today, as field name and value in the order of WeaSkiReportItem's
		/// fields: the snow of the last days, and how much is open at this time of the season.
		/// </summary>
		public static List<string[]> SkiReport(Resort resort, Units u, DateTime now)
		{
			Place place = resort.Place;
			double snow24 = 0, snow72 = 0;
			for (int d = 0; d < 3; d++)
			{
				Day day = new Day(place, now.AddDays(-d));
				double snow = day.Snow ? day.Precipitation : 0;
				snow72 += snow;
				if (d == 0)
					snow24 = snow;
			}
			double winter = Math.Max(0, Math.Cos(2 * Math.PI * (now.DayOfYear - 15) / 365.25));
			double open = Math.Min(1, winter * 1.5);
			int percent = (int)Math.Round(100 * open), trails = (int)Math.Round(resort.Trails * open);
			string[] fields = {
				"ResortCode", resort.Code, "Name", resort.Name, "State_CC", resort.State,
				"NewSnowMinimum", u.Snow(snow24), "NewSnowMaximum", u.Snow(snow72),
				"SurfaceCondition", open == 0 ? "" : snow24 >= 5 ? "Powder" : snow72 >= 5 ? "Packed Powder" : "Machine Groomed",
				"BaseMinimum", u.Snow(resort.BaseSnow * open), "BaseMaximum", u.Snow(resort.BaseSnow),
				"NumberOfOpenLifts", Math.Round(resort.Lifts * open).ToString(), "NumberOfOpenTrails", trails.ToString(),
				"SnowMaking", open > 0 && new Day(place, now).High < 0 ? "YES" : "NO", "NightSkiing", resort.NightSkiing && open > 0 ? "YES" : "NO",
				"Grooming", (trails / 3).ToString(), "SkiableMiles", (trails * 4 / 10).ToString(),
				"SkiableAcres", Math.Round(resort.Acres * open).ToString(), "PercentOpen", percent.ToString(),
				"CrossCountry", resort.CrossCountry && open > 0 ? "YES" : "NO", "SnowBoarding", resort.Snowboarding && open > 0 ? "YES" : "NO",
				"Hours", resort.Hours, "OperatingStatus", open > 0 ? "This Resort is Open" : "Closed for the season",
				"ProjectedOperations", "WINTER ONLY", "SnowComments", snow24 > 0 ? u.Snow(snow24) + (u.Metric ? " cm" : " in") + " of new snow in the last 24 hours." : "",
				"Comments", resort.Comments };
			List<string[]> report = new List<string[]>();
			for (int i = 0; i < fields.Length; i += 2)
				report.Add(new string[] { fields[i], fields[i + 1] });
			return report;
		}
	}
}
