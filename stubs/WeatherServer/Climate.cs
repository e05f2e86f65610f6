// Part of the weather server stand-in: works out a place's weather for a date from its climate
// (the season at its latitude, and day-to-day changes drawn from the place and the date), and
// gives the values in the units a request asks for.
using System;
using System.Globalization;

namespace WeatherServer
{
	/// <summary>One day's weather at a place, in metric units (C, kph, km, mm, hPa).</summary>
	public class Day
	{
		/// <summary>Icon, description and chance of precipitation of each kind of sky.</summary>
		static readonly object[][] skies = {
			new object[] { 32, "Sunny", 0 }, new object[] { 30, "Partly Cloudy", 10 }, new object[] { 28, "Mostly Cloudy", 20 },
			new object[] { 11, "Showers", 60 }, new object[] { 12, "Rain", 80 }, new object[] { 4, "Thunderstorms", 70 },
			new object[] { 14, "Snow Showers", 60 } };
		static readonly string[] compass = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };

		public DateTime Date;
		public double High, Low, Humidity, Wind, Pressure, Precipitation;
		public int Icon, Chance;
		public string Sky, WindDirection;
		public bool Snow;

		/// <summary>The same numbers for the same place and date, whenever asked.</summary>
		public static Random Random(string key, DateTime date)
		{
			int hash = -2128831035;
			foreach (char c in key + date.ToString("yyyyMMdd"))
				hash = (hash ^ c) * 16777619;
			return new Random(hash);
		}

		public Day(Place place, DateTime date)
		{
			Random random = Random(place.City + place.State, date);
			Date = date.Date;
			double season = Math.Cos(2 * Math.PI * (date.DayOfYear - 15) / 365.25) * (place.Latitude < 0 ? -1 : 1);
			double mean = place.MeanTemperature - place.SeasonalSwing * season + (random.NextDouble() - 0.5) * 8;
			High = mean + 4 + random.NextDouble() * 3;
			Low = mean - 4 - random.NextDouble() * 3;
			int kind = random.Next(5);
			if (kind >= 3 && High < 1)
				kind = 6;
			else if (kind == 4 && High > 22)
				kind = 5;
			Icon = (int)skies[kind][0];
			Sky = (string)skies[kind][1];
			Chance = (int)skies[kind][2];
			Snow = kind == 6;
			Precipitation = Chance >= 50 ? 2 + random.NextDouble() * 15 : 0;
			Humidity = Math.Max(20, Math.Min(100, place.Humidity + Chance / 5 + (random.NextDouble() - 0.5) * 16));
			Wind = 5 + random.NextDouble() * 25;
			WindDirection = compass[random.Next(compass.Length)];
			Pressure = 1013 + (random.NextDouble() - 0.5) * 24 - Chance / 10;
		}

		/// <summary>The temperature at that hour: lowest at 4, highest at 16.</summary>
		public double Temperature(int hour)
		{
			return Low + (High - Low) * (1 - Math.Cos(2 * Math.PI * (hour - 4) / 24)) / 2;
		}

		public static double DewPoint(double temperature, double humidity)
		{
			double a = Math.Log(humidity / 100) + 17.62 * temperature / (243.12 + temperature);
			return 243.12 * a / (17.62 - a);
		}

		/// <summary>What the temperature feels like: wind chill in the cold, heat index in the heat.</summary>
		public static double FeelsLike(double temperature, double humidity, double wind)
		{
			if (temperature <= 10 && wind > 4.8)
				return 13.12 + 0.6215 * temperature - 11.37 * Math.Pow(wind, 0.16) + 0.3965 * temperature * Math.Pow(wind, 0.16);
			if (temperature >= 27)
				return temperature + 0.33 * humidity / 100 * 6.105 * Math.Exp(17.27 * temperature / (237.7 + temperature)) - 4;
			return temperature;
		}

		public double Visibility { get { return 16 - Precipitation / 2; } }

		/// <summary>The UV index of the day: the sun's height at noon, less the clouds.</summary>
		public int UVIndex(double latitude)
		{
			double declination = 23.44 * Math.Sin(2 * Math.PI * (Date.DayOfYear - 81) / 365.25);
			double elevation = 90 - Math.Abs(latitude - declination);
			return (int)Math.Round(12 * Math.Pow(Math.Max(0, Math.Sin(elevation * Math.PI / 180)), 2) * (1 - Chance / 100.0));
		}

		public static string UVDescription(int index)
		{
			return index <= 2 ? "Low" : index <= 5 ? "Moderate" : index <= 7 ? "High" : index <= 10 ? "Very High" : "Extreme";
		}
	}

	/// <summary>Values as text in the units asked for: English (F, mph, mi, in, ft) or Metric (C, kph, km, cm, m).</summary>
	public class Units
	{
		public readonly bool Metric;

		public Units(bool metric)
		{
			Metric = metric;
		}

		static string Text(double value, string format)
		{
			return value.ToString(format, CultureInfo.InvariantCulture);
		}

		public string Temperature(double c) { return Text(Metric ? c : c * 9 / 5 + 32, "0"); }
		public string Speed(double kph) { return Text(Metric ? kph : kph / 1.609344, "0"); }
		public string Distance(double km) { return Text(Metric ? km : km / 1.609344, "0"); }
		/// <summary>Rain in cm or in.</summary>
		public string Rain(double mm) { return Metric ? Text(mm / 10, "0.0") : Text(mm / 25.4, "0.00"); }
		/// <summary>Snow depth in cm or in; the channel adds the unit.</summary>
		public string Snow(double cm) { return Text(Metric ? cm : cm / 2.54, "0"); }
		public string Height(double m) { return Metric ? Text(m, "0.0") : Text(m / 0.3048, "0"); }
		public string HeightUnit { get { return Metric ? "m" : "ft"; } }
		/// <summary>Barometric pressure in cm or in of mercury.</summary>
		public string Pressure(double hPa) { return Metric ? Text(hPa * 0.0750062, "0.0") : Text(hPa * 0.0295300, "0.00"); }
	}
}
