// Part of the weather server stand-in: the page express30_weather.php with cmd=w_radar, the radar
// image of a place. p1 names the place as the channel's WeatherProxyServer sends it ("postal
// code,country", "city,state" in the US and Canada, else "city,country"), p2 the image's width and
// height (300 when empty). A place with radar gets a PNG drawn for it: its name, its position on a
// grid of degrees, and today's precipitation around it; any other place gets a text message.
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace WeatherServer
{
	public class Radar
	{
		readonly Atlas atlas;

		public Radar(Atlas atlas)
		{
			this.atlas = atlas;
		}

		public Reply Answer(NameValueCollection query)
		{
			int size = 300;
			string p1 = query["p1"] ?? string.Empty, p2 = query["p2"] ?? string.Empty;
			if (query["cmd"] != "w_radar" || (p2.Length > 0 && !int.TryParse(p2, out size)))
				return Reply.Text("BAD REQUEST.", 400);
			string[] parts = p1.Split(',');
			Place place = parts.Length == 2 ? Find(parts[0].Trim(), parts[1].Trim()) : null;
			if (place == null || !place.Radar)
				return Reply.Text("No radar image is available for " + p1 + ".");
			Reply reply = new Reply();
			reply.ContentType = "image/png";
			reply.Body = Draw(place, Math.Max(64, Math.Min(1024, size)), DateTime.Now);
			return reply;
		}

		/// <summary>The place of that postal code and country, or of that city and state or country.</summary>
		Place Find(string first, string second)
		{
			Place place = atlas.FindPostalCode(first, second);
			if (place != null)
				return place;
			foreach (Place p in atlas.Places)
			{
				bool usca = p.Country == "US" || p.Country == "CA";
				if (Same(p.City, first) && Same(usca ? p.State : p.Country, second))
					return p;
			}
			return null;
		}

		static bool Same(string a, string b)
		{
			return a.Length > 0 && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Four degrees of latitude around the place, a grid line each degree.</summary>
		static byte[] Draw(Place place, int size, DateTime now)
		{
			double scale = size / 4.0;
			Func<double, float> x = lon => (float)(size / 2 + (lon - place.Longitude) * scale * Math.Cos(place.Latitude * Math.PI / 180));
			Func<double, float> y = lat => (float)(size / 2 - (lat - place.Latitude) * scale);
			using (Bitmap bitmap = new Bitmap(size, size))
			using (Graphics g = Graphics.FromImage(bitmap))
			using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(7, size / 30)))
			using (MemoryStream png = new MemoryStream())
			{
				g.Clear(Color.FromArgb(40, 48, 40));
				for (int d = -6; d <= 6; d++)
				{
					g.DrawLine(Pens.DimGray, x(Math.Round(place.Longitude) + d), 0, x(Math.Round(place.Longitude) + d), size);
					g.DrawLine(Pens.DimGray, 0, y(Math.Round(place.Latitude) + d), size, y(Math.Round(place.Latitude) + d));
				}
				Day day = new Day(place, now);
				Random random = Day.Random(place.City + "radar", now.Date.AddHours(now.Hour));
				for (int i = 0; i < day.Precipitation; i++)
				{
					float r = (float)(size / 20 + random.NextDouble() * size / 8);
					float cx = (float)(random.NextDouble() * size), cy = (float)(random.NextDouble() * size);
					using (Brush echo = new SolidBrush(Color.FromArgb(110, day.Snow ? Color.White : i % 4 == 0 ? Color.Yellow : Color.Lime)))
						g.FillEllipse(echo, cx - r, cy - r, 2 * r, r * 1.5f);
				}
				g.FillEllipse(Brushes.Red, size / 2 - 4, size / 2 - 4, 8, 8);
				string region = place.Country == "US" || place.Country == "CA" ? place.State : place.Country;
				string position = string.Format(CultureInfo.InvariantCulture, "{0:0.00}{1} {2:0.00}{3}", Math.Abs(place.Latitude),
					place.Latitude < 0 ? "S" : "N", Math.Abs(place.Longitude), place.Longitude < 0 ? "W" : "E");
				g.DrawString(place.City + ", " + region, font, Brushes.White, size / 2 + 6, size / 2 - font.Height);
				g.DrawString(position, font, Brushes.White, size / 2 + 6, size / 2);
				g.DrawString("Radar " + now.ToString("h:mm tt", CultureInfo.InvariantCulture), font, Brushes.White, 4, 4);
				bitmap.Save(png, ImageFormat.Png);
				return png.ToArray();
			}
		}
	}
}
