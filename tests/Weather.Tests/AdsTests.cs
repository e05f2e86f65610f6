/*
 * Tests the weather channel's ads, which are read from ads.txt in the channel's data folder: the
 * Weather ad that takes row 0 of the location list, the Banner ads with the banner's status line,
 * and the counts that the channel writes back to the file. Each test first writes the whole ads
 * file through WithAds, then saves locations, starts the channel and drives it through menus, keys
 * and queued dialog answers. Afterwards it reads the list, the banner's messages or the file
 * again. StartWatchingBanner replaces Start where the first banner message has to be caught.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using Weather.Forms;
using Weather.Handler_Support;
using Xunit;

namespace Weather.Tests
{
	/// <summary>The weather ad row of the location list and the banner, with the ads of ads.txt.</summary>
	public class AdsTests
	{
		/// <summary>
		/// The file is written before the channel is saved or started, one ad per line, with fields
		/// split by '|'; a test that wants no ad passes "#" alone.
		/// </summary>
		static Channel WithAds(params string[] ads)
		{
			Channel c = new Channel();
			File.WriteAllLines(Path.Combine(c.Data, "ads.txt"), ads);
			return c;
		}

		static string[] AdsFile(Channel c)
		{
			return File.ReadAllLines(Path.Combine(c.Data, "ads.txt"));
		}

		static string Desc(object item)
		{
			return ((LocationItem)item).LocationDesc;
		}

		/// <summary>
		/// AdItem is not public on BaseListHandler, so reflection reads it; the ad has no row of
		/// its own there, and null means the list holds no ad.
		/// </summary>
		static string ShownAd(LocationListHandler list)
		{
			object ad = typeof(BaseListHandler).GetProperty("AdItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list, null);
			return ad == null ? null : ((AdvertisingItem)ad).GetTickerText();
		}

		/// <summary>Starts the channel, recording each banner message as it comes on screen.</summary>
		static List<string> StartWatchingBanner(Channel c)
		{
			List<string> shown = new List<string>();
			c.Form = new MainForm();
			// The handler is attached before Show and Pump, so the first message, the status line,
			// is recorded as well; the tests read it as shown[0].
			c.Get<VerticalTickerControl>("AdsBanner").EventTickerChanged += delegate(object s, object key) { shown.Add(((ISupportGetTickerText)key).GetTickerText()); };
			c.Form.Show();
			c.Pump();
			return shown;
		}

		[Fact]
		public void WeatherAdTakesRowZeroAndCountsAnImpression()
		{
			using (Channel c = WithAds("Weather|False|0|0|Umbrellas on sale").Saved(Channel.Zip("10001"), Channel.Zip("60601")).Start())
			{
				LocationListHandler list = c.Get<LocationListHandler>("locationsListHdlr");
				// Two saved places plus the ad give three rows; row 0 holds no LocationItem, and
				// the selection starts on the first place, at row 1.
				Assert.Equal(3, list.GetNumItems());
				Assert.Null(list.GetItem(0));
				Assert.Equal("10001", Desc(list.GetItem(1)));
				Assert.Equal("10001", Desc(list.GetSelectedItem()));
				c.Menu("menuPageOne");
				// The file is read after the menu command, and the expected line differs from the
				// written one only in its third field, which goes from 0 to 1.
				Assert.Equal(new[] { "Weather|False|1|0|Umbrellas on sale" }, AdsFile(c));
			}
		}

		[Fact]
		public void RefreshedAdsReplaceTheAdRow()
		{
			using (Channel c = WithAds("Weather|False|0|0|Umbrellas on sale").Saved(Channel.Zip("10001")).Start())
			{
				LocationListHandler list = c.Get<LocationListHandler>("locationsListHdlr");
				Assert.Equal("Umbrellas on sale", ShownAd(list));
				File.WriteAllLines(Path.Combine(c.Data, "ads.txt"), new[] { "Weather|False|0|0|Sunglasses on sale" });
				// The new ad is awaited with Until rather than asserted at once, since the list is
				// not expected to change at the moment the file is written.
				c.Until(() => ShownAd(list) == "Sunglasses on sale");
			}
		}

		[Fact]
		public void BannerShowsTheStatusLineThenTheAdsAndReturnRunsTheShownAd()
		{
			using (Channel c = WithAds("Banner|False|0|0|Coffee at the corner").Saved(Channel.Zip("10001")))
			{
				List<string> shown = StartWatchingBanner(c);
				c.Until(() => shown.Contains("Coffee at the corner"));
				Assert.Equal("Choose Update to get the latest weather", shown[0]);
				c.Key(Keys.Down);
				c.Key(Keys.Down);
				// Two Down keys from the list move the focus to the banner; this is checked before
				// Return runs the ad being shown.
				Assert.Same(c.Get<VerticalTickerControl>("AdsBanner"), c.Form.ActiveControl);
				c.Key(Keys.Return);
				// This ad has False in its second field, so running it leaves the channel open;
				// the next test uses True, and then the form closes.
				Assert.False(c.Form.IsDisposed);
				c.Menu("menuPageOne");
				string[] ad = AdsFile(c)[0].Split('|');
				Assert.NotEqual("0", ad[2]);
				Assert.Equal("1", ad[3]);
			}
		}

		[Fact]
		public void TappingAnAdThatAsksForMoreClosesTheChannelToExtras()
		{
			using (Channel c = WithAds("Banner|True|0|0|More weather extras").Saved(Channel.Zip("10001")))
			{
				List<string> shown = StartWatchingBanner(c);
				c.Until(() => shown.Contains("More weather extras"));
				// The tap goes through the non-public OnMouseDown, with the left button at point
				// (5, 5).
				Channel.Raise(c.Get<VerticalTickerControl>("AdsBanner"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				c.Pump();
				Assert.True(c.Form.IsDisposed);
				Assert.Equal(CommonViewType.Extras, c.Form.ReturnType);
			}
		}

		[Fact]
		public void BannerStatusLineFollowsTheLocationsAndTheLastUpdate()
		{
			// Only the ad row and no location: the channel says there are none, and prompts for New.
			using (Channel c = WithAds("Weather|False|0|0|Umbrellas on sale", "Banner|False|0|0|Coffee"))
			{
				// The OK answer is queued before the start, for the no-locations dialog whose text
				// is then read from Dialogs.
				c.Answer(DialogResult.OK);
				List<string> shown = StartWatchingBanner(c);
				Assert.Contains("You have no saved locations", c.Dialogs[0]);
				Assert.Equal("Choose New to add a location", shown[0]);
			}
			using (Channel c = WithAds("Banner|False|0|0|Coffee"))
			{
				// This is set before the locations are saved and the channel is started; 14:05 on
				// 7 March shows as "3/7, 02:05 PM".
				WeatherCache.Instance.DateLastUpdated = new System.DateTime(2024, 3, 7, 14, 5, 0);
				c.Saved(Channel.Zip("10001"));
				Assert.Equal("Weather updated 3/7, 02:05 PM", StartWatchingBanner(c)[0]);
			}
		}

		[Fact]
		public void BannerStaysHiddenWithoutBannerAdsOrWhenSwitchedOff()
		{
			using (Channel c = WithAds("Weather|False|0|0|Umbrellas on sale").Saved(Channel.Zip("10001")).Start())
				Assert.False(c.Form.AdBannerVisible);
			using (Channel c = new Channel("ShowBannerAds=False"))
			{
				File.WriteAllLines(Path.Combine(c.Data, "ads.txt"), new[] { "Banner|False|0|0|Coffee" });
				c.Saved(Channel.Zip("10001")).Start();
				Assert.False(c.Form.AdBannerVisible);
			}
		}

		/// <summary>The selection at the start, after Delete and after New, with and without the ad row.</summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SelectionRulesCountTheAdRow(bool withAd)
		{
			using (Channel c = WithAds(withAd ? "Weather|False|0|0|Umbrellas on sale" : "#").Saved(Channel.Zip("10001"), Channel.Zip("60601"), Channel.Zip("94103")).Start())
			{
				LocationListHandler list = c.Get<LocationListHandler>("locationsListHdlr");
				int ad = withAd ? 1 : 0;
				// The ad offset shifts every expected index below: 1 with the ad row, 0 without
				// it.
				Assert.Equal(ad, list.GetSelectedIndex());

				c.Answer(DialogResult.Yes);
				c.Menu("menuDeleteLocation");
				// Deleting the first place, after a Yes to the confirmation, leaves the selection
				// on the place that followed it.
				Assert.Equal("60601", Desc(list.GetSelectedItem()));

				list.SetSelectedIndex(ad + 1);
				c.Answer(DialogResult.Yes);
				c.Menu("menuDeleteLocation");
				// 60601 and 94103 remain, at ad and ad+1; deleting the last one moves the
				// selection back to the place before it.
				Assert.Equal(ad, list.GetSelectedIndex());
				Assert.Equal("60601", Desc(list.GetSelectedItem()));

				c.Answer(f => new LocationForm(f).Do("=30301").Ok());
				c.Menu("menuNewLocation");
				Assert.Equal(ad + 1, list.GetSelectedIndex());
				// The new place is added after 60601 and selected, so it lands at index ad+1.
				Assert.Equal("30301", Desc(list.GetSelectedItem()));
			}
		}
	}
}
