// Part of the weather server stand-in: the places and ski resorts of its data file, and how a
// request's place is looked up among them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace WeatherServer
{
	/// <summary>A place and its climate; temperatures in degrees C.</summary>
	public class Place
	{
		public string PostalCode, City, State, Country, MarineZone;
		public double Latitude, Longitude, MeanTemperature, SeasonalSwing, Humidity;
		public bool Radar;
		/// <summary>Code and name of each airport that reports observations.</summary>
		public List<string[]> Airports = new List<string[]>();
		/// <summary>Title, issuing office and text of each alert in force.</summary>
		public List<string[]> Alerts = new List<string[]>();

		/// <summary>"City, ST, CC", as a candidate is listed.</summary>
		public override string ToString()
		{
			return City + ", " + State + ", " + Country;
		}
	}

	/// <summary>A ski resort; temperatures in degrees C, base snow in cm.</summary>
	public class Resort
	{
		public string Code, Name, State, Country, Hours, Comments;
		public double Latitude, Longitude, MeanTemperature, SeasonalSwing, BaseSnow;
		public int Lifts, Trails, Acres;
		public bool NightSkiing, CrossCountry, Snowboarding;

		/// <summary>The climate of a resort, for its weather.</summary>
		public Place Place
		{
			get
			{
				Place p = new Place();
				p.City = Name;
				p.State = State;
				p.Country = Country;
				p.Latitude = Latitude;
				p.Longitude = Longitude;
				p.MeanTemperature = MeanTemperature;
				p.SeasonalSwing = SeasonalSwing;
				p.Humidity = 70;
				return p;
			}
		}
	}

	public class Atlas
	{
		public readonly List<Place> Places = new List<Place>();
		public readonly List<Resort> Resorts = new List<Resort>();

		/// <summary>Reads the data file: one record a line, its fields separated by "~" (see places.txt).</summary>
		public Atlas(string dataFile)
		{
			foreach (string line in File.ReadAllLines(dataFile))
			{
				string[] f = line.Split('~');
				if (f[0] == "place")
				{
					Place p = new Place();
					p.PostalCode = f[1];
					p.City = f[2];
					p.State = f[3];
					p.Country = f[4];
					p.Latitude = Number(f[5]);
					p.Longitude = Number(f[6]);
					p.MeanTemperature = Number(f[7]);
					p.SeasonalSwing = Number(f[8]);
					p.Humidity = Number(f[9]);
					p.Radar = f[10] == "radar";
					p.MarineZone = f[11];
					p.Airports = List(f[12], ':');
					p.Alerts = List(f[13], '|');
					Places.Add(p);
				}
				else if (f[0] == "resort")
				{
					Resort r = new Resort();
					r.Code = f[1];
					r.Name = f[2];
					r.State = f[3];
					r.Country = f[4];
					r.Latitude = Number(f[5]);
					r.Longitude = Number(f[6]);
					r.MeanTemperature = Number(f[7]);
					r.SeasonalSwing = Number(f[8]);
					r.Lifts = (int)Number(f[9]);
					r.Trails = (int)Number(f[10]);
					r.Acres = (int)Number(f[11]);
					r.BaseSnow = Number(f[12]);
					r.Hours = f[13];
					r.NightSkiing = f[14].Contains("night");
					r.CrossCountry = f[14].Contains("crosscountry");
					r.Snowboarding = f[14].Contains("snowboard");
					r.Comments = f[15];
					Resorts.Add(r);
				}
			}
		}

		static double Number(string s)
		{
			return double.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>Entries separated by "^", each split into its parts.</summary>
		static List<string[]> List(string s, char separator)
		{
			List<string[]> list = new List<string[]>();
			foreach (string entry in s.Split(new char[] { '^' }, StringSplitOptions.RemoveEmptyEntries))
				list.Add(entry.Split(separator));
			return list;
		}

		static bool Same(string a, string b)
		{
			return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The place with that postal code (spaces aside) in that country, or null.</summary>
		public Place FindPostalCode(string postalCode, string country)
		{
			foreach (Place p in Places)
				if (Same(p.PostalCode.Replace(" ", ""), postalCode.Replace(" ", "")) && Same(p.Country, country))
					return p;
			return null;
		}

		/// <summary>
		/// The place with that city and state (US and Canada) or that city and country (elsewhere),
		/// or null: then the candidates are the places of that city name, or else the places whose
		/// city holds the text.
		/// </summary>
		public Place FindCity(string city, string state, string country, List<Place> candidates)
		{
			bool usca = Same(country, "US") || Same(country, "CA");
			foreach (Place p in Places)
				if (Same(p.City, city) && Same(p.Country, country) && (!usca || Same(p.State, state)))
					return p;
			foreach (Place p in Places)
				if (Same(p.City, city))
					candidates.Add(p);
			if (candidates.Count == 0 && city.Trim().Length > 0)
				foreach (Place p in Places)
					if (p.City.IndexOf(city.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
						candidates.Add(p);
			return null;
		}

		/// <summary>The resort of that name (case aside), in that state when one is given, or null.</summary>
		public Resort FindResort(string name, string state)
		{
			foreach (Resort r in Resorts)
				if (Same(r.Name, name) && (state.Trim().Length == 0 || Same(r.State, state)))
					return r;
			return null;
		}
	}
}
