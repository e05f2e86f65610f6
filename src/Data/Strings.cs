/*
 * Exposes localized text for the Weather project as static string properties, each of which looks
 * up one fixed resource key through a single lazily created instance. The first property read
 * builds that instance, whose private constructor names the resource project and loads resources
 * for the language in ExpressSettings.Language, and all later reads reuse it. Lookup itself is
 * done by GetString, inherited from BaseStrings, so every property here is a thin key-to-string
 * mapping with no caching of its own.
 */
namespace Weather.Data
{
	using PEXShared.Data;

	/// <summary>
	/// Special class which is used for localization
	/// </summary>
	public class Strings : BaseStrings
	{
		#region Variables
		/// <summary>
		/// Holds the one instance; it is private, assigned only by the Instance getter and never
		/// cleared in this class, so once set it lives for the rest of the process.
		/// </summary>
		static Strings _Instance;

		/// <summary>
		/// Gets the instance of this class.
		/// </summary>
		/// <value>The instance.</value>
		static Strings Instance
		{
			// Creates the instance on first read and returns the same object afterwards, so the
			// constructor, and with it the resource load, runs once; the language in effect at
			// that moment is the one every property reports from then on, even if
			// ExpressSettings.Language later changes.
			get
			{
				if (_Instance == null)
				{
					_Instance = new Strings();
				}

				return _Instance;
			}
		}
		#endregion

		#region Constructor - Destructor
		/// <summary>
		/// Prevents a default instance of the <see cref="Strings"/> class from being created.
		/// </summary>
		Strings()
		{
			// Assigned before LoadResources is called, so anything the loading step reads from
			// resourceProject already sees "Weather" rather than its default.
			resourceProject = "Weather";

			// The language setting is read only here, once per instance, which is the only point
			// where the language enters this class.
			LoadResources(ExpressSettings.Language);
		}
		#endregion

		#region Properties

		public static string BaseDepth
		{
			get
			{
				// Each getter passes a literal key to GetString; the key, not the property name,
				// decides which resource text comes back, so renaming a property leaves the text
				// unchanged but editing its key string changes what is shown.
				return Instance.GetString("S1");
			}
		}

		public static string CityLabel
		{
			get
			{
				return Instance.GetString("S2");
			}
		}

		public static string ClickAdText
		{
			get
			{
				return Instance.GetString("S3");
			}
		}

		public static string ComfortFormat
		{
			get
			{
				return Instance.GetString("S4");
			}
		}

		public static string Comments
		{
			get
			{
				return Instance.GetString("S5");
			}
		}

		public static string ConfirmDelete
		{
			get
			{
				return Instance.GetString("S6");
			}
		}

		public static string CrossCountry
		{
			get
			{
				// Keys are not contiguous (this one goes from S6 to S8), so a key cannot be worked
				// out from a property's place in this list; each property must name the exact key
				// its resource uses.
				return Instance.GetString("S8");
			}
		}

		public static string Current
		{
			get
			{
				return Instance.GetString("S9");
			}
		}

		public static string DeleteLocation
		{
			get
			{
				return Instance.GetString("S10");
			}
		}

		public static string DewPointFormat
		{
			get
			{
				return Instance.GetString("S11");
			}
		}

		public static string EditLocation
		{
			get
			{
				return Instance.GetString("S12");
			}
		}

		public static string ErrorMsg1
		{
			get
			{
				return Instance.GetString("S13");
			}
		}

		public static string ErrorMsg2
		{
			get
			{
				return Instance.GetString("S14");
			}
		}

		public static string ErrorMsg3
		{
			get
			{
				return Instance.GetString("S15");
			}
		}

		public static string ErrorMsg4
		{
			get
			{
				return Instance.GetString("S16");
			}
		}

		public static string ErrorMsg5
		{
			get
			{
				return Instance.GetString("S17");
			}
		}

		public static string ErrorMsg6
		{
			get
			{
				return Instance.GetString("S18");
			}
		}

		public static string ExpiresFormat
		{
			get
			{
				return Instance.GetString("S19");
			}
		}

		public static string Grooming
		{
			get
			{
				return Instance.GetString("S20");
			}
		}

		public static string HighTempFormat
		{
			get
			{
				return Instance.GetString("S21");
			}
		}

		public static string HoursOpen
		{
			get
			{
				return Instance.GetString("S22");
			}
		}

		public static string HumidityFormat
		{
			get
			{
				return Instance.GetString("S23");
			}
		}

		public static string IssuedFormat
		{
			get
			{
				return Instance.GetString("S24");
			}
		}

		public static string LiftsOpen
		{
			get
			{
				return Instance.GetString("S25");
			}
		}

		public static string LocInfo
		{
			get
			{
				return Instance.GetString("S26");
			}
		}

		public static string LowTempFormat
		{
			get
			{
				return Instance.GetString("S27");
			}
		}

		public static string Marine
		{
			get
			{
				return Instance.GetString("S28");
			}
		}

