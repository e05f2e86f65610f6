/*
 * Exercises ForecastControl outside the channel's own screens: each test starts a Channel with
 * saved locations, docks the control in a separate form and drives it through Key, which calls the
 * control's move and action methods directly and then pumps the channel. Place builds locations
 * with canned current weather and seven days, and optionally marine, watch and radar data. Part
 * reaches the control's named children, Labels reads the forecast bar and Drawn looks for painted
 * white. The selected list records in order each ForecastItemSelected, RadarSelected and
 * AlertSelected raised after Host has wired them, and the assertions compare that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using Weather.Prototype.Controls;
using Xunit;

namespace Weather.Tests
{
	/// <summary>
	/// The prototype forecast control hosted by a form of a caller's while the channel's MainForm
	/// runs; the form hands it the keys as the channel's forms do.
	/// </summary>
	public class PrototypeForecastTests : IDisposable
	{
		/// <summary>
		/// Set only by Host, so Dispose checks it for null before disposing it.
		/// </summary>
		Channel c;
		Form host = new Form();
		ForecastControl fc = new ForecastControl();
		/// <summary>
		/// Events in the order raised: forecast selections as the event's Item, radar and alert as
		/// the strings "radar" and "alert".
		/// </summary>
		List<object> selected = new List<object>();

		/// <summary>
		/// Gives a location the current reading 71 and Sunny plus seven forecast days, with
		/// abbreviations starting at today and highs from 70 to 76 (day i gets 70 + i). With extras
		/// it also puts three WeaMarineForecastItem entries into the Forecast cache, adds one watch
		/// and sets the radar flag, which the tests expect to produce the Marine, Radar and Alert!
		/// labels.
		/// </summary>
		static LocationItem Place(string zip, bool extras)
		{
			LocationItem item = Channel.Zip(zip);
			WeaCurrentLocation cur = new WeaCurrentLocation();
			cur.Temperature = "71";
			cur.Description = "Sunny";
			item.AddItem(cur, LocationItem.CacheTypeEnum.CurrentWeather);
			for (int i = 0; i < 7; i++)
			{
				WeaForecastItem day = new WeaForecastItem();
				day.DayOfWeekAbbr = DateTime.Today.AddDays(i).ToString("ddd");
				day.HighTemp = (70 + i).ToString();
				item.AddItem(day, LocationItem.CacheTypeEnum.Forecast);
			}
			if (extras)
			{
				for (int i = 0; i < 3; i++)
					item.AddItem(new WeaMarineForecastItem(), LocationItem.CacheTypeEnum.Forecast);
				item.AddItem(new WeaWatchItem(), LocationItem.CacheTypeEnum.WeatherWatch);
				item.RadarImageAvailable = true;
			}
			return item;
		}

		/// <summary>
		/// Saves and starts the places, docks the control to fill the host form, shows it, then
		/// sets the first place and the focus. Handlers are attached only after that, so selected
		/// holds only what later keys and taps raise. The closing Pump lets queued UI work run
		/// before the test looks. places must not be empty, since places[0] is read.
		/// </summary>
		void Host(params LocationItem[] places)
		{
			c = new Channel().Saved(places).Start();
			fc.Dock = DockStyle.Fill;
			host.Controls.Add(fc);
			host.Show();
			fc.LocationItem = places[0];
			fc.SetFocus();
			fc.ForecastItemSelected += delegate(object s, Weather.Controls.ForecastEventArgs e) { selected.Add(e.Item); };
			fc.RadarSelected += delegate { selected.Add("radar"); };
			fc.AlertSelected += delegate { selected.Add("alert"); };
			c.Pump();
		}

		/// <summary>
		/// Looks a child up by name in the control's own Controls collection; an unknown name gives
		/// null, and a child of another type throws InvalidCastException.
		/// </summary>
		T Part<T>(string name) where T : Control
		{
			return (T)fc.Controls[name];
		}

		/// <summary>
		/// Only Left, Right, Up, Down and Return reach the control; any other key does nothing.
		/// Every call pumps the channel afterwards, so the effects of the move are visible to the
		/// next assertion.
		/// </summary>
		void Key(Keys key)
		{
			switch (key)
			{
				case Keys.Left: fc.MoveLeft(false); break;
				case Keys.Right: fc.MoveRight(false); break;
				case Keys.Up: fc.MoveUp(); break;
				case Keys.Down: fc.MoveDown(); break;
				case Keys.Return: fc.Action(); break;
			}
			c.Pump();
		}

		/// <summary>True when the part draws something in white, as the bars draw their text.</summary>
		static bool Drawn(Control part)
		{
			// A zero width or height makes the Bitmap constructor throw, so the part must already
			// be laid out. The match compares full ARGB, so only opaque pure white counts, and the
			// scan stops at the first such pixel.
			using (Bitmap shot = new Bitmap(part.Width, part.Height))
			{
				part.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
				for (int x = 0; x < shot.Width; x++)
					for (int y = 0; y < shot.Height; y++)
						if (shot.GetPixel(x, y).ToArgb() == Color.White.ToArgb())
							return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the forecast bar's items in index order as their ToString values.
		/// </summary>
		string[] Labels()
		{
			SimpleSelector bar = Part<SimpleSelector>("ForecastSelector");
			List<string> labels = new List<string>();
			for (int i = 0; i < bar.GetNumItems(); i++)
				labels.Add(bar.GetItem(i).ToString());
			return labels.ToArray();
		}

		/// <summary>
		/// The host form is disposed first, then the channel if Host created one.
		/// </summary>
		public void Dispose()
		{
			host.Dispose();
			if (c != null)
				c.Dispose();
		}

		[Fact]
		public void ALocationWithDataShowsItsBarsCurrentConditionsAndSevenDays()
		{
			// The first place has extras and the second has none, so the bar shows five labels
			// here and two after the switch below.
			Host(Place("10001", true), Place("60601", false));
			SimpleSelector locations = Part<SimpleSelector>("LocationSelector");
			Assert.Equal("10001", ((LocationItem)locations.GetItem(locations.SelectedIndex)).LocationDesc);
			Assert.Equal(2, locations.GetNumItems());
			Assert.True(Drawn(locations), "the bar draws its text");
			CurrentForecastControl current = Part<CurrentForecastControl>("CurrentForecast");
			// 71 is the temperature Place gave the current item, read back from the panel's
			// curItem through Channel.Field.
			Assert.Equal("71", ((WeaCurrentLocation)Channel.Field(current, "curItem")).Temperature);
			Assert.Equal(7, ((IList)Channel.Field(Part<SevenDayControl>("SevenDayControl"), "Items")).Count);
			Assert.Equal(new[] { "7-Day", "48-Hour", "Marine", "Radar", "Alert!" }, Labels());
			Assert.True(Drawn(Part<SimpleSelector>("ForecastSelector")));
			Assert.True(current.Visible && !Part<Weather.Controls.SkiReportControl>("SkiReportControl").Visible);

			// Items[1] is the second saved place, the one without extras; setting it directly
			// drops Marine, Radar and Alert! from the bar.
			fc.LocationItem = WeatherCache.Instance.Items[1];
			Assert.Equal(new[] { "7-Day", "48-Hour" }, Labels());

			bool resized = false;
			fc.Resize += delegate { resized = true; };
			// The control is docked to fill the host, so widening the form by 40 resizes it; the
			// Pump lets the layout run before the check.
			host.Width += 40;
			c.Pump();
			Assert.True(resized);
		}

		[Fact]
		public void LeftAndRightOnTheLocationBarMoveToTheNextLocationAndReturnClosesTheChannel()
		{
			LocationItem first = Place("10001", false), second = Place("60601", false);
			Host(first, second);
			// With two places Right moves forward and wraps from the second back to the first, and
			// Left from the first goes back to index 1. Both the control and the channel's
			// MainForm must follow each move.
			Key(Keys.Right);
			Assert.Same(second, fc.LocationItem);
			Assert.Same(second, c.Form.CurItem);
			Key(Keys.Right);
			Assert.Same(first, c.Form.CurItem);
			Key(Keys.Left);
			Assert.Same(second, c.Form.CurItem);
			Assert.Equal(1, Part<SimpleSelector>("LocationSelector").SelectedIndex);

			// Return on the location bar closes the channel's form; the check accepts either a
			// disposed or a hidden form.
			Key(Keys.Return);
			Assert.True(c.Form.IsDisposed || !c.Form.Visible);
		}

		[Fact]
		public void TheForecastBarSwitchesThePanelsAndRaisesRadarAndAlert()
		{
			Host(Place("10001", true));
			SevenDayControl days = Part<SevenDayControl>("SevenDayControl");
			// Two Downs from the location bar, then Right and Return, leave the forecast bar at
			// index 1 with the strip in TwoDay mode. Each later Right and Return steps one label
			// further.
			Key(Keys.Down);
			Key(Keys.Down);
			Key(Keys.Right);
			Key(Keys.Return);
			Assert.Equal(ForecastControl.DisplayMode.TwoDay, days.Mode);
			Assert.Equal(1, Part<SimpleSelector>("ForecastSelector").Index);
			Key(Keys.Right);
			Key(Keys.Return);
			Assert.Equal(ForecastControl.DisplayMode.Marine, days.Mode);
			// In Marine mode the current panel takes a marine item and the strip holds the three
			// marine items that Place added.
			Assert.IsType<WeaMarineForecastItem>(Channel.Field(Part<CurrentForecastControl>("CurrentForecast"), "curItem"));
			Assert.Equal(3, ((IList)Channel.Field(days, "Items")).Count);
			// Radar and Alert! raise their own events, recorded in the order pressed.
			Key(Keys.Right);
			Key(Keys.Return);
			Key(Keys.Right);
			Key(Keys.Return);
			Assert.Equal(new object[] { "radar", "alert" }, selected);

			SimpleSelector bar = Part<SimpleSelector>("ForecastSelector");
			// Right past Alert!, the last label, takes the focus off the bar.
			Key(Keys.Right);
			Assert.False(bar.HasFocus);
			// The tap lands 5 pixels right of the bar's left end image, at half height, which the
			// test expects to hit the first label: the bar gets focus back, goes to index 0 and
			// the strip to SevenDay.
			c.Tap(bar, Utility.LoadImage("ExpressResources.Weather.wbar_left.png").Width + 5, bar.Height / 2);
			Assert.True(bar.HasFocus);
			Assert.Equal(ForecastControl.DisplayMode.SevenDay, days.Mode);
			Assert.Equal(0, bar.Index);
		}

		[Fact]
		public void ReturnOrATapOnTheCurrentPanelOrADayRaisesForecastItemSelected()
		{
			LocationItem place = Place("10001", false);
			Host(place);
			// Copies the forecast days in cache order, so forecast[i] is the day drawn in column
			// i.
			IEnumerator e = place.GetEnumerator(LocationItem.CacheTypeEnum.Forecast);
			List<object> forecast = new List<object>();
			while (e.MoveNext())
				forecast.Add(e.Current);
			Key(Keys.Down);
			Key(Keys.Return);
			// A tap on the current panel raises its item again.
			c.Tap(Part<CurrentForecastControl>("CurrentForecast"), 5, 5);
			SevenDayControl days = Part<SevenDayControl>("SevenDayControl");
			// x falls in the third of seven equal columns: for a 238 pixel strip, 238 / 7 * 2 + 3
			// = 71, which lies in column 2 (68 to 101), so the tap selects forecast[2].
			c.Tap(days, days.Width / 7 * 2 + 3, 5);
			Key(Keys.Return);
			Key(Keys.Right);
			Key(Keys.Return);
			// the 48-hour strip draws no cell for item 0: Right from the bar and Left stop at item 1
			Key(Keys.Up);
			Key(Keys.Right);
			Key(Keys.Return);
			Key(Keys.Right);
			Key(Keys.Return);
			Key(Keys.Left);
			Key(Keys.Return);
			object cur = Channel.Field(Part<CurrentForecastControl>("CurrentForecast"), "curItem");
			// Expected order: the Return and the tap on the current panel give curItem twice, the
			// tap on the third day and the Return after it give forecast[2] twice, Right and
			// Return give forecast[3], and the 48-hour part adds forecast[1] alone.
			Assert.Equal(new[] { cur, cur, forecast[2], forecast[2], forecast[3], forecast[1] }, selected);
		}

		[Fact]
		public void ALocationWithoutDataShowsNothingOfTheOneBefore()
		{
			// The second place comes straight from Channel.Zip and has no cached weather.
			Host(Place("10001", true), Channel.Zip("60601"));
			CurrentForecastControl current = Part<CurrentForecastControl>("CurrentForecast");
			Key(Keys.Right);
			// Moving to the empty place clears the current panel instead of keeping the first
			// place's item.
			Assert.Null(Channel.Field(current, "curItem"));
			Key(Keys.Down);
			Key(Keys.Down);
			Key(Keys.Down);
			// Three Downs and Return in the empty place raise no selection.
			Key(Keys.Return);
			Assert.Empty(selected);

			// Back up to the location bar, Left returns to the first place, and two Downs, two
			// Rights and Return put it in Marine mode. Going back up and Right to the empty place
			// must then clear the marine item too.
			Key(Keys.Up);
			Key(Keys.Up);
			Key(Keys.Up);
			Key(Keys.Left);
			Key(Keys.Down);
			Key(Keys.Down);
			Key(Keys.Right);
			Key(Keys.Right);
			Key(Keys.Return);
			Assert.IsType<WeaMarineForecastItem>(Channel.Field(current, "curItem"));
			Key(Keys.Up);
			Key(Keys.Up);
			Key(Keys.Right);
			Assert.Null(Channel.Field(current, "curItem"));
		}

		[Fact]
		public void ASkiLocationShowsTheSkiReport()
		{
			// A ski location with a report in its SkiReport cache, and a second ski location with
			// none.
			LocationItem ski = new LocationItem();
			ski.LocType = LocationItem.LocationTypeEnum.Ski;
			ski.Resort = "Vail";
			ski.State = "CO";
			WeaSkiReportItem report = new WeaSkiReportItem();
			report.Name = "Vail";
			ski.AddItem(report, LocationItem.CacheTypeEnum.SkiReport);
			LocationItem unfetched = new LocationItem();
			unfetched.LocType = LocationItem.LocationTypeEnum.Ski;
			unfetched.Resort = "Aspen";
			Host(ski, unfetched);
			Weather.Controls.SkiReportControl view = Part<Weather.Controls.SkiReportControl>("SkiReportControl");
			Assert.True(view.Visible);
			Assert.False(Part<CurrentForecastControl>("CurrentForecast").Visible || Part<SevenDayControl>("SevenDayControl").Visible);
			// The view holds the very report object that was added.
			Assert.Same(report, Channel.Field(view, "weaItem"));

			Key(Keys.Right);
			Assert.Null(Channel.Field(view, "weaItem"));
			// Drawing the view after it has lost its report must not throw; an exception here
			// fails the test.
			view.DrawToBitmap(new Bitmap(view.Width, view.Height), view.ClientRectangle);
		}
	}
}
