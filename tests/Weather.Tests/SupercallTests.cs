/*
 * Runs the shared supercall client against a served WeatherServer inside a Channel and checks how
 * replies land in each LocationItem. Fetch queues one SupercallWeather per location, executes the
 * request and returns the proxy. Each test then calls ProcessResponse, whose result and
 * ProxyServerBase.LastError report success or the reason for failure. All reads one of a
 * location's caches and keeps only entries of the requested type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PEXShared.Data;
using PEXShared.Server;
using PEXShared.Server.Supercall;
using Xunit;

namespace Weather.Tests
{
	/// <summary>The supercall weather update between the PEXShared client and the WeatherServer.</summary>
	public class SupercallTests
	{
		static SupercallProxyServer Fetch(params LocationItem[] items)
		{
			SupercallProxyServer proxy = new SupercallProxyServer();
			foreach (LocationItem item in items)
				proxy.Items.Add(new SupercallWeather(item));
			proxy.Execute();
			return proxy;
		}

		/// <summary>
		/// Entries of other types are skipped rather than cast.
		/// </summary>
		static List<T> All<T>(LocationItem item, LocationItem.CacheTypeEnum cache)
		{
			List<T> list = new List<T>();
			System.Collections.IEnumerator e = item.GetEnumerator(cache);
			while (e.MoveNext())
				if (e.Current is T)
					list.Add((T)e.Current);
			return list;
		}

		[Fact]
		public void PlacesAreFoundByPostalCodeByCityAndStateOrByCityAndCountry()
		{
			using (new Channel().Served())
			{
				LocationItem zip = Channel.Zip("10001"), city = UpdateTests.City("chicago", "IL", "US");
				LocationItem abroad = UpdateTests.City("Paris", "Ile-de-France", "FR"), cityAsked = UpdateTests.City("Toronto", "ON", "CA");
				// 99999 is not a known postal code, but with UseCityState the lookup goes by city
				// and state and finds Toronto.
				cityAsked.PostalCode = "99999";
				cityAsked.UseCityState = true;
				Assert.True(Fetch(zip, city, abroad, cityAsked).ProcessResponse());
				// Names come back in the server's form: lower-case chicago is capitalised, and the
				// French region gives way to the country code.
				Assert.Equal(new[] { "New York, NY", "Chicago, IL", "Paris, FR", "Toronto, ON" },
					new[] { UpdateTests.Current(zip).Name, UpdateTests.Current(city).Name, UpdateTests.Current(abroad).Name, UpdateTests.Current(cityAsked).Name });
			}
		}

		[Fact]
		public void ACityNotPlacedExactlyGetsTheCandidatesItMayMean()
		{
			using (new Channel().Served())
			{
				string both = "CITY NOT FOUND.\nSpringfield, IL, US\nSpringfield, MA, US";
				// A missing state, a wrong state and a partial name all get the same two
				// candidates; ProcessResponse still returns true, but nothing is cached.
				foreach (LocationItem item in new[] { UpdateTests.City("Springfield", "", "US"), UpdateTests.City("Springfield", "TX", "US"), UpdateTests.City("spring", "IL", "US") })
				{
					Assert.True(Fetch(item).ProcessResponse());
					Assert.Equal(both, ProxyServerBase.LastError);
					Assert.False(item.CacheAvailable);
				}
				Assert.True(Fetch(UpdateTests.City("Atlantis", "", "US")).ProcessResponse());
				// With no candidate, the error is the bare message.
				Assert.Equal("CITY NOT FOUND.", ProxyServerBase.LastError);
			}
		}

		[Fact]
		public void AFailedRequestEndsFalseAndSaysWhy()
		{
			using (Channel c = new Channel().Served())
			{
				LocationItem known = Channel.Zip("10001");
				// One unknown postal code makes the whole response return false, yet the known
				// location in the same request still gets its data.
				Assert.False(Fetch(Channel.Zip("99999"), known).ProcessResponse());
				Assert.Equal("POSTAL CODE 99999 NOT FOUND.", ProxyServerBase.LastError);
				Assert.True(known.CacheAvailable);

				// An unsupported units value is rejected with its own message.
				c.Setting("DefaultUnits", "Kelvin");
				Assert.False(Fetch(known).ProcessResponse());
				Assert.Equal("UNKNOWN UNITS.", ProxyServerBase.LastError);

				// An HTML page in place of the reply, and later a stopped server, also end false.
				c.Server.Pages["express30_supercall.php"] = query => WeatherServer.Reply.Text("<html>busy</html>");
				Assert.False(Fetch(known).ProcessResponse());

				c.Server.Stop();
				Assert.False(Fetch(known).ProcessResponse());
				Assert.NotEqual(string.Empty, ProxyServerBase.LastError);
			}
		}

		[Fact]
		public void ValuesComeInTheUnitsAsked()
		{
			using (Channel c = new Channel("DefaultUnits=English").Served())
			{
				LocationItem english = Channel.Zip("10001"), metric = Channel.Zip("10001");
				Assert.True(Fetch(english).ProcessResponse());
				c.Setting("DefaultUnits", "Metric");
				Assert.True(Fetch(metric).ProcessResponse());
				// Fetching in metric also moves the cache's DefaultUnits to Metric.
				Assert.Equal("Metric", WeatherCache.Instance.DefaultUnits);

				List<WeaForecastItem> f = All<WeaForecastItem>(english, LocationItem.CacheTypeEnum.Forecast), m = All<WeaForecastItem>(metric, LocationItem.CacheTypeEnum.Forecast);
				Assert.True(m.TrueForAll(i => i.UsesMetric) && !f.Exists(i => i.UsesMetric));
				// Fahrenheit against Celsius * 9 / 5 + 32, within 1.5: a metric high of 20
				// predicts 68, so the English high may be 67 to 69.
				Assert.InRange(int.Parse(f[0].HighTemp) - (int.Parse(m[0].HighTemp) * 9 / 5.0 + 32), -1.5, 1.5);
				// Wind in mph times 1.609 against km/h: 10 mph predicts 16.09, so the metric speed
				// may be 15 to 17.
				Assert.InRange(int.Parse(f[1].WindSpeed) * 1.609 - int.Parse(m[1].WindSpeed), -1.5, 1.5);
				WeaMarineForecastItem feet = All<WeaMarineForecastItem>(english, LocationItem.CacheTypeEnum.Marine)[0];
				WeaMarineForecastItem meters = All<WeaMarineForecastItem>(metric, LocationItem.CacheTypeEnum.Marine)[0];
				// Parsing with the invariant culture reads a point as the decimal separator
				// whatever the test culture; feet times 0.3048 must come within 0.25 of the metric
				// height.
				Assert.InRange(double.Parse(feet.WaveHeight, CultureInfo.InvariantCulture) * 0.3048 - double.Parse(meters.WaveHeight, CultureInfo.InvariantCulture), -0.25, 0.25);
			}
		}

		[Fact]
		public void EachLocationGetsItsOwnWeather()
		{
			using (new Channel().Served())
			{
				LocationItem coast = Channel.Zip("10001"), alert = Channel.Zip("60601"), abroad = UpdateTests.City("Paris", "", "FR"), ski = new LocationItem();
				ski.LocType = LocationItem.LocationTypeEnum.Ski;
				ski.Resort = "killington resort";
				ski.State = "VT";
				// Four kinds in one request: a coastal postal code, one with an alert, a foreign
				// city and a ski resort.
				Assert.True(Fetch(coast, alert, abroad, ski).ProcessResponse());

				Assert.True(All<WeaCurrentLocation>(coast, LocationItem.CacheTypeEnum.Observation).Count > 2);
				List<WeaForecastItem> days = All<WeaForecastItem>(coast, LocationItem.CacheTypeEnum.Forecast);
				Assert.Equal(7, days.Count);
				for (int d = 0; d < 7; d++)
				{
					// Day d is today plus d, dated as MM/dd/yy and named by its English day name;
					// only the first two days have details.
					DateTime date = DateTime.Today.AddDays(d);
					Assert.Equal(date.ToString("MM/dd/yy", CultureInfo.InvariantCulture), days[d].Date);
					Assert.Equal(date.DayOfWeek.ToString(), days[d].DayOfWeek);
					Assert.Equal(d < 2, coast.HasForecastDetails(date));
				}
				Assert.True(coast.MarineAvailable && !coast.AlertsAvailable && coast.RadarImageAvailable);
				Assert.True(alert.AlertsAvailable && !alert.MarineAvailable);
				Assert.Equal("Wind Advisory", All<WeaWatchItem>(alert, LocationItem.CacheTypeEnum.WeatherWatch)[0].Title);
				Assert.False(abroad.RadarImageAvailable);
				Assert.Equal("Killington Resort", All<WeaSkiReportItem>(ski, LocationItem.CacheTypeEnum.SkiReport)[0].Name);
				Assert.Empty(All<WeaForecastItem>(ski, LocationItem.CacheTypeEnum.Forecast));
			}
		}
	}
}
