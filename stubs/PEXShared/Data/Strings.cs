// Part of the PEXShared stand-in: localized strings. BaseStrings loads a channel's string table
// (the resource <resourceProject>.Properties.Resources in the assembly of that name) for a
// language; SharedStrings holds the texts the host shares with every channel.
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace PEXShared.Data
{
	public delegate void LocaleChanged();

	public class BaseStrings
	{
		protected string resourceProject;
		ResourceManager resources;
		CultureInfo culture = CultureInfo.InvariantCulture;

		public static event LocaleChanged LocaleChanged;

		/// <summary>Tells every listener that the language changed.</summary>
		public static void RaiseLocaleChanged()
		{
			LocaleChanged handler = LocaleChanged;
			if (handler != null)
				handler();
		}

		protected void LoadResources(string language)
		{
			Assembly assembly = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if (a.GetName().Name == resourceProject)
					assembly = a;
			if (assembly == null)
				assembly = Assembly.Load(resourceProject);
			resources = new ResourceManager(resourceProject + ".Properties.Resources", assembly);
			try
			{
				culture = CultureInfo.GetCultureInfo(language);
			}
			catch (ArgumentException)
			{
				culture = CultureInfo.InvariantCulture;
			}
		}

		/// <summary>The text under the key; a missing key gives the key itself.</summary>
		public string GetString(string key)
		{
			string s = resources == null ? null : resources.GetString(key, culture);
			return s ?? key;
		}
	}

	public static class SharedStrings
	{
		public static string AppNameShort { get { return "My "; } }
		public static string Done { get { return "Done"; } }
		public static string Meters { get { return "m"; } }
		public static string Feet { get { return "ft"; } }
		public static string WeatherForecast { get { return "Weather Forecast"; } }
		public static string SkiReport { get { return "Ski Report"; } }
		public static string ZIP { get { return "ZIP"; } }
		public static string City { get { return "City"; } }
		public static string State { get { return "State"; } }
		public static string Country { get { return "Country"; } }
		public static string Cancel { get { return "Cancel"; } }
		public static string Search { get { return "Search"; } }
		public static string OK { get { return "OK"; } }
		public static string ExpressSettings { get { return "Settings"; } }
		public static string AboutExpress { get { return "About"; } }
		public static string Update { get { return "Update"; } }
		public static string Menu { get { return "Menu"; } }
		public static string PageOne { get { return "Page One"; } }
		public static string Help { get { return "Help"; } }
		public static string Back { get { return "Back"; } }
		public static string New { get { return "New"; } }
	}
}
