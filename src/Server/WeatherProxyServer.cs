using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.Server;
using Weather.Data;

namespace Weather.Server
{
	public class WeatherProxyServer : ProxyServerBase
	{
		/// <summary>
		/// Any RequestEnum value other than Radar takes the ski-report path in the constructor.
		/// </summary>
		public enum RequestEnum
		{
			Radar,
			SkiLocations = 1
		}

		public PEXShared.Data.LocationItem		Item
		{
			set { item = value; }
            get { return item; }
		}

        public int Quality
        {
            set { quality = value; }
        }
		
		public int Resolution
		{
			set { resolution = value; }
		}
		
		private PEXShared.Data.LocationItem		item = null;
		private int			resolution = 300;
		private int			quality = 0;
        private RequestEnum     request = RequestEnum.Radar;

		string			Command = "w_radar";
		public List<ResortListItem>		ResortList = new List<ResortListItem>();

		public WeatherProxyServer(RequestEnum req)
		{
			// The server separates response fields with "~", the same character ProcessResponse
			// splits on.
			delimiter = "~";
			request = req;

			if (request == RequestEnum.Radar)
			{
				BasePage = "express30_weather.php?";
				Command  = "w_radar";
			}
			else
			{
				BasePage = "express30_ski_reports.php?";
				Command  = "w_ski";
			}
		}

		protected override string ConstructURL()
		{
			System.Text.StringBuilder	sb = new System.Text.StringBuilder(base.ConstructURL() + base.ConstructCommonURLComponents(Command));

			sb.Append("&p1=" + ConstructP1());
			sb.Append("&p2=" + ConstructP2());
			sb.Append("&p3=" + ConstructP3());
			sb.Append("&p4=" + ConstructP4());
            // The quality parameter is sent only when it is positive; zero leaves the server
            // default.
            if (quality > 0)
            {
                sb.Append("&quality=");
                sb.Append(quality);
            }

			return sb.ToString();
		}

		protected string ConstructP1()
		{
			if (item == null)
				return string.Empty;

			string			p1 = string.Empty;
			if (request == RequestEnum.SkiLocations)
				p1 = "reports";
			else if (request == RequestEnum.Radar)
			{
				// City and state or country are used when asked for, or when there is no postal
				// code. Otherwise postal code and country are used.
				if ((item.UseCityState) || (item.PostalCode.Length == 0))
				{
					// Only the US and Canada are sent as city plus state; all other countries are
					// sent as city plus country.
					bool		international = item.Country != "US" && item.Country != "CA";
					if (international)
						p1 = string.Format("{0},{1}", item.City, item.Country);
					else
						p1 = string.Format("{0},{1}", item.City, item.State);
				}
				else
					p1 = string.Format("{0},{1}", item.PostalCode, item.Country);
			}

			// P1 is URL-encoded, as is P2, which holds the resort name for ski requests.
			return Utility.EncodeURL(p1);
		}

		protected string ConstructP2()
		{
			if (item == null)
				return string.Empty;

			string			p2 = string.Empty;
			if (request == RequestEnum.SkiLocations)
				p2 = Utility.EncodeURL(item.Resort);
			else if (request == RequestEnum.Radar)
			{
				// A resolution of zero sends an empty p2; the default is 300.
				if (resolution != 0)
					p2 = resolution.ToString();
			}

			return p2;
		}

		protected string ConstructP3()
		{
			return string.Empty;
		}

		protected string ConstructP4()
		{
			if (request == RequestEnum.SkiLocations)
				return "exactoff,surfaceabbr";
			else
				return string.Empty;
		}

		/// <summary>
		/// ProcessImage assumes item is set, since the radar image is stored on it.
		/// </summary>
		protected void ProcessImage()
		{
			try
			{
				if (dataStream != null)
				{
					// Image.FromStream checks the data at once; Mono's Bitmap(Stream) takes a text
					// reply and fails only when the image is drawn. The image is copied, since one
					// read from a stream needs it open and ProcessResponse closes it.
					using (System.Drawing.Image image = System.Drawing.Image.FromStream(dataStream))
						item.RadarImage = new System.Drawing.Bitmap(image);
				}
			}
			catch
			{
				/*  
					The web server sometimes fails to find the requested image and returns a text
					message instead of the image.  A second refresh usually returns the correct image.
					*/
				string		s = string.Empty;
				if (dataStream != null)
				{
					// The stream is rewound so a text reply the server sent instead of an image
					// can be read and shown.
					dataStream.Seek(0, System.IO.SeekOrigin.Begin);
					s = ConvertStreamToString(dataStream, true);
				}

				// An empty reply falls back to a fixed message, so the user always sees why no
				// image came.
				if (s.Length == 0)
					s = "No radar image available at this time.";

				MessageBox.Show(s);
			}
		}

