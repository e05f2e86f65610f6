/*
 * Supplies list rows for a two-day detailed forecast, with one row per forecast item copied from a
 * location's cache. Assigning Location refills the item list. GetTotalHeight then measures each
 * row with CalcItemHeight and stores the results, so GetItemSize can return per-row heights,
 * falling back to the base size until then. DrawItem renders each row through DrawForecastItem,
 * whose optional lines use the same "*" tests that CalcItemHeight counts. SetDayOfWeekIndex
 * selects the first row for a given weekday.
 */
using System;

using System.Collections.Generic;

using Weather.Data;
using PEXShared.Data;
using PEXShared.Miscellaneous;

using System.Drawing;

namespace Weather.Handler_Support
{
    public class TwoDayDetailedHandler : PEXShared.Handler_Support.BaseListHandler
    {
        private LocationItem location = new LocationItem();
        /// <summary>
        /// This property is write-only. Setting it clears the current rows, then reads the extended
        /// cache for extended locations and the forecast cache otherwise. Entries that are not
        /// WeaForecastItem are skipped, and each kept item is copied through its copy constructor.
        /// A null enumerator leaves the list empty.
        /// </summary>
        public LocationItem Location
        {
            set
            {
                location = value;
                Clear();

                // extended locations read from the extended cache
                LocationItem.CacheTypeEnum whichCache = LocationItem.CacheTypeEnum.Forecast;
                if (location.LocType == LocationItem.LocationTypeEnum.Extended)
                    whichCache = LocationItem.CacheTypeEnum.Extended;

                System.Collections.IEnumerator enumerator = location.GetEnumerator(whichCache);
                if (enumerator != null)
                {
                    while (enumerator.MoveNext())
                    {
                        WeaForecastItem item = enumerator.Current as WeaForecastItem;
                        if (item != null)
                            _Items.Add(new WeaForecastItem(item));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TwoDayDetailedHandler";
        }

        #region Construction / Destruction

        public TwoDayDetailedHandler()
        {
        }
        /// <summary>
        /// Picks the first item whose DayOfWeek exactly equals the argument. With no match, _Index
        /// keeps its previous value.
        /// </summary>
        public void SetDayOfWeekIndex(string DayOfWeek)
        {
            for (int i = 0; i < _Items.Count; i++)
            {
                WeaForecastItem weaItem = _Items[i] as WeaForecastItem;
                if (weaItem != null)
                {
                    if (weaItem.DayOfWeek == DayOfWeek)
                    {
                        _Index = i;
                        break;
                    }
                }
            }
        }

        #endregion

        #region List Painting

        /// <summary>
        /// Filled only by GetTotalHeight, with one entry per WeaForecastItem in list order.
        /// </summary>
        protected List<int> ItemHeights = new List<int>();
        /// <summary>
        /// Starts with two regular lines for the day and description plus 10 scaled pixels of
        /// padding. It then adds one regular line for each optional value that is not "*", and
        /// under UseMotoQLogic temperature and humidity share one line. For example, with every
        /// value present and the flag off, the result is 2 + 6 lines, which is 8 × FontNormalHeight
        /// + ScaleY(10).
        /// </summary>
        private int CalcItemHeight(WeaForecastItem weaItem)
        {
            //calculate the height of each item
            int totalHeight = (Constants.FontNormalHeight * 2) + Configuration.ScaleY(10);

            if (Configuration.UseMotoQLogic)
            {
                if (weaItem.HighTemp != "*" || weaItem.Humidity != "*")
                    totalHeight += Constants.FontNormalHeight;
            }
            else
            {
                if (weaItem.HighTemp != "*")
                    totalHeight += Constants.FontNormalHeight;
                if (weaItem.Humidity != "*")
                    totalHeight += Constants.FontNormalHeight;
            }
            if (weaItem.Comfort != "*")
                totalHeight += Constants.FontNormalHeight;
            if (weaItem.WindSpeed != "*")
                totalHeight += Constants.FontNormalHeight;
            if (weaItem.DewPoint != "*")
                totalHeight += Constants.FontNormalHeight;
            if (weaItem.Visibility != "*")
                totalHeight += Constants.FontNormalHeight;

            return totalHeight;
        }
        /// <summary>
        /// Before GetTotalHeight runs, or for an index outside the measured range, the fixed base
        /// size is returned.
        /// </summary>
        public override int GetItemSize(int ndx)
        {
            // we override since ItemHeights isnt filled at first
            if (ndx >=0 && ndx < ItemHeights.Count)
                return ItemHeights[ndx];

            return _ItemSize; // constant value
        }

        /// <summary>
        /// Clears and recomputes all heights on every call, so it must run again after Location
        /// changes before GetItemSize returns current values. Items that are not WeaForecastItem
        /// add no entry and no height.
        /// </summary>
        public override int GetTotalHeight()
        {
            // fill out ItemHeights for each item
            ItemHeights.Clear();
            int totalHeight = 0;
            for (int ndx = 0; ndx < _Items.Count; ndx++)
            {
                WeaForecastItem weaItem = _Items[ndx] as WeaForecastItem;
                if (weaItem != null)
                {
                    int height = CalcItemHeight(weaItem);
                    ItemHeights.Add(height);
                    totalHeight += height;
                }
            }

            return totalHeight;
        }

        /// <summary>
        /// Entries that are not forecast items draw nothing.
        /// </summary>
        public override void DrawItem(System.Drawing.Graphics g, System.Drawing.Rectangle rc, int ndx, bool controlHasFocus)
        {
            WeaForecastItem weaItem = _Items[ndx] as WeaForecastItem;
            if (weaItem != null)
                DrawForecastItem(g, rc, weaItem);
        }
        #endregion //List Painting
        /// <summary>
        /// The image is loaded on every draw from the item's Image number, and the text column
        /// begins to its right. Each line advances by the bold font height. Only the first line,
        /// identified by its starting Y, is drawn in bold. A separator is drawn along the bottom
        /// edge of the row.
        /// </summary>
        protected void DrawForecastItem(Graphics g, Rectangle rc, WeaForecastItem weaItem)
        {
            Rectangle imageRect = new Rectangle(0, 0, 0, 0);
            Image bmp = null;

            string fileName = string.Format("ExpressResources.Weather.lg_{0}.png", weaItem.Image);
            bmp = Utility.LoadImage(fileName);
            if (bmp != null)
            {
                imageRect = new Rectangle(Configuration.ScaleX(2), rc.Top + Configuration.ScaleY(10), bmp.Width, bmp.Height);
                g.DrawImage(bmp, imageRect.X, imageRect.Y);
            }

            List<string> lines = new List<string>();
            lines.Add(string.Format("{0} {1}", weaItem.DayOfWeek, weaItem.DaySegment));
            lines.Add(string.Format("{0}", weaItem.Description));

            // The lines added here are the ones CalcItemHeight counts, including the pairing of
            // temperature and humidity under UseMotoQLogic, so a change to either method should be
            // made in both.
            if (Configuration.UseMotoQLogic)
            {
                string itemString;

                itemString = string.Empty;
                if (weaItem.HighTemp != "*")
                    itemString = string.Format(Strings.TempFormat, weaItem.HighTemp, weaItem.UsesMetric ? "C" : "F");
                if (weaItem.Humidity != "*")
                {
                    if (itemString != string.Empty)
                        itemString += ", ";
                    itemString += string.Format(Strings.HumidityFormat, weaItem.Humidity);
                }
                if (itemString != string.Empty)
                    lines.Add(itemString);
            }
            else
            {
                if (weaItem.HighTemp != "*")
                    lines.Add(string.Format(Strings.TempFormat, weaItem.HighTemp, weaItem.UsesMetric ? "C" : "F"));
                if (weaItem.Humidity != "*")
                    lines.Add(string.Format(Strings.HumidityFormat, weaItem.Humidity));
            }

            if (weaItem.Comfort != "*")
                lines.Add(string.Format(Strings.ComfortFormat, weaItem.Comfort, weaItem.UsesMetric ? "C" : "F"));
            if (weaItem.WindSpeed != "*")
                lines.Add(string.Format(Strings.WindFormat, weaItem.WindSpeed, weaItem.UsesMetric ? "kph" : "mph", weaItem.WindDirection));
            if (weaItem.DewPoint != "*")
                lines.Add(string.Format(Strings.DewPointFormat, weaItem.DewPoint, weaItem.UsesMetric ? "C" : "F"));
            if (weaItem.Visibility != "*")
                lines.Add(string.Format(Strings.VisibilityFormat, weaItem.Visibility, weaItem.UsesMetric ? "km" : "mi"));

            Rectangle rectLine = new Rectangle(imageRect.Right + Configuration.ScaleX(10), rc.Top + Configuration.ScaleY(5 ), rc.Width - (imageRect.Right + Configuration.ScaleX(10)), Constants.FontBoldHeight);
            foreach (string line in lines)
            {
                g.DrawString(line, rectLine.Y == rc.Top + Configuration.ScaleY(5) ? Constants.FontBold : Constants.FontNormal, Constants.BlackBrush, rectLine);
                rectLine.Y += Constants.FontBoldHeight;
            }
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }
    }
}
