/*
 * Drives the forecast views of one location through the Channel harness, the way a user reaches
 * them from the location list. Opened saves a single location, starts the form against a local
 * WeatherServer, answers the first modal dialog with Yes, presses Return on the list and waits for
 * the LocationForecast view. Each test then taps cells, presses command bar buttons, sends keys or
 * clicks menu items. It then checks the view type, the selection and the command bar texts. Day
 * gives the weekday name of today plus an offset, so the day assertions follow the date the tests
 * run on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using Weather.Controls;
using Weather.Forms;
using Weather.Handler_Support;
using Xunit;
using View = Weather.Forms.MainForm.ViewTypes;

namespace Weather.Tests
{
	/// <summary>A location's views, reached from the list as a user does, with data from the WeatherServer.</summary>
	public class ForecastViewTests
	{
		/// <summary>
		/// Channel.Zip always sets the country to US, so the country is overwritten afterwards; for
		/// example Place("75001", "FR") gives a French postal code.
		/// </summary>
		static LocationItem Place(string zip, string country)
		{
			LocationItem item = Channel.Zip(zip);
			item.Country = country;
			return item;
		}

		/// <summary>The location fetched and opened from the list.</summary>
		static Channel Opened(string zip, string country = "US")
		{
			// Served runs first so that the ServerURL setting already points at the local server
			// when Start creates MainForm. Saved writes the location into the cache that the form
			// loads.
			Channel c = new Channel().Served().Saved(Place(zip, country)).Start();
			// Queues Yes for the next modal dialog; the harness timer closes it, and a dialog left
			// without an answer is cancelled and fails the test on Dispose.
			c.Answer(DialogResult.Yes);
			// Return on the list opens the saved location.
			c.Key(Keys.Return);
			// Until pumps messages until the view switches and fails after its default ten
			// seconds.
			c.Until(() => c.Form.ViewType == View.LocationForecast);
			return c;
		}

		/// <summary>
		/// Reads the form's private ForecastControl field through the harness's reflection helper.
		/// </summary>
		static ForecastControl Grid(Channel c)
		{
			return c.Get<ForecastControl>("ForecastControl");
		}

		/// <summary>
		/// Command bar texts in order; the tests rely on index 3 being the button that toggles
		/// between Marine and 7-Day.
		/// </summary>
		static string[] Bar(Channel c)
		{
			TuxedoCommandBar bar = c.Get<TuxedoCommandBar>("CommandBar");
			List<string> texts = new List<string>();
			for (int i = 0; i < bar.Count; i++)
				texts.Add(bar.GetItem(i).Text);
			return texts.ToArray();
		}

		/// <summary>
		/// Name as DayOfWeek.ToString gives it; Day(0) on a Tuesday is "Tuesday" and Day(6) is
		/// "Monday".
		/// </summary>
		static string Day(int days)
		{
			return DateTime.Today.AddDays(days).DayOfWeek.ToString();
		}

		/// <summary>
		/// The grid opens on the current conditions item at index 0, and the days follow at 1 to 7,
		/// so the last index, 7, is today plus six days.
		/// </summary>
		[Fact]
		public void OpeningALocationShowsItsGridUnderItsTitleWithTheCommandsItsDataAllows()
		{
			using (Channel c = Opened("10001"))
			{
				ForecastControl grid = Grid(c);
				Assert.Equal("10001", c.Form.Text);
				Assert.True(grid.Visible);
				Assert.IsType<WeaCurrentLocation>(grid.GetSelectedObject());
				grid.SetSelectedIndexToEnd();
				Assert.Equal(7, grid.GetSelectedIndex());
				Assert.Equal(Day(6), ((WeaForecastItem)grid.GetSelectedObject()).DayOfWeek);
				Assert.Equal(new[] { "Back", "Update", "Radar", "Marine" }, Bar(c));
			}
			// A French location swaps Radar and Marine for Page One.
			using (Channel c = Opened("75001", "FR"))
				Assert.Equal(new[] { "Back", "Update", "Page One" }, Bar(c));
		}

		[Fact]
		public void WithoutCurrentConditionsTheFirstCellShowsTheFirstDay()
		{
			// The only data is one hand-built forecast day with no current conditions, and there
			// is no Served server.
			LocationItem item = Channel.Zip("10001");
			WeaForecastItem day = new WeaForecastItem();
			day.DayOfWeekAbbr = "Mon";
			day.HighTemp = "70";
			day.Description = "Sunny";
			item.AddItem(day, LocationItem.CacheTypeEnum.Forecast);
			// No Answer is queued, so any modal dialog would be cancelled after ten seconds and
			// fail the test on Dispose.
			using (Channel c = new Channel().Saved(item).Start())
			{
				c.Key(Keys.Return);
				ForecastControl grid = Grid(c);
				// Counts pixels darker than 0.3 brightness in the top-left region, inset by 2
				// pixels; a 240 by 320 grid scans x 2 to 117 and y 2 to 77, and more than 50 dark
				// pixels means the day's text was drawn there.
				int dark = 0;
				using (Bitmap shot = new Bitmap(grid.Width, grid.Height))
				{
					grid.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
					for (int x = 2; x < grid.Width / 2 - 2; x++)
						for (int y = 2; y < grid.Height / 4 - 2; y++)
							if (shot.GetPixel(x, y).GetBrightness() < 0.3)
								dark++;
				}
				Assert.True(dark > 50, "the first cell shows the day's text");
			}
		}

		[Fact]
		public void TheHostsInitialLocationOpensStraightIntoItAndBackLeavesTheChannel()
		{
			// The form is built by hand instead of by Start, so that InitialLocation can be set
			// before Show; it then skips the list.
			using (Channel c = new Channel().Served().Saved(Channel.Zip("60601")))
			{
				// The object stored in the cache by Saved, handed to the form as it stands.
				LocationItem item = WeatherCache.Instance.Items[0];
				c.Form = new MainForm();
				c.Form.Properties["InitialLocation"] = item;
				c.Answer(DialogResult.Yes);
				c.Form.Show();
				c.Until(() => c.Form.ViewType == View.LocationForecast);
				Assert.Equal("Chicago, IL", UpdateTests.Current(item).Name);
				Assert.Equal("60601", c.Form.Text);
				c.Press("Back");
				// With no list under it, Back hides the whole form.
				Assert.False(c.Form.Visible);
			}
		}

		[Fact]
		public void TheCurrentConditionsCellOpensTheAirportObservations()
		{
			using (Channel c = Opened("10001"))
			{
				// The tap at (10, 10) hits the first cell, the current conditions, which opens the
				// airport observations.
				c.Tap(Grid(c), 10, 10);
				Assert.Equal(View.Current, c.Form.ViewType);
				RenderedListControl list = c.Get<RenderedListControl>("AirportLocationList");
				BaseListHandler rows = list.SupportRenderedListHandler;
				// The served data for 10001 gives four rows with JFK at row 1, and that row is
				// taller than eight normal font lines.
				Assert.Equal(4, rows.GetNumItems());
				Assert.Equal("New York Kennedy International (JFK)", ((WeaCurrentLocation)rows.GetItem(1)).Name);
				Assert.True(rows.GetItemSize(1) > 8 * Constants.FontNormalHeight);
				// The list's screen origin equals the form's client point at list.Location, so the
				// list is positioned in the form's own client coordinates.
				Assert.Equal(c.Form.PointToScreen(list.Location), list.PointToScreen(Point.Empty));
			}
		}

		[Fact]
		public void TheFirstTwoDaysOpenTheTwoDayListOnTheirDayAndALaterDayItsDetail()
		{
			using (Channel c = Opened("10001"))
			{
				TwoDayDetailedHandler twoDay = c.Get<TwoDayDetailedHandler>("twodayListHdlr");
				// Each pass starts at the current conditions cell and presses Right day + 1 times;
				// for day 0, one Right selects index 1, which is today. Days 0 and 1 open the
				// two-day list on that day, and day 2 opens the single-day detail.
				for (int day = 0; day < 3; day++)
				{
					Grid(c).SetSelectedIndexToStart();
					for (int i = 0; i <= day; i++)
						c.Key(Keys.Right);
					c.Key(Keys.Return);
					if (day < 2)
					{
						Assert.Equal(View.Location2Day, c.Form.ViewType);
						Assert.Equal(day, twoDay.GetSelectedIndex());
						Assert.Equal(Day(day), ((WeaForecastItem)twoDay.GetSelectedItem()).DayOfWeek);
						// The two-day view's View menu must contain the alerts entry.
						Assert.True(c.Get<MenuItem>("menuItemViewContents").MenuItems.Contains(c.Get<MenuItem>("menuWeatherAlerts")));
					}
					else
					{
						Assert.Equal(View.ForecastDetail, c.Form.ViewType);
						Assert.Equal(Day(day), ((WeaForecastItem)c.Get<WeaItemDetailControl>("ItemDetailControl").Item).DayOfWeek);
					}
					// Each view has its own back item: menuItemBack2 for the two-day list,
					// menuItemBack for the detail.
					c.Menu(day < 2 ? "menuItemBack2" : "menuItemBack");
				}
			}
		}

		[Fact]
		public void MarineSwitchesTheGridToTheMarineForecastAndBack()
		{
			using (Channel c = Opened("10001"))
			{
				ForecastControl grid = Grid(c);
				// Marine relabels both the menu item and the fourth command bar button to 7-Day;
				// pressing that button switches back.
				c.Press("Marine");
				Assert.True(grid.DisplayMarineForecast);
				Assert.Equal("7-Day", c.Get<MenuItem>("menuItemMarine").Text);
				Assert.Equal("7-Day", Bar(c)[3]);
				// In marine mode, the cell tapped at (130, 10) holds tonight's segment in this
				// data.
				c.Tap(grid, 130, 10);
				Assert.Equal(View.MarineDetail, c.Form.ViewType);
				WeaMarineForecastItem item = (WeaMarineForecastItem)c.Get<WeaItemDetailControl>("ItemDetailControl").Item;
				Assert.Equal(Day(0) + " Night", item.DayOfWeek + " " + item.DaySegment);
				c.Press("Back");
				c.Press("7-Day");
				Assert.False(grid.DisplayMarineForecast);
				Assert.Equal("Marine", Bar(c)[3]);
				grid.SetSelectedIndexToStart();
				// After switching back, the first cell is the current conditions item again.
				Assert.IsType<WeaCurrentLocation>(grid.GetSelectedObject());
			}
		}

		[Fact]
		public void AlertsOpenFromTheBannerAndTheMenuAndAPlaceWithoutSaysSo()
		{
			using (Channel c = Opened("60601"))
			{
				WeatherWatchControl alerts = c.Get<WeatherWatchControl>("WeatherAlertList");
				// The tap at (120, 5) near the grid's top opens the wind advisory that the served
				// data gives 60601.
				c.Tap(Grid(c), 120, 5);
				Assert.Equal(View.AlertDetail, c.Form.ViewType);
				string text = "";
				// Joins the private allLines of the alert list, reading each line's text field by
				// reflection, so the whole alert can be matched at once.
				foreach (object line in (System.Collections.IEnumerable)Channel.Field(alerts, "allLines"))
					text += line.GetType().GetField("text").GetValue(line) + " ";
				Assert.Matches("^Wind Advisory FROM THE National Weather Service Chicago +Issued: .+ +Expires: .+ +Southwest winds .* vehicles\\.", text);
				c.Press("Back");
				// Return opens the same alert again, and so does the menu entry.
				c.Key(Keys.Return);
				Assert.Equal(View.AlertDetail, c.Form.ViewType);
				c.Press("Back");
				c.Menu("menuWeatherAlerts");
				Assert.Equal(View.AlertDetail, c.Form.ViewType);
			}
			using (Channel c = Opened("75001", "FR"))
			{
				// The French location has no alerts, so this OK closes the message box; Dialogs[0]
				// is the Yes answered while opening.
				c.Answer(DialogResult.OK);
				c.Menu("menuWeatherAlerts");
				Assert.Contains("There are no weather alerts for this location.", c.Dialogs[1]);
				Assert.Equal(View.LocationForecast, c.Form.ViewType);
			}
		}

		[Fact]
		public void BackReturnsEachViewToTheOneItCameFromDownToTheList()
		{
			using (Channel c = Opened("10001"))
			{
				c.Tap(Grid(c), 10, 10);
				c.Menu("menuItemBack");
				Assert.Equal(View.LocationForecast, c.Form.ViewType);
				c.Press("Marine");
				c.Tap(Grid(c), 10, 10);
				c.Press("Back");
				Assert.Equal(View.LocationForecast, c.Form.ViewType);
				c.Press("Back");
				Assert.Equal(View.Locations, c.Form.ViewType);
				Assert.True(c.Form.Visible);
				// Every view opened on the way was popped again by Back, so the form's private
				// CallStack is empty at the list.
				Assert.Empty(c.Get<Stack<View>>("CallStack"));
			}
		}

		[Fact]
		public void KeysMoveThroughTheCellsTheCommandBarAndTheBanner()
		{
			using (Channel c = Opened("10001"))
			{
				ForecastControl grid = Grid(c);
				TuxedoCommandBar bar = c.Get<TuxedoCommandBar>("CommandBar");
				// From cell 0, Left moves focus to the command bar's last button (index 3), and
				// Right returns to cell 0.
				c.Key(Keys.Left);
				Assert.Same(bar, c.Form.ActiveControl);
				Assert.Equal(3, bar.SelectedIndex);
				c.Key(Keys.Right);
				Assert.Same(grid, c.Form.ActiveControl);
				Assert.Equal(0, grid.GetSelectedIndex());
				// Down then Right from 0 gives 3.
				c.Key(Keys.Down);
				c.Key(Keys.Right);
				Assert.Equal(3, grid.GetSelectedIndex());
				// With up false, only the key-down is raised, with no key-up.
				c.Key((Keys)0x83, false);
				c.Key(Keys.Up);
				Assert.Equal(2, grid.GetSelectedIndex());
				c.Key((Keys)0x83, false);
				c.Key(Keys.Down);
				c.Key(Keys.Up);
				Assert.Equal(1, grid.GetSelectedIndex());
				// Up from cell 1 reaches the command bar, and Up from the bar selects the last
				// cell, 7.
				c.Key(Keys.Up);
				Assert.Same(bar, c.Form.ActiveControl);
				c.Key(Keys.Up);
				Assert.Equal(7, grid.GetSelectedIndex());
				c.Key(Keys.Down);
				// Down and Return from there turn on the marine forecast.
				c.Key(Keys.Return);
				Assert.True(grid.DisplayMarineForecast);
			}
			using (Channel c = Opened("60601"))
			{
				ForecastControl grid = Grid(c);
				c.Key(Keys.Left);
				// For 60601, which has an alert banner, Left leaves no cell selected, shown as -1.
				Assert.Equal(-1, grid.GetSelectedIndex());
				c.Key(Keys.Up);
				Assert.Same(c.Get<TuxedoCommandBar>("CommandBar"), c.Form.ActiveControl);
				// Three Downs from the command bar select cell 2, and two Ups return to -1.
				c.Key(Keys.Down);
				c.Key(Keys.Down);
				c.Key(Keys.Down);
				Assert.Equal(2, grid.GetSelectedIndex());
				c.Key(Keys.Up);
				c.Key(Keys.Up);
				Assert.Equal(-1, grid.GetSelectedIndex());
			}
		}

		class Host : IProvideCommonService
		{
			/// <summary>
			/// Each ShareContent call adds two entries, its context and then its content.
			/// </summary>
			public readonly List<object> Shared = new List<object>();
			public void ChannelFormReady(string channel, BaseForm form) { }
			public void ChannelFormClosing(BaseForm form) { }
			public void ShareContent(BaseForm form, ShareContext context, object content)
			{
				Shared.Add(context);
				Shared.Add(content);
			}
		}

		[Fact]
		public void ShareHandsTheHostTheItemShown()
		{
			Host host = new Host();
			// CommonService is static, so the finally resets it for later tests; parallel runs are
			// disabled for this assembly.
			Utility.CommonService = host;
			try
			{
				using (Channel c = Opened("60601"))
				{
					c.Menu("menuShare");
					Assert.Equal(ShareContext.Item, host.Shared[0]);
					Assert.IsType<WeaCurrentLocation>(host.Shared[1]);
					// Up and Return open the alert from the banner; sharing there passes the List
					// context with the alert.
					c.Key(Keys.Up);
					c.Key(Keys.Return);
					c.Menu("menuShare");
					Assert.Equal(ShareContext.List, host.Shared[2]);
					Assert.Equal("Wind Advisory", ((WeaWatchItem)host.Shared[3]).Title);
					c.Press("Back");
					// The tap at (10, 50) opens a view whose share menu passes the current
					// conditions, as entries 4 and 5.
					c.Tap(Grid(c), 10, 50);
					c.Menu("menuShare2");
					Assert.IsType<WeaCurrentLocation>(host.Shared[5]);
				}
			}
			finally
			{
				Utility.CommonService = null;
			}
		}

		[Fact]
		public void ATapOnAListMovesTheKeyboardFocusToIt()
		{
			using (Channel c = Opened("10001"))
			{
				// Right selects today and Return opens the two-day list; Left then moves focus to
				// the command bar, so the tap must take focus back.
				c.Key(Keys.Right);
				c.Key(Keys.Return);
				RenderedListControl list = c.Get<RenderedListControl>("TwoDayDetailedList");
				c.Key(Keys.Left);
				Assert.Same(c.Get<TuxedoCommandBar>("CommandBar"), c.Form.ActiveControl);
				c.Tap(list, 5, 5);
				Assert.Same(list, c.Form.ActiveControl);
				Assert.True(list.HasFocus);
			}
		}
	}
}
