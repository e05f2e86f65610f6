/*
 * Checks the ways weather gets fetched through the main form: Update for the whole list, Update
 * Location for one row, Update inside a location's view, the question on opening a location
 * without data, city candidates, changed units and a stopped server. Each test saves locations in
 * a served Channel, starts a fetch with a key, menu, command bar press or tap, and waits with
 * Until for CacheAvailable, a changed Timestamp or ProxyControl going back to null. City and
 * Current are shared with the other test classes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Server;
using Weather.Forms;
using Xunit;

namespace Weather.Tests
{
	public class UpdateTests
	{
		/// <summary>
		/// Sets only city, state and country on a new LocationItem.
		/// </summary>
		public static LocationItem City(string city, string state, string country)
		{
			LocationItem item = new LocationItem();
			item.City = city;
			item.State = state;
			item.Country = country;
			return item;
		}

		/// <summary>
		/// Returns the first current-weather entry, or null when none has been stored.
		/// </summary>
		public static WeaCurrentLocation Current(LocationItem item)
		{
			System.Collections.IEnumerator e = item.GetEnumerator(LocationItem.CacheTypeEnum.CurrentWeather);
			return e.MoveNext() ? (WeaCurrentLocation)e.Current : null;
		}

		[Fact]
		public void UpdateOnTheListFetchesEveryLocationAndTheRowsShowTheirTimestamps()
		{
			using (Channel c = new Channel().Served().Saved(Channel.Zip("10001"), Channel.Zip("60601")).Start())
			{
				List<LocationItem> items = WeatherCache.Instance.Items;
				c.Menu("menuUpdate");
				c.Until(() => items.TrueForAll(i => i.CacheAvailable));
				// The caches are emptied after the menu Update, so the second wait shows that the
				// command bar's Update fetched again.
				items.ForEach(i => i.ClearCache(0xff));
				c.Press("Update");
				c.Until(() => items.TrueForAll(i => i.CacheAvailable));
				// Timestamps read as month/day followed by hours:minutes and AM or PM.
				Assert.All(items, i => Assert.Matches(@"^\d+/\d+ \d+:\d\d [AP]M$", i.Timestamp));
				Assert.True(c.Get<RenderedListControl>("LocationsList").Visible);
			}
		}

		[Fact]
		public void UpdateLocationOnTheListFetchesOnlyTheSelectedOne()
		{
			using (Channel c = new Channel().Served().Saved(Channel.Zip("10001"), Channel.Zip("60601")).Start())
			{
				List<LocationItem> items = WeatherCache.Instance.Items;
				c.Answer(DialogResult.Yes);
				c.Key(Keys.Return);
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.LocationForecast);
				c.Press("Back");
				// A marker timestamp on the first row shows whether a later fetch touched it.
				items[0].Timestamp = "before";
				c.Key(Keys.Down);
				// With the second row selected, Update Location fetches that row and leaves the
				// marker on the first.
				c.Menu("menuUpdateLocation");
				c.Until(() => items[1].CacheAvailable);
				Assert.Equal("before", items[0].Timestamp);
			}
		}

		[Fact]
		public void UpdateInALocationsViewFetchesOnlyThatOne()
		{
			using (Channel c = new Channel().Served().Saved(Channel.Zip("10001"), Channel.Zip("60601")).Start())
			{
				List<LocationItem> items = WeatherCache.Instance.Items;
				c.Key(Keys.Down);
				c.Answer(DialogResult.Yes);
				c.Key(Keys.Return);
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.LocationForecast);
				items[1].Timestamp = "before";
				c.Press("Update");
				c.Until(() => items[1].Timestamp != "before");
				items[1].Timestamp = "before";
				// Switching to metric before the menu Update makes the refetched current item, the
				// one the control has selected, report UsesMetric.
				ExpressSettings.DefaultUnits = "Metric";
				c.Menu("menuItemUpdate");
				c.Until(() => items[1].Timestamp != "before");
				// The first location is never opened, and neither update fetches it.
				Assert.False(items[0].CacheAvailable);
				Assert.True(((WeaCurrentLocation)c.Get<Weather.Controls.ForecastControl>("ForecastControl").GetSelectedObject()).UsesMetric);
				Assert.Equal(MainForm.ViewTypes.LocationForecast, c.Form.ViewType);
			}
		}

		[Fact]
		public void OpeningALocationWithoutDataAsksWhetherToFetchIt()
		{
			using (Channel c = new Channel().Served().Saved(Channel.Zip("60601")).Start())
			{
				LocationItem item = WeatherCache.Instance.Items[0];
				c.Answer(DialogResult.No);
				c.Key(Keys.Return);
				Assert.Contains("There is no weather data for 60601. Get it now?", c.Dialogs[0]);
				Assert.Equal(MainForm.ViewTypes.Locations, c.Form.ViewType);
				// No keeps the list and starts no fetch, so no proxy control appears.
				Assert.Null(c.Form.ProxyControl);
				c.Answer(DialogResult.Yes);
				c.Key(Keys.Return);
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.LocationForecast);
				Assert.True(item.CacheAvailable);
			}
		}

		[Fact]
		public void ACityTheServerCantPlaceOffersItsCandidatesAndTheChosenOneIsFetched()
		{
			using (Channel c = new Channel().Served().Saved(City("Springfield", "", "US")).Start())
			{
				LocationItem item = WeatherCache.Instance.Items[0];
				List<object> candidates = new List<object>();
				c.Answer(DialogResult.Yes);
				c.Answer(delegate(Form f)
				{
					// The candidate form lists Springfield, IL and Springfield, MA; selecting
					// index 1 and invoking the list's action picks MA.
					DefaultListHandler list = (DefaultListHandler)Channel.Field(f, "rlCitiesHandler");
					for (int i = 0; i < list.GetNumItems(); i++)
						candidates.Add(list.GetItem(i));
					list.SetSelectedIndex(1);
					((RenderedListControl)f.Controls["rlCities"]).Action();
					return true;
				});
				c.Key(Keys.Return);
				c.Until(() => c.Dialogs.Count == 2);
				Assert.Equal(new object[] { "Springfield, IL, US", "Springfield, MA, US" }, candidates);
				Assert.Equal(new[] { "Springfield", "MA", "US" }, new[] { item.City, item.State, item.Country });
				// Choosing a candidate rewrites the location but fetches nothing; a second Return
				// answered Yes fetches it.
				Assert.False(item.CacheAvailable);

				c.Answer(DialogResult.Yes);
				c.Key(Keys.Return);
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.LocationForecast);
				Assert.Equal("Springfield, MA", Current(item).Name);
			}
		}

		[Fact]
		public void ChangedUnitsFetchEverythingAgainInTheNewUnits()
		{
			// The channel is not started yet, so the units can change first: English is the stored
			// setting and Metric the one in force at start.
			using (Channel c = new Channel("DefaultUnits=English").Served().Saved(Channel.Zip("10001")))
			{
				LocationItem item = WeatherCache.Instance.Items[0];
				c.Setting("DefaultUnits", "Metric");
				c.Start();
				// Start refetches in the new units without any key being pressed.
				c.Until(() => item.CacheAvailable);
				Assert.True(Current(item).UsesMetric);
				Assert.Equal("Metric", WeatherCache.Instance.DefaultUnits);

				// Switching back to English in the settings dialog refetches in English and
				// updates the cache's DefaultUnits.
				c.Answer(delegate(Form f)
				{
					((ComboBox)f.Controls["units"]).SelectedItem = "English";
					f.DialogResult = DialogResult.OK;
					return true;
				});
				c.Menu("menuExpressSettings");
				c.Until(() => WeatherCache.Instance.DefaultUnits == "English");
				Assert.False(Current(item).UsesMetric);
			}
		}

		[Fact]
		public void AStartOnALocationAfterTheUnitsChangedOpensItOnceRefetched()
		{
			using (Channel c = new Channel("DefaultUnits=English").Served().Saved(Channel.Zip("10001")))
			{
				LocationItem item = WeatherCache.Instance.Items[0];
				c.Setting("DefaultUnits", "Metric");
				// A new MainForm with InitialLocation set replaces the channel's form; showing it
				// must refetch in metric before the forecast view opens.
				c.Form = new MainForm();
				c.Form.Properties["InitialLocation"] = item;
				c.Form.Show();
				c.Until(() => c.Form.ViewType == MainForm.ViewTypes.LocationForecast);
				Assert.True(Current(item).UsesMetric);
			}
		}

		[Fact]
		public void TheHeldRowsUpdateLocationFetchesOnlyThatOne()
		{
			using (Channel c = new Channel().Served().Saved(Channel.Zip("10001"), Channel.Zip("60601")).Start())
			{
				List<LocationItem> items = WeatherCache.Instance.Items;
				RenderedListControl menu = c.Get<RenderedListControl>("rlMenu");
				c.Key(Keys.Down);
				// Down selects the second row, but the right-button tap at 30, 10 holds the row
				// under it, so the menu acts on the first location, as the assertions show.
				c.Tap(c.Get<RenderedListControl>("LocationsList"), 30, 10, MouseButtons.Right);
				// Per the test's name, the tap at the menu's mid-height picks its Update Location
				// entry.
				c.Tap(menu, 5, menu.Height / 2);
				c.Until(() => c.Form.ProxyControl == null);
				Assert.True(items[0].CacheAvailable);
				Assert.False(items[1].CacheAvailable);
			}
		}

		[Fact]
		public void UpdateWithTheServerDownEndsAndTheListStaysUsable()
		{
			using (Channel c = new Channel().Served().Saved(Channel.Zip("10001"), Channel.Zip("60601")))
			{
				c.Server.Stop();
				c.Start();
				c.Menu("menuUpdate");
				// With the server down, the update still ends, shown by ProxyControl going back to
				// null.
				c.Until(() => c.Form.ProxyControl == null);
				Assert.NotEqual(string.Empty, ProxyServerBase.LastError);
				Assert.False(WeatherCache.Instance.Items[0].CacheAvailable);
				Assert.True(c.Get<RenderedListControl>("LocationsList").Visible);
				// The list still takes keys after the failed update.
				c.Key(Keys.Down);
				Assert.Same(WeatherCache.Instance.Items[1], c.Get<Weather.Handler_Support.LocationListHandler>("locationsListHdlr").GetSelectedItem());
			}
		}
	}
}
