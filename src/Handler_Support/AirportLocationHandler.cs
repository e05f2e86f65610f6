/*
 * Sizes and paints owner-drawn cells for a location's cached observations. Setting Location
 * refills the base item list from the location's observation cache. GetTotalHeight then works out
 * one height per item into ItemHeights, which GetItemSize serves by index. DrawItem paints each
 * cell as an image, the bold wrapped name and one normal-font line per reported value. A value of
 * "*" marks a missing reading and is skipped both when sizing and when drawing, so CalcItemHeight
 * and DrawItem must keep the same line rules.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Miscellaneous;
using PEXShared.Data;
using PEXShared.Controls;
using PEXShared.Handler_Support;
using Weather.Data;

namespace Weather.Handler_Support
{
	/// <summary>
	/// Summary description for AirportLocationHandler.
	/// </summary>
	public class AirportLocationHandler : BaseListHandler
	{
		protected RenderedListControl		RenderedList;
		/// <summary>
		/// Filled by GetTotalHeight in item order and cleared at its start, so heights reflect the
		/// items as of the last GetTotalHeight call.
		/// </summary>
		protected List<int>				ItemHeights  = new List<int>();	// OWNER drawn height in pixels of each item in the list
        /// <summary>
        /// Shared by all instances and set up by the first constructor call only.
        /// </summary>
        private static Font boldfont = null;
        private static int boldheight;
        private PEXShared.Data.LocationItem location = new LocationItem();

		private AirportLocationHandler()
		{
		}

        public LocationItem Location
        {
           set
           {
                this.location = value;
                // Clearing first means the list holds only the new location's observations, and
                // stays empty when the enumerator is null.
                base.Clear();
                IEnumerator e = location.GetEnumerator(LocationItem.CacheTypeEnum.Observation);
                if (e != null)
                {
                    while (e.MoveNext())
                    {
                        // Every cached observation entry must be a WeaCurrentLocation or this cast
                        // throws; the list gets a new object built from each entry.
                        WeaCurrentLocation item = new WeaCurrentLocation((WeaCurrentLocation)e.Current);
                        if (item != null)
                            _Items.Add(item);
                    }
                }
            }
        }

		public override string ToString()								{ return "AirportLocationHandler"; }
		public AirportLocationHandler(Control rlControl)
		{
			RenderedList  = rlControl as RenderedListControl;

			// create the size of a bold 9 pt Arial font here (relatively expensive operation)
			//
			if (boldfont == null)
			{
				// Only the first instance measures, so its control must be a RenderedListControl
				// or CreateGraphics is called on null.
				boldfont = new Font("Arial", 9, FontStyle.Bold);
				Graphics g = RenderedList.CreateGraphics();
				// "Aj" spans both a tall capital and a descender, giving a full line height.
				SizeF   sz = g.MeasureString("Aj", boldfont);
				boldheight     = (int)sz.Height;	// the popular 9 pt size
				g.Dispose();
			}
		}
		
		/// <summary>
		/// Say FontBoldHeight is 14, boldheight 15 and FontNormalHeight 13, with only temperature
		/// and humidity reported: 24 for the image, 30 for two name lines and 13 for the
		/// description make 67. That grows to 93 with one line each, or 80 with one shared line.
		/// </summary>
		private int CalcItemHeight(WeaCurrentLocation weaItem)
		{

			int			nHeight = Constants.FontBoldHeight + 10;	// space for image and slop

			// Adjust the height of the current cell so our text will fit
			//
			nHeight += boldheight*2;
			nHeight += Constants.FontNormalHeight;	// the description line, always drawn

            // The shared line matches DrawItem, which joins these two values with a comma under
            // the same setting.
            if (Configuration.UseMotoQLogic)
            {
                if (weaItem.Temperature != "*" || weaItem.Humidity != "*")
                    nHeight += Constants.FontNormalHeight;
            }
            else
            {
                if (weaItem.Temperature != "*")
                    nHeight += Constants.FontNormalHeight;
                if (weaItem.Humidity != "*")
                    nHeight += Constants.FontNormalHeight;
            }

            if (Configuration.UseMotoQLogic)
            {
                if (weaItem.ComfortLevel != "*" || weaItem.WindSpeed != "*")
                    nHeight += Constants.FontNormalHeight;
            }
            else
            {
                if (weaItem.ComfortLevel != "*")
                    nHeight += Constants.FontNormalHeight;
                if (weaItem.WindSpeed != "*")
                    nHeight += Constants.FontNormalHeight;
            }

			if (weaItem.DewPoint != "*")
				nHeight += Constants.FontNormalHeight;

			if (weaItem.Visibility != "*")
				nHeight += Constants.FontNormalHeight;

			if (weaItem.BarometricPressure != "*")
				nHeight += Constants.FontNormalHeight;
			
			return nHeight;
		}

		/// <summary>
		/// Indexes outside ItemHeights, such as before GetTotalHeight has run, fall back to the
		/// base item size.
		/// </summary>
		public override int GetItemSize(int ndx)
		{
			if ((ndx >= 0) && (ndx < ItemHeights.Count))
				return ItemHeights[ndx];

			return _ItemSize;
		}

		public override int GetTotalHeight()
		{
			ItemHeights.Clear();

			int						nHeight = 0;
			for (int ndx=0; ndx<_Items.Count; ndx++)
			{
				// Items that are not WeaCurrentLocation get no entry, so ItemHeights lines up with
				// _Items only while every item is one.
				if (_Items[ndx] is WeaCurrentLocation weaItem)
				{
					int				height   = CalcItemHeight(weaItem);

					ItemHeights.Add(height);
					nHeight += height;
				}
			}

			return nHeight;
		}


		public override void DrawItem(Graphics g, Rectangle rc, int ndx, bool controlHasFocus)
		{
			WeaCurrentLocation		weaItem = _Items[ndx] as WeaCurrentLocation;
			if (weaItem == null)
				return;

			Rectangle	rcImg = new Rectangle(0,0,0,0);
			Image			img  = null;
			string			sImgName = string.Empty;

			// An Image of 0 selects the no-report picture instead of a numbered one.
			if (weaItem.Image != 0)
				sImgName = string.Format("ExpressResources.Weather.lg_{0}.png", weaItem.Image);
			else
				sImgName = "ExpressResources.Weather.lg_no_report.png";

			img = Utility.LoadImage(sImgName);

			if (img != null)
			{
				// When loading fails rcImg stays empty, so the text below starts at the left
				// margin instead of past the image.
				rcImg = new Rectangle(Configuration.ScaleX(2), rc.Top+Configuration.ScaleY(10), img.Width, img.Height);
				g.DrawImage(img, rcImg.X, rcImg.Y);
			}

			List<string>	rgLines = new List<string>();
			
			// Wrap width leaves room for the image, a 10-pixel gap and the vertical scrollbar.
			List<string>	lines = Utility.SegmentStringAcrossLines
				(g, 
				boldfont, 
				weaItem.Name, 
				rc.Width - (rcImg.Right + Configuration.ScaleX(10)) - Constants.CXVSCROLL);

			rgLines.Add(string.Format("{0}", weaItem.Description));

			// Under this setting temperature and humidity share one line, e.g. "temp, humidity",
			// added only if at least one is reported.
			if (Configuration.UseMotoQLogic)
			{
				string		s = string.Empty;
				if (weaItem.Temperature != "*")
					s += string.Format(Strings.TempFormat, weaItem.Temperature, weaItem.UsesMetric ? "C" : "F");
				if (weaItem.Humidity != "*")
				{
					if (s != string.Empty)
						s += ", ";
					s += string.Format(Strings.HumidityFormat, weaItem.Humidity);
				}
				if (s != string.Empty)
					rgLines.Add(s);
            }
            else
            {
                if (weaItem.Temperature != "*")
                    rgLines.Add(string.Format(Strings.TempFormat, weaItem.Temperature, weaItem.UsesMetric ? "C" : "F"));
                if (weaItem.Humidity != "*")
                    rgLines.Add(string.Format(Strings.HumidityFormat, weaItem.Humidity));
            }

            // Comfort and wind follow the same joining rule as temperature and humidity above.
            if (Configuration.UseMotoQLogic)
            {
                string s = string.Empty;
                if (weaItem.ComfortLevel != "*")
                    s = string.Format(Strings.ComfortFormat, weaItem.ComfortLevel, weaItem.UsesMetric ? "C" : "F");
                if (weaItem.WindSpeed != "*")
                {
                    if (s != string.Empty)
                        s += ", ";
                    s += string.Format(Strings.WindFormat, weaItem.WindSpeed, weaItem.UsesMetric ? "kph" : "mph", weaItem.WindDirection);
                }
                if (s != string.Empty)
                    rgLines.Add(s);
            }
            else
            {
                if (weaItem.ComfortLevel != "*")
                    rgLines.Add(string.Format(Strings.ComfortFormat, weaItem.ComfortLevel, weaItem.UsesMetric ? "C" : "F"));
                if (weaItem.WindSpeed != "*")
                    rgLines.Add(string.Format(Strings.WindFormat, weaItem.WindSpeed, weaItem.UsesMetric ? "kph" : "mph", weaItem.WindDirection));
            }

			if (weaItem.DewPoint != "*")
				rgLines.Add(string.Format(Strings.DewPointFormat, weaItem.DewPoint, weaItem.UsesMetric ? "C" : "F"));

			if (weaItem.Visibility != "*")
				rgLines.Add(string.Format(Strings.VisibilityFormat, weaItem.Visibility, weaItem.UsesMetric ? "km" : "mi"));

			if (weaItem.BarometricPressure != "*")
				rgLines.Add(string.Format(Strings.PressureFormat, weaItem.BarometricPressure, weaItem.UsesMetric ? "cm" : "in", weaItem.BarometricTendency));

			// I like adding this section - once added I know which line I'm dealing with
			//
			Rectangle	rcText   = new Rectangle(rcImg.Right+Configuration.ScaleX(10),
				rc.Top+Configuration.ScaleY(5),
				rc.Width - (rcImg.Right+Configuration.ScaleX(10)),
				boldheight);

			foreach (string s in lines)
			{
				g.DrawString(s, boldfont, Constants.BlackBrush, rcText);
				rcText.Y += boldheight;
			}

			// From here each line uses the normal font height, matching the normal-height lines
			// counted in CalcItemHeight.
			rcText.Height = Constants.FontNormalHeight;
			foreach (string s in rgLines)
			{
				g.DrawString(s, Constants.FontNormal, Constants.BlackBrush, rcText);
				// Normal-font lines advance by the normal font height, as CalcItemHeight counts them.
				rcText.Y += Constants.FontNormalHeight;
			}

			// Draw the bottom separator line for the cell
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom-1, rc.Right, rc.Bottom-1);
		}
    }
}