		public static string MeanWaveFormat
		{
			get
			{
				return Instance.GetString("S29");
			}
		}

		public static string NewLocation
		{
			get
			{
				return Instance.GetString("S30");
			}
		}

		public static string NewLocStatic
		{
			get
			{
				return Instance.GetString("S31");
			}
		}

		public static string NewSnow
		{
			get
			{
				// Because every access goes through Instance, whichever property is read first
				// anywhere triggers the resource load, so the language must already be set in
				// ExpressSettings before any of these properties is touched.
				return Instance.GetString("S33");
			}
		}

		public static string NightSkiing
		{
			get
			{
				return Instance.GetString("S34");
			}
		}

		public static string NoAlerts
		{
			get
			{
				return Instance.GetString("S35");
			}
		}

		public static string NoData1
		{
			get
			{
				return Instance.GetString("S36");
			}
		}

		public static string NoData2
		{
			get
			{
				return Instance.GetString("S37");
			}
		}

		public static string NoLocations
		{
			get
			{
				return Instance.GetString("S38");
			}
		}

		public static string OpenStatus
		{
			get
			{
				return Instance.GetString("S39");
			}
		}

		public static string OrLabel
		{
			get
			{
				return Instance.GetString("S40");
			}
		}

		public static string PeakWaveFormat
		{
			get
			{
				return Instance.GetString("S41");
			}
		}

		public static string PercentOpen
		{
			get
			{
				return Instance.GetString("S42");
			}
		}

		public static string PrecipFormat
		{
			get
			{
				return Instance.GetString("S43");
			}
		}

		public static string PressureFormat
		{
			get
			{
				return Instance.GetString("S44");
			}
		}

		public static string ProjOpen
		{
			get
			{
				return Instance.GetString("S45");
			}
		}

		public static string Radar
		{
			get
			{
				return Instance.GetString("S46");
			}
		}

		public static string SeaFormat
		{
			get
			{
				return Instance.GetString("S47");
			}
		}

		public static string SevenDay
		{
			get
			{
				return Instance.GetString("S48");
			}
		}

		public static string SkiableAcres
		{
			get
			{
				return Instance.GetString("S49");
			}
		}

		public static string SkiableMiles
		{
			get
			{
				return Instance.GetString("S50");
			}
		}

		public static string Snowboarding
		{
			get
			{
				return Instance.GetString("S52");
			}
		}

		public static string SnowComments
		{
			get
			{
				return Instance.GetString("S53");
			}
		}

		public static string SnowMaking
		{
			get
			{
				return Instance.GetString("S54");
			}
		}

		public static string SpecialMessage
		{
			get
			{
				return Instance.GetString("S55");
			}
		}

		public static string SurfCond
		{
			get
			{
				return Instance.GetString("S57");
			}
		}

		public static string SurfFormat
		{
			get
			{
				return Instance.GetString("S58");
			}
		}

		public static string TempFormat
		{
			get
			{
				return Instance.GetString("S59");
			}
		}

		public static string TrailsOpen
		{
			get
			{
				return Instance.GetString("S60");
			}
		}

		public static string TypeLabel
		{
			get
			{
				return Instance.GetString("S61");
			}
		}

		public static string UpdateLocation
		{
			get
			{
				return Instance.GetString("S62");
			}
		}

		public static string UVIndexFormat
		{
			get
			{
				return Instance.GetString("S63");
			}
		}

		public static string VisibilityFormat
		{
			get
			{
				return Instance.GetString("S64");
			}
		}

		public static string WaveHeightFormat
		{
			get
			{
				return Instance.GetString("S65");
			}
		}

		public static string Weather
		{
			get
			{
				return Instance.GetString("S66");
			}
		}

		public static string WeatherUpdatedFormat
		{
			get
			{
				return Instance.GetString("S68");
			}
		}

		public static string WindFormat
		{
			get
			{
				return Instance.GetString("S69");
			}
		}

		public static string WindWaveFormat
		{
			get
			{
				return Instance.GetString("S70");
			}
		}

		public static string ItemRadar
		{
			get
			{
				// Properties are not ordered by key: ItemRadar uses S75 although it follows
				// WindWaveFormat, and it is distinct from Radar, which reads S46, so the two may
				// return different text.
				return Instance.GetString("S75");
			}
		}

		public static string WeatherAlerts
		{
			get
			{
				return Instance.GetString("S76");
			}
		}

		public static string MarineForecast
		{
			get
			{
				return Instance.GetString("S77");
			}
		}

		public static string UpdateToGetLastest
		{
			get
			{
				return Instance.GetString("S81");
			}
		}
		public static string PossibleMatches
		{
			get
			{
				return Instance.GetString("S82");
			}
		}
		public static string CityNotFound
		{
			get
			{
				// Like every getter here, this adds nothing to the looked-up text; how a key
				// absent from the loaded resources is handled is decided by GetString in
				// BaseStrings, not by this class.
				return Instance.GetString("S83");
			}
		}
		#endregion
	}
}
