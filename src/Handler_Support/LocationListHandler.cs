/*
 * Supplies the rows of a list of saved weather locations from WeatherCache, with an optional ad
 * row first: when ShowAd() is true, row 0 is the ad and each later row n maps to cache entry n -
 * 1. Each location row is two text lines tall. Deleting the selected location removes it from the
 * cache and re-clamps the selection.
 */
using System;
using PEXShared.Handler_Support;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace Weather.Handler_Support
{
    public class LocationListHandler : BaseListHandler
    {
        /// <summary>
        /// Fetches an ad before sizing rows; each row holds two normal-font lines plus 4 scaled
        /// pixels.
        /// </summary>
        public LocationListHandler()
        {
            GetNextAd();
            _ItemSize = Constants.FontNormalHeight * 2 + Configuration.ScaleY(4);
        }
        public bool DeleteSelectedItem()
        {
            bool bRetVal = false;
            // The as-cast yields null for anything that is not a LocationItem, in which case
            // nothing is removed and false is returned.
            LocationItem li = GetSelectedItem() as LocationItem;
            
            if (li != null)
            {
                bRetVal = WeatherCache.Instance.RemoveItem(li);
                if (bRetVal)
                {
                    // Clamps the selection after the removal, then shifts it by one past the ad
                    // row; deleting the last of three with an ad leaves index 2 pointing at the
                    // new last location.
                    // With an ad, _Index is a list row: it is first taken back to a cache index.
                    if (ShowAd())
                        _Index--;
                    if (_Index >= WeatherCache.Instance.Items.Count)
                        _Index = WeatherCache.Instance.Items.Count - 1;
                    if (ShowAd())
                        _Index++;
                }
            }
            return bRetVal;
        }
        public override string ToString()
        {
            return "LocationListHandler";
        }

        /// <summary>
        /// Replaces AdItem only when weather ads are enabled; otherwise the previous AdItem is
        /// kept.
        /// </summary>
        protected override void GetNextAd()
        {
            if (ExpressSettings.ShowWeatherAds)
            {
                AdItem = AdvertisingCache.GetNextWeatherAd();
            }
        }

        /// <summary>
        /// Returns null for the ad row and for rows past the end: with an ad and three locations,
        /// GetNumItems is 4, GetItem(0) is null and GetItem(3) returns Items[2].
        /// </summary>
        public override object GetItem(int ndx)
        {
            if (ndx < (ShowAd() ? 1 : 0) ||
                ndx >= GetNumItems())
                return null;
            if (ShowAd())
                --ndx;

            return WeatherCache.Instance.Items[ndx];
        }

        public override int GetNumItems()
        {
            return WeatherCache.Instance.Items.Count + (ShowAd() ? 1 : 0);
        }

        /// <summary>
        /// The top half shows the location type and, if cached data exists, its timestamp
        /// right-aligned; the bottom half shows the description in bold without wrapping. Red text
        /// marks a location with alerts.
        /// </summary>
        protected override void OnDrawItem(System.Drawing.Graphics g, System.Drawing.Rectangle rc, int ndx, int OrigNdx)
        {
            LocationItem li = WeatherCache.Instance.Items[ndx];

            if (li == null)
                return;

            System.Drawing.StringFormat fmt = new System.Drawing.StringFormat();
            System.Drawing.SolidBrush brush = (li.AlertsAvailable) ? global::PEXShared.Miscellaneous.Constants.RedBrush : global::PEXShared.Miscellaneous.Constants.BlackBrush;

            System.Drawing.Rectangle rc2 = new System.Drawing.Rectangle(rc.X + Configuration.ScaleX(2), rc.Y,
                rc.Width - Configuration.ScaleX(2), rc.Height / 2);

            g.DrawString(li.LocTypeString, global::PEXShared.Miscellaneous.Constants.FontNormal, brush, rc2, fmt);

            if (li.CacheAvailable)
            {
                fmt.Alignment = System.Drawing.StringAlignment.Far;
                g.DrawString(li.Timestamp,
                    global::PEXShared.Miscellaneous.Constants.FontNormal,
                    global::PEXShared.Miscellaneous.Constants.BlackBrush, rc2, fmt);
            }
            // The same StringFormat serves both lines, so alignment is reset to Near before the
            // description is drawn.
            fmt.Alignment = System.Drawing.StringAlignment.Near;
            fmt.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;

            rc2.Y += (rc.Height / 2);
            g.DrawString(li.LocationDesc, global::PEXShared.Miscellaneous.Constants.FontBold, brush, rc2, fmt);
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }
    }
}
