/*
 * Checks what the channel writes into its data folder and tells the host's common service: the
 * home screen location, the open counter, the ready and closing calls, and menu labels after a
 * locale change. RecordingService logs each IProvideCommonService call as a short string, and Gps
 * turns a zip location into the GPS type.
 */
using System.Collections.Generic;
using System.IO;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using Xunit;

namespace Weather.Tests
{
	/// <summary>What the channel tells the host: the home screen's location, its tracking, the calls of the common service, the locale.</summary>
	public class HostServicesTests
	{
		class RecordingService : IProvideCommonService
		{
			public readonly List<string> Calls = new List<string>();
			public void ChannelFormReady(string channel, BaseForm form) { Calls.Add("Ready " + channel); }
			public void ChannelFormClosing(BaseForm form) { Calls.Add("Closing"); }
			public void ShareContent(BaseForm form, ShareContext context, object content) { Calls.Add("Share"); }
		}

		static LocationItem Gps(string zip)
		{
			LocationItem item = Channel.Zip(zip);
			item.LocType = LocationItem.LocationTypeEnum.GPS;
			return item;
		}

		[Fact]
		public void ClosingWritesTheFirstGpsLocationToTheHomeScreen()
		{
			using (Channel c = new Channel())
			{
				string home = Path.Combine(c.Data, "homesettings.txt");
				File.WriteAllLines(home, new[] { "ShowWeather=True" });
				c.Saved(Channel.Zip("10001"), Gps("60601"), Gps("94103")).Start();
				c.Menu("menuPageOne");
				Assert.Equal(new[] { "ShowWeather=True", "WeatherLocation=60601" }, File.ReadAllLines(home));
			}
			using (Channel c = new Channel().Saved(Gps("60601")).Start())
			{
				c.Menu("menuPageOne");
				Assert.False(File.Exists(Path.Combine(c.Data, "homesettings.txt")));
			}
		}

		[Fact]
		public void OpeningIsTrackedAndTheHostToldOnceEach()
		{
			RecordingService host = new RecordingService();
			// CommonService is static, so the finally clears it for later tests.
			Utility.CommonService = host;
			try
			{
				using (Channel c = new Channel().Saved(Channel.Zip("10001")))
				{
					string tracking = Path.Combine(c.Data, "channels.txt");
					// Starting the counter at 1 shows that one opening adds one, giving 2; the
					// host hears Ready once and Closing once.
					File.WriteAllLines(tracking, new[] { "WEATHER.OPEN_CHANNEL=1" });
					c.Start();
					c.Menu("menuPageOne");
					Assert.Equal(new[] { "Ready WEATHER", "Closing" }, host.Calls);
					Assert.Equal(new[] { "WEATHER.OPEN_CHANNEL=2" }, File.ReadAllLines(tracking));
				}
			}
			finally
			{
				Utility.CommonService = null;
			}
		}

		[Fact]
		public void LocaleChangeRelabelsTheMenus()
		{
			using (Channel c = new Channel().Saved(Channel.Zip("10001")).Start())
			{
				// Blanks the label first, so only the locale event can have restored it.
				c.Get<System.Windows.Forms.MenuItem>("menuNewLocation").Text = "?";
				BaseStrings.RaiseLocaleChanged();
				Assert.Equal("New Location", c.Get<System.Windows.Forms.MenuItem>("menuNewLocation").Text);
			}
		}
	}
}
