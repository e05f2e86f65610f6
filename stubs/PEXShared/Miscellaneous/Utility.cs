// Part of the PEXShared stand-in: helpers every channel uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PEXShared.Interfaces;

namespace PEXShared.Miscellaneous
{
	public class CountryCode
	{
		public string Country;
		public string Abbreviation;
		public CountryCode(string country, string abbreviation) { Country = country; Abbreviation = abbreviation; }
	}

	public class StateIdentifier
	{
		public string State;
		public string Abbreviation;
		public string Country;
		public StateIdentifier(string state, string abbreviation, string country) { State = state; Abbreviation = abbreviation; Country = country; }
	}

	public static partial class Utility
	{
		/// <summary>The host's common service; null when the host offers none.</summary>
		public static IProvideCommonService CommonService { get; set; }

		/// <summary>Size of the placeholder art that stands in for the channel's images.</summary>
		public const int PlaceholderSize = 16;
		static Dictionary<string, Image> images = new Dictionary<string, Image>();

		/// <summary>
		/// The channel's art is not in the repo: every "ExpressResources.Weather.*" image is a blank
		/// placeholder of a fixed small size. Any other name gives null.
		/// </summary>
		public static Image LoadImage(string resourceName)
		{
			if (resourceName == null || !resourceName.StartsWith("ExpressResources.Weather."))
				return null;
			Image image;
			if (!images.TryGetValue(resourceName, out image))
			{
				Bitmap bmp = new Bitmap(PlaceholderSize, PlaceholderSize);
				using (Graphics g = Graphics.FromImage(bmp))
					g.Clear(Color.LightGray);
				images[resourceName] = image = bmp;
			}
			return image;
		}

		public static string EncodeURL(string s)
		{
			return Uri.EscapeDataString(s ?? string.Empty);
		}

		/// <summary>The leading integer of the text ("12in" gives 12); 0 when there is none.</summary>
		public static int ParseInteger(string s)
		{
			Match m = Regex.Match(s ?? string.Empty, @"^\s*[-+]?\d+");
			int value;
			return m.Success && int.TryParse(m.Value, out value) ? value : 0;
		}

		/// <summary>DateTime.MinValue when the text does not fit the format.</summary>
		public static DateTime ParseDateTime(string s, string format)
		{
			DateTime dt;
			return DateTime.TryParseExact(s, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt : DateTime.MinValue;
		}

		/// <summary>Splits the text into lines that fit the width, breaking between words; at least one line.</summary>
		public static List<string> SegmentStringAcrossLines(Graphics g, Font font, string text, int width)
		{
			List<string> lines = new List<string>();
			foreach (string paragraph in (text ?? string.Empty).Replace("\r", "").Split('\n'))
			{
				string line = string.Empty;
				foreach (string word in paragraph.Split(' '))
				{
					string candidate = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && g.MeasureString(candidate, font).Width > width)
					{
						lines.Add(line);
						line = word;
					}
					else
						line = candidate;
				}
				lines.Add(line);
			}
			return lines;
		}

		/// <summary>Shows the form's menu bar again after a dialog or a change of views.</summary>
		public static void AddMenuHack(Form form)
		{
			MainMenu menu = form.Menu;
			form.Menu = null;
			form.Menu = menu;
		}

		/// <summary>Shows a help page from the Help/ folder beside the program.</summary>
		public static void ShowHelp(string page)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			string file = Path.Combine(Path.Combine(dir, "Help"), page);
			string html = File.Exists(file) ? File.ReadAllText(file) : "No help page " + page;
			string text = Regex.Replace(Regex.Replace(html, @"<(br|/p|/h\d|/li)[^>]*>", "\r\n"), "<[^>]+>", "");
			using (Form form = new Form())
			{
				form.Text = "Help";
				form.Size = new Size(Configuration.ScreenWidth, Configuration.ScreenHeight);
				TextBox box = new TextBox();
				box.Multiline = true;
				box.ReadOnly = true;
				box.ScrollBars = ScrollBars.Vertical;
				box.Dock = DockStyle.Fill;
				box.Text = System.Net.WebUtility.HtmlDecode(text).Trim();
				form.Controls.Add(box);
				form.ShowDialog();
			}
		}

		public static CountryCode FindCountry(string s, out int index)
		{
			return Find(CountryCodes, s, delegate(CountryCode c) { return c.Abbreviation == s.ToUpperInvariant() || string.Equals(c.Country, s, StringComparison.OrdinalIgnoreCase); }, out index);
		}

		public static StateIdentifier FindState(string s, out int index)
		{
			return Find(States, s, delegate(StateIdentifier st) { return st.Abbreviation == s.ToUpperInvariant() || string.Equals(st.State, s, StringComparison.OrdinalIgnoreCase); }, out index);
		}

		static T Find<T>(List<T> list, string s, Predicate<T> match, out int index) where T : class
		{
			index = string.IsNullOrEmpty(s) ? -1 : list.FindIndex(match);
			return index >= 0 ? list[index] : null;
		}
	}
}
