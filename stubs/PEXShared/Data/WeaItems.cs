// Part of the PEXShared stand-in: the weather data items a location's caches hold. "*" marks a
// value the server did not send; the precipitation fields are empty instead.
using System.Reflection;

namespace PEXShared.Data
{
	/// <summary>Copies every public field, for the copy constructors.</summary>
	public abstract class WeaItemBase
	{
		protected void CopyFrom(WeaItemBase other)
		{
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				f.SetValue(this, f.GetValue(other));
		}
	}

	public class WeaForecastItem : WeaItemBase
	{
		public int Image;
		public string Date = "", DayOfWeek = "", DayOfWeekAbbr = "", DaySegment = "", DaySegmentAbbr = "", Description = "";
		public string HighTemp = "*", LowTemp = "*", Humidity = "*", Comfort = "*", DewPoint = "*";
		public string WindSpeed = "*", WindDirection = "", Visibility = "*", UV_Index = "*", UV_Description = "";
		public string Precip_Probability = "", Rainfall = "", Snowfall = "";
		public bool UsesMetric;

		public WeaForecastItem() { }
		public WeaForecastItem(WeaForecastItem other) { CopyFrom(other); }
	}

	public class WeaMarineForecastItem : WeaItemBase
	{
		public int WaveImage;
		public string Date = "", DayOfWeek = "", DayOfWeekAbbr = "", DaySegment = "", DaySegmentAbbr = "";
		public string WindDescription = "", WindSpeed = "", WindDirection = "", SeaState = "", WaveDescription = "", SurfDescription = "";
		public string WaveHeight = "", MeanWaveDirection = "", MeanWavePeriod = "", WindWaveDirection = "", WindWavePeriod = "";
		public string PeakWaveDirection = "", PeakWavePeriod = "";
		public bool UsesMetric;

		public WeaMarineForecastItem() { }
		public WeaMarineForecastItem(WeaMarineForecastItem other) { CopyFrom(other); }
	}

	public class WeaCurrentLocation : WeaItemBase
	{
		public int Image;
		public string Name = "", Description = "", Temperature = "*", WindSpeed = "*", WindDirection = "";
		public string Humidity = "*", ComfortLevel = "*", DewPoint = "*", Visibility = "*";
		public string BarometricPressure = "*", BarometricTendency = "";
		public bool UsesMetric;

		public WeaCurrentLocation() { }
		public WeaCurrentLocation(WeaCurrentLocation other) { CopyFrom(other); }
	}

	public class WeaSkiReportItem : WeaItemBase
	{
		public string ResortCode = "", Name = "", State_CC = "", NewSnowMinimum = "", NewSnowMaximum = "";
		public string SurfaceCondition = "", BaseMinimum = "", BaseMaximum = "", NumberOfOpenLifts = "", NumberOfOpenTrails = "";
		public string SnowMaking = "", NightSkiing = "", Grooming = "", SkiableMiles = "", SkiableAcres = "", PercentOpen = "";
		public string CrossCountry = "", SnowBoarding = "", Hours = "", OperatingStatus = "", ProjectedOperations = "";
		public string SnowComments = "", Comments = "";
		public bool UsesMetric;
	}

	public class WeaWatchItem : WeaItemBase
	{
		public string Title = "", IssuingOffice = "", Description = "", IssueTime = "", ExpirationTime = "";

		public WeaWatchItem() { }
		public WeaWatchItem(WeaWatchItem other) { CopyFrom(other); }
	}
}