		public override bool ProcessResponse()
		{
			if (request == RequestEnum.Radar)
				ProcessImage();
			else if (request == RequestEnum.SkiLocations)
			{
				string		s = ConvertStreamToString(dataStream, true);
				if (s != null)
				{
					string[]		fields = s.Split('~');
					int				ndx = 0;

					// Initial format is: "START~<id>~vdx~vdx.fill~match|mismatch~delims~..."
					//
					string  field;
					field = fields[ndx];
					// The first field must contain "start", case aside, or the response is rejected.
					// Indexes past it are not range-checked, so a short reply throws.
					if (field.IndexOf("start", StringComparison.OrdinalIgnoreCase) >= 0) ndx++; else return false;
						
					int num_found = 0;
					field = fields[ndx++]; // request_id
					field = fields[ndx++]; // vdx
					field = fields[ndx++]; // vdx.fill
					field = fields[ndx++]; // match | mismatch
					if (field == "mismatch")
					{
						field = fields[ndx++]; // ###delim
						// The delim field has a 5-character prefix before the count; "delim3"
						// gives 3.
						field = field.Substring(5, field.Length-5);
						num_found = Utility.ParseInteger(field);

						// Get more data - matching resort names - always 4 fields each
						//
						for (int i = 0; i < num_found; i++)
						{
							ResortListItem	rli = new ResortListItem();

							field = fields[ndx++];	// station id
							field = fields[ndx++];
							rli.Name			  = fields[ndx++];
							rli.State_CC		  = fields[ndx++];
							ResortList.Add(rli);
						}
					
						// A mismatch with zero candidates means the resort name matched nothing,
						// so the user is asked to edit it.
						if (num_found == 0)
						{
							MessageBox.Show(string.Format("There were no matches for '{0}'.\n\nPlease edit this location and modify the resort name.", item.Resort));
						}
					}
					else if (field == "match")
					{
						// The match record is read in a fixed order of 23 fields after the match
						// flag. Adding or reordering fields on the server shifts every later
						// value.
						WeaSkiReportItem	wsri = new WeaSkiReportItem();

						wsri.ResortCode				= fields[ndx++];	//  Resort Station ID (maybe used for lookup later)
						wsri.Name					= fields[ndx++];	//  Station Name
						wsri.State_CC				= fields[ndx++];	//  Station State/Country
						wsri.NewSnowMinimum			= fields[ndx++];	//  New Snow in Last  24 hours                              *Ex. ("3in").
						wsri.NewSnowMaximum			= fields[ndx++];	//  New Snow for Period (24, 48, 72 hours, 7 days )         *Ex. ("2in - 6in").
						wsri.SurfaceCondition		= fields[ndx++];	//  Current Surface Condition #1                            *Ex. ("Packed Powder").
						wsri.BaseMinimum			= fields[ndx++];	//  Snow Base                                               *Ex. ("18in").
						wsri.BaseMaximum			= fields[ndx++];	//  Ending Snow Base                                        *Not Used.
						wsri.NumberOfOpenLifts		= fields[ndx++];	//  Number of Operating Lifts                               *Ex. ("5").
						wsri.NumberOfOpenTrails		= fields[ndx++];	//  Number of Operating Trails                              *Ex. ("12").
						wsri.SnowMaking				= fields[ndx++];	//  Snow Making Operational                                 *Ex. ("YES").
						wsri.NightSkiing			= fields[ndx++];	//  Night skiing Operational                                *Ex. ("YES").
						wsri.Grooming				= fields[ndx++];	//  Primary Grooming Trail Count (mostly for cross country) *Ex. ("3").
						wsri.SkiableMiles			= fields[ndx++];	//  Skiable Miles                                           *Ex. ("28").
						wsri.SkiableAcres			= fields[ndx++];	//  Skiable Acres                                           *Ex. ("1302").
						wsri.PercentOpen			= fields[ndx++];	//  Percent Open                                            *Ex. ("82").
						wsri.CrossCountry			= fields[ndx++];	//  Cross Country Operational                               Ex. ("YES").
						wsri.SnowBoarding			= fields[ndx++];	//  Snow Boarding Operational                               *Ex. ("YES").
						wsri.Hours					= fields[ndx++];	//  Typical Hours of Operation                              *Ex. ("Tue-Sat 9am-4:30pm").
						wsri.OperatingStatus		= fields[ndx++];	//  Operating Status - typically blank unless PAST TENSE    *Ex. ("This Resort is Open").
						wsri.ProjectedOperations	= fields[ndx++];	//  Projected Operations typically "WINTER ONLY" or "DAY SKIING ONLY" or "SUMMER ONLY" *Ex. ("This Resort is Open").
						wsri.SnowComments			= fields[ndx++];	//  snow comments - typically blank except for weekly comments                        *Ex. ("Snow has been falling steadily.").
						wsri.Comments				= fields[ndx++];	//  general information about the resort                              *Ex. ("A 2,340,000 square foot solar tracking array.").

						// Update the timestamp
						//
						// The timestamp is stored as local DateTime ticks in text.
						item.Timestamp = System.DateTime.Now.Ticks.ToString();
						// The cache is cleared before the new report is added, so only this report
						// stays under the location.
						item.ClearCache(0xff);

						item.Resort    = wsri.Name;			// use the proper case in the name of the resort
						item.State	   = wsri.State_CC;		// ditto above - shouldn't ever change, but it looks nicer
						item.AddItem(wsri, LocationItem.CacheTypeEnum.SkiReport);	// add the weather info to the stored weather current location
					}
				}
			}
			
			// The stream is closed on every path that reaches here, but an early return false
			// leaves it open.
			if (dataStream != null)
			{
				dataStream.Close();
				dataStream = null;
			}

			return true;
		}
	}
}
