/*
 * Drives the radar and ski resort paths end to end through a served Channel, and checks the
 * request and reply handling of WeatherProxyServer directly. The end-to-end tests open the saved
 * location with Open, wait with Until for a view or data, and read results through Report and
 * Shown. The nested Request class exposes the URL and feeds a byte array to ProcessResponse as the
 * reply. The last three tests use it to check URL parameters, the tilde-separated ski reply layout
 * and the three kinds of radar reply. Dialog answers are queued with Answer before the action that
 * shows the dialog.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Forms;
using Weather.Controls;
using Weather.Data;
using Weather.Forms;
using Weather.Handler_Support;
using Weather.Server;
using Xunit;

namespace Weather.Tests
{
	public class RadarSkiTests
	{
		/// <summary>
		/// Builds a ski location from the resort name as typed; the state defaults to empty.
		/// </summary>
		static LocationItem Ski(string resort, string state = "")
		{
			LocationItem item = new LocationItem();
			item.LocType = LocationItem.LocationTypeEnum.Ski;
			item.Resort = resort;
			item.State = state;
			return item;
		}

		/// <summary>
		/// Returns the first report in the SkiReport cache, or null when none was stored.
		/// </summary>
		static WeaSkiReportItem Report(LocationItem item)
		{
			System.Collections.IEnumerator e = item.GetEnumerator(LocationItem.CacheTypeEnum.SkiReport);
			return e.MoveNext() ? (WeaSkiReportItem)e.Current : null;
		}

		/// <summary>The report the ski report view shows.</summary>
		static object Shown(Channel c)
		{
			return Channel.Field(c.Get<SkiReportControl>("SkiReportDetailControl"), "weaItem");
		}

		/// <summary>Opens the only saved location, answering Yes to fetching its data.</summary>
		static LocationItem Open(Channel c)
		{
			// The answer is queued before Return because handling Return asks the fetch question.
			c.Answer(DialogResult.Yes);
			c.Key(Keys.Return);
			// The fetch may still be running when the item is returned, so callers wait with
			// Until.
			return WeatherCache.Instance.Items[0];
		}

		/// <summary>Reaches the request building and reply reading of WeatherProxyServer.</summary>
		class Request : WeatherProxyServer
		{
			/// <summary>
			/// Item is the location that ConstructURL and ProcessResponse work from, as the URL and
			/// reply tests show.
			/// </summary>
			public Request(RequestEnum request, LocationItem item) : base(request) { Item = item; }
			public string Url { get { return ConstructURL(); } }

			public bool Read(byte[] reply)
			{
				// Replaces dataStream with the given bytes, so ProcessResponse parses them as the
				// server's reply; its result is passed back.
				dataStream = new MemoryStream(reply);
				return ProcessResponse();
			}
		}

		[Fact]
		public void RadarShowsTheImageTheServerDrewForTheLocation()
		{
			using (Channel c = new Channel().Served().Saved(Channel.Zip("10001")).Start())
			{
				Open(c);
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.LocationForecast);
				Bitmap shown = null;
				// The answer for the image viewer keeps its Image and clicks the viewer's first
				// menu item.
				c.Answer(delegate(Form f) { shown = (Bitmap)((ImageViewerForm)f).Image; f.Menu.MenuItems[0].PerformClick(); return true; });
				c.Press("Radar");
				c.Until(() => shown != null);
				// 300 by 300 is the size the radar request sends as p2, and the centre pixel at
				// 150, 150 must be red.
				Assert.Equal(new Size(300, 300), shown.Size);
				Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(150, 150).ToArgb());
			}
		}

		[Fact]
		public void RadarOfAPlaceWithoutAnImageShowsTheServersText()
		{
			using (Channel c = new Channel().Served().Saved(Channel.Zip("10001")).Start())
			{
				Open(c);
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.LocationForecast);
				// Turning radar off for 10001 on the served side makes the next radar request
				// answer with text.
				c.Server.Atlas.Places.Find(p => p.PostalCode == "10001").Radar = false;
				c.Answer(DialogResult.OK);
				c.Menu("menuItemRadar");
				// Dialogs[0] is the fetch question answered in Open, so the radar text is the
				// second dialog.
				c.Until(() => c.Dialogs.Count == 2);
				Assert.Contains("No radar image is available for 10001,US.", c.Dialogs[1]);
			}
		}

		[Fact]
		public void AnExactResortNameStoresItsReportAndOpeningItShowsTheReport()
		{
			// The resort is given in lower case, yet it matches exactly, and the stored name and
			// the title come back with the served capitalisation.
			using (Channel c = new Channel().Served().Saved(Ski("stowe mountain resort")).Start())
			{
				LocationItem item = Open(c);
				c.Until(() => item.CacheAvailable);
				// Fetching a ski location stores its report but leaves the list view showing; only
				// the next Return opens the report.
				Assert.Equal(MainForm.ViewTypes.Locations, c.Form.ViewType);
				Assert.Equal("Mon-Sun 8am-4pm", Report(item).Hours);
				Assert.StartsWith("Vermont's highest peak", Report(item).Comments);

				c.Key(Keys.Return);
				Assert.Equal(MainForm.ViewTypes.SkiReportDetail, c.Form.ViewType);
				Assert.True(c.Get<SkiReportControl>("SkiReportDetailControl").Visible);
				Assert.Same(Report(item), Shown(c));
				Assert.Equal("Stowe Mountain Resort, VT", c.Form.Text);
			}
		}

		/// <summary>
		/// Each case picks the third candidate in a different way: a tap on its row, two Downs and
		/// Return, or two Downs and the OK menu.
		/// </summary>
		[Theory, InlineData("tap"), InlineData("Return"), InlineData("OK")]
		public void AResortNameMatchingSeveralListsThemAndTheChosenOnesReportOpens(string choice)
		{
			using (Channel c = new Channel().Served().Saved(Ski("mountain")).Start())
			{
				LocationItem item = Open(c);
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.SkiResortList);
				ResortListHandler list = c.Get<ResortListHandler>("resortListHdlr");
				Assert.Equal(new[] { "Stowe Mountain Resort", "Mountain Creek", "Whiteface Mountain" },
					Enumerable.Range(0, list.GetNumItems()).Select(i => ((ResortListItem)list.GetItem(i)).Name));
				// y = item size * 2 + 2 lands just inside row 2: with 30 pixel rows, y = 62,
				// within 60 to 89.
				if (choice == "tap")
					c.Tap(c.Get<RenderedListControl>("SkiResortList"), 10, list.GetItemSize(0) * 2 + 2);
				else
				{
					c.Key(Keys.Down);
					c.Key(Keys.Down);
					if (choice == "Return")
						c.Key(Keys.Return);
					else
						c.Menu("menuItemOK");
				}
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.SkiReportDetail);
				// The chosen candidate replaces the location's description and supplies its
				// report.
				Assert.Equal("Whiteface Mountain, NY", item.LocationDesc);
				Assert.Equal("Whiteface Mountain", Report(item).Name);
				Assert.Same(Report(item), Shown(c));
			}
		}

		[Fact]
		public void AResortNameMatchingNoneSaysSo()
		{
			using (Channel c = new Channel().Served().Saved(Ski("Nowhere Peak")).Start())
			{
				// Both answers are queued before Return: Yes for the fetch question, OK for the
				// no-match message.
				c.Answer(DialogResult.Yes);
				c.Answer(DialogResult.OK);
				c.Key(Keys.Return);
				LocationItem item = WeatherCache.Instance.Items[0];
				c.Until(() => c.Dialogs.Count == 2);
				Assert.Contains("There were no matches for 'Nowhere Peak'.", c.Dialogs[1]);
				// No report is stored and the view stays on the list.
				Assert.False(item.CacheAvailable);
				Assert.Equal(MainForm.ViewTypes.Locations, c.Form.ViewType);
			}
		}

		[Fact]
		public void UpdateInTheSkiReportViewRefreshesTheReport()
		{
			using (Channel c = new Channel().Served().Saved(Ski("Killington Resort", "VT")).Start())
			{
				LocationItem item = Open(c);
				c.Until(() => item.CacheAvailable);
				c.Key(Keys.Return);
				// Changing the served comments for resort code VT02 makes the refreshed report
				// distinguishable from the first one.
				c.Server.Atlas.Resorts.Find(r => r.Code == "VT02").Comments = "All seven peaks open.";
				c.Press("Update");
				// Report(item) reads the cache again each time, so the wait ends once Update has
				// stored the new report; Shown must then be that same object.
				c.Until(() => Report(item).Comments == "All seven peaks open.");
				Assert.Equal(MainForm.ViewTypes.SkiReportDetail, c.Form.ViewType);
				Assert.Same(Report(item), Shown(c));
			}
		}

		[Fact]
		public void TheSkiReportViewScrollsToTheEndOfItsComments()
		{
			LocationItem item = Ski("Vail", "CO");
			WeaSkiReportItem report = new WeaSkiReportItem();
			// Forty copies of the sentence make the comments long enough to need scrolling in the
			// view.
			report.Comments = string.Join(" ", Enumerable.Repeat("Fresh powder on every trail.", 40));
			item.AddItem(report, LocationItem.CacheTypeEnum.SkiReport);
			using (new Channel())
			using (SkiReportControl view = new SkiReportControl())
			using (Bitmap shot = new Bitmap(240, 600))
			{
				view.Size = shot.Size;
				view.LocationItem = item;
				view.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
				int bottom = 0;
				// Rows are scanned top to bottom, so bottom ends at the lowest row holding any
				// pixel with brightness under 0.3.
				for (int y = 0; y < shot.Height; y++)
					for (int x = 0; x < shot.Width; x++)
						if (shot.GetPixel(x, y).GetBrightness() < 0.3)
							bottom = y;
				// The height of the view's first child must go past the last dark row.
				Assert.True(bottom < view.Controls[0].Height, "the scroll extent reaches the last line drawn");
			}
		}

		[Fact]
		public void RequestsNameThePlaceOrResortAsTheServerReadsThem()
		{
			using (new Channel())
			{
				// Toronto has a postal code but also UseCityState, so p1 is built from city and
				// state.
				LocationItem toronto = UpdateTests.City("Toronto", "ON", "CA");
				toronto.PostalCode = "M5H2N2";
				toronto.UseCityState = true;
				Request zip = new Request(WeatherProxyServer.RequestEnum.Radar, Channel.Zip("10001"));
				// p1 is the postal code and country joined by a comma, escaped as %2C, and p2 is
				// the resolution, 300 by default here.
				Assert.Equal("http://127.0.0.1:8780/express30_weather.php?cmd=w_radar&units=English&lang=en&p1=10001%2CUS&p2=300&p3=&p4=", zip.Url);
				Assert.EndsWith("&p1=Toronto%2CON&p2=300&p3=&p4=", new Request(WeatherProxyServer.RequestEnum.Radar, toronto).Url);
				Request abroad = new Request(WeatherProxyServer.RequestEnum.Radar, UpdateTests.City("Paris", "", "FR"));
				// With Resolution 0, p2 is left empty, and with no state p1 uses city and country.
				abroad.Resolution = 0;
				Assert.EndsWith("&p1=Paris%2CFR&p2=&p3=&p4=", abroad.Url);
				// Ski requests put the word reports in p1, the resort name with its space escaped
				// as %20 in p2, and exactoff,surfaceabbr in p4; the state given is not sent.
				Assert.Equal("http://127.0.0.1:8780/express30_ski_reports.php?cmd=w_ski&units=English&lang=en&p1=reports&p2=Mountain%20Creek&p3=&p4=exactoff,surfaceabbr",
					new Request(WeatherProxyServer.RequestEnum.SkiLocations, Ski("Mountain Creek", "NJ")).Url);
			}
		}

		[Fact]
		public void SkiRepliesStoreTheMatchListTheCandidatesOrSayThereAreNone()
		{
			using (Channel c = new Channel())
			{
				LocationItem item = Ski("f1 in lower case");
				// Twenty-three fields, f0 to f22, follow the match header; the resort was asked
				// for as f1 in lower case.
				string[] fields = Enumerable.Range(0, 23).Select(i => "f" + i).ToArray();
				Assert.True(new Request(WeatherProxyServer.RequestEnum.SkiLocations, item).Read(Encoding.UTF8.GetBytes("START~7~vdx~vdx.fill~match~" + string.Join("~", fields))));
				WeaSkiReportItem report = Report(item);
				// Field positions after match: 0 is the resort code, 1 the name, 2 the state, 3
				// NewSnowMinimum, 18 Hours and 22 Comments. The name and state replace those on
				// the location.
				Assert.Equal(new[] { "f1", "f2", "f0", "f3", "f18", "f22" }, new[] { item.Resort, item.State, report.ResortCode, report.NewSnowMinimum, report.Hours, report.Comments });

				Request several = new Request(WeatherProxyServer.RequestEnum.SkiLocations, Ski("peak"));
				// After mismatch and delim2 the candidates come in groups of four: code, country,
				// name, state. The lower-case start header is read the same way as START.
				Assert.True(several.Read(Encoding.UTF8.GetBytes("start~8~vdx~vdx.fill~mismatch~delim2~A1~US~Alpha Peak~VT~B2~CA~Beta Peak~BC~")));
				Assert.Equal(new[] { "Alpha Peak VT", "Beta Peak BC" }, several.ResortList.Select(r => r.Name + " " + r.State_CC));
				// Several candidates fill ResortList and show no dialog.
				Assert.Empty(c.Dialogs);

				c.Answer(DialogResult.OK);
				Request none = new Request(WeatherProxyServer.RequestEnum.SkiLocations, Ski("Nowhere"));
				// delim0 with no groups gives an empty list and a message that names the resort as
				// asked.
				Assert.True(none.Read(Encoding.UTF8.GetBytes("start~9~vdx~vdx.fill~mismatch~delim0~")));
				Assert.Empty(none.ResortList);
				Assert.Contains("There were no matches for 'Nowhere'.", c.Dialogs[0]);
				// A reply without the tilde header makes Read return false.
				Assert.False(none.Read(Encoding.UTF8.GetBytes("RESORT NOT FOUND.")));
			}
		}

		[Fact]
		public void RadarRepliesStoreAnImageOrShowTheTextOrAFixedMessage()
		{
			using (Channel c = new Channel())
			{
				LocationItem item = Channel.Zip("10001");
				MemoryStream png = new MemoryStream();
				new Bitmap(20, 10).Save(png, ImageFormat.Png);
				// Valid PNG bytes become RadarImage with the encoded 20 by 10 size.
				new Request(WeatherProxyServer.RequestEnum.Radar, item).Read(png.ToArray());
				Assert.Equal(new Size(20, 10), item.RadarImage.Size);

				c.Answer(DialogResult.OK);
				c.Answer(DialogResult.OK);
				// Text that is not an image is shown as received; an empty reply shows the fixed
				// message instead. Both OK answers are queued first, one per dialog.
				new Request(WeatherProxyServer.RequestEnum.Radar, item).Read(Encoding.UTF8.GetBytes("Try again later."));
				new Request(WeatherProxyServer.RequestEnum.Radar, item).Read(new byte[0]);
				Assert.Contains("Try again later.", c.Dialogs[0]);
				Assert.Contains("No radar image available at this time.", c.Dialogs[1]);
			}
		}
	}
}
