/*
 * Shows a location's weather as a grid of cells. The LocationItem setter copies current conditions
 * and forecast entries, or marine forecast entries, from the location's cache into Items. OnPaint
 * draws an optional alerts banner, then lays the cells out as 4 columns by 2 rows on a landscape
 * screen or 2 by 4 otherwise, and stores each cell's rectangle. The mouse handlers hit-test those
 * stored rectangles, and the ISupportTabbing methods move the shared Index, where -1 stands for
 * the banner. Action raises ForecastItemSelected for the selection. Loaded images are cached by
 * resource name in a static dictionary shared by every instance.
 */
using System;
using Wx = Weather.Data.Strings;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PEXShared;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace Weather.Controls
{

    #region Class ForecastControl

    public class ForecastControl : System.Windows.Forms.UserControl, ISupportTabbing
    {
        /// <summary>
        /// Keyed by resource name and never cleared here. A failed load stores null under its name,
        /// so ContainsKey succeeds next time and that load is not tried again.
        /// </summary>
        static Dictionary<string, Image> weaImages = new Dictionary<string, Image>();
        public event ForecastItemSelected ForecastItemSelected;

        /// <summary>
        /// Mode_2x4 is 2 columns by 4 rows (width / 2, height / 4) and Mode_4x2 is 4 columns by 2
        /// rows; both hold the same eight cells.
        /// </summary>
        private enum DisplayMode : int
        {
            Mode_2x4 = 0,
            Mode_4x2 = 1,
        }

        #region Class Data Members

        /// <summary>
        /// Position in Items of the selected cell, or -1 for the alerts banner. MoveRight can push
        /// it to 7 even when Items is shorter, so readers bounds-check it against Items.Count.
        /// </summary>
        private int Index;
        private bool ControlHasFocus;
        private LocationItem location = new LocationItem();
        private List<ForecastGridItem> Items = new List<ForecastGridItem>();
        private DBGraphics memGraphics = new DBGraphics();
        private Rectangle rcAlerts = Rectangle.Empty;
        /// <summary>
        /// Overwritten on every paint from the screen orientation, so the navigation methods use
        /// the layout of the most recent paint.
        /// </summary>
        private DisplayMode Mode = DisplayMode.Mode_4x2; 
        /// <summary>
        /// Read both when Items is built and while painting; changing it takes full effect only
        /// after LocationItem is assigned again.
        /// </summary>
        public bool DisplayMarineForecast = false;
        private System.ComponentModel.IContainer components;
        #endregion
 
        #region Construction / Destruction

        public ForecastControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Methods

        public LocationItem LocationItem
        {
            get { return location; }
            set
            {
                // Compared before the field is replaced. Reassigning an equal location keeps the
                // current selection, while a different one resets it to the first cell.
                bool bNewReport = !location.Compare(value);

                location = value;
                Items.Clear();

                if (bNewReport)
                    Index = 0;

                // Each accepted entry is wrapped in a new ForecastGridItem built with the entry
                // type's copy constructor, so Items holds its own copies rather than the cached
                // objects.
                System.Collections.IEnumerator e = null;
                // Marine mode has no current-conditions cell. Otherwise current weather, if
                // present, is always Items[0].
                if (!DisplayMarineForecast)
                {
                    e = location.GetEnumerator(LocationItem.CacheTypeEnum.CurrentWeather);
                    if (e != null && e.MoveNext())
                    {
                        ForecastGridItem item = new ForecastGridItem();
                        item.rItem = new WeaCurrentLocation((WeaCurrentLocation)e.Current);
                        Items.Add(item);
                    }
                }
                // The 'as' casts drop entries of the wrong type, for example plain forecast items
                // while marine mode is on.
                e = location.GetEnumerator(LocationItem.CacheTypeEnum.Forecast);
                if (e != null)
                {
                    while (e.MoveNext())
                    {
                        if (DisplayMarineForecast)
                        {
                            WeaMarineForecastItem item = e.Current as WeaMarineForecastItem;

                            if (item != null)
                            {
                                ForecastGridItem gridItem = new ForecastGridItem();
                                gridItem.rItem = new WeaMarineForecastItem(item);
                                Items.Add(gridItem);
                            }
                        }
                        else
                        {
                            WeaForecastItem item = e.Current as WeaForecastItem;

                            if (item != null)
                            {
                                ForecastGridItem gridItem = new ForecastGridItem();
                                gridItem.rItem = new WeaForecastItem(item);
                                Items.Add(gridItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the event only when something has subscribed; with no handlers the call does
        /// nothing.
        /// </summary>
        public virtual void OnForecastItemSelected(ForecastEventArgs e)
        {
            if (ForecastItemSelected != null)
                ForecastItemSelected(this, e);

        }

        /// <summary>
        /// Starts on the banner when alerts exist, otherwise on the first cell.
        /// </summary>
        public void SetSelectedIndexToStart()
        {
            if (location.AlertsAvailable)
                Index = -1;
            else
                Index = 0;
            this.Invalidate();
        }

        /// <summary>
        /// With an empty Items this sets -1. Action then raises the banner event if alerts exist
        /// and returns false otherwise.
        /// </summary>
        public void SetSelectedIndexToEnd()
        {
            Index = Items.Count - 1;
            this.Invalidate();
        }

        public int GetSelectedIndex()
        {
            return Index;
        }

        /// <summary>
        /// Returns null for the banner (-1) and for any index past the end of Items.
        /// </summary>
        public object GetSelectedObject()
        {
            if (Index >= 0 && Index < Items.Count)
                return Items[Index].rItem;
            else
                return null;
        }
        #endregion

        #region Protected Methods

        // Override painting to eliminate drawing the background
        protected override void OnPaintBackground(PaintEventArgs e)
        { }

        /// <summary>
        /// Draws into the off-screen buffer when it can and copies it to the screen at the end;
        /// otherwise it draws straight onto e.Graphics. Because OnPaintBackground is empty, the
        /// white fill below is what clears the control.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
            Graphics g = e.Graphics;
            if (memGraphics.CanDoubleBuffer())
                g = memGraphics.g;

            g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

            Rectangle rcMain = this.ClientRectangle;

            // Setup Alerts Rectangle
            rcAlerts = Rectangle.Empty;
            StringFormat format;
            if (location.AlertsAvailable)
            {
                format = new StringFormat();
                rcAlerts = this.ClientRectangle;
                // The banner is one normal text line plus ScaleY(4) tall. If that sum were 18,
                // rcMain would start at Y 18 and be 18 pixels shorter, so the grid always sits
                // below the banner.
                rcAlerts.Height = Constants.FontNormalHeight + Configuration.ScaleY(4);
                rcMain.Y += rcAlerts.Height;
                rcMain.Height -= rcAlerts.Height;
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                // The banner is shaded only while it is the selection, using the active brush when
                // the control has focus and the inactive brush otherwise.
                if (Index == -1)
                {
                    if (ControlHasFocus)
                        g.FillRectangle(Constants.ShadingBrush, rcAlerts);
                    else
                        g.FillRectangle(Constants.InactiveShadingBrush, rcAlerts);
                }

                g.DrawString(Wx.SpecialMessage, Constants.FontBold, Constants.RedBrush, rcAlerts, format);

                g.DrawLine(Constants.SeparatorLinePen, 0, rcAlerts.Bottom - 1, rcAlerts.Right, rcAlerts.Bottom - 1);
            }

            // Mode is set here, before rendering, because RenderGridItems and the Move methods
            // branch on it.
            if (Configuration.IsLandscapeScreen)
            {
                Mode = DisplayMode.Mode_4x2;
                Render_4x2(g, rcMain);
            }
            else
            {
                Mode = DisplayMode.Mode_2x4;
                Render_2x4(g, rcMain);
            }

            if (memGraphics.CanDoubleBuffer())
                memGraphics.Render(e.Graphics);
        }
        #endregion

        #region Rendering - 4x2

        /// <summary>
        /// Integer division leaves any remainder pixels unused at the right and bottom. A 240 by
        /// 200 area gives 60 by 100 cells, with separators at X 60, 120 and 180 and at Y 100.
        /// </summary>
        private void Render_4x2(Graphics g, Rectangle rc)
        {
            int itemWidth  = rc.Width / 4;
            int itemHeight = rc.Height / 2;
            
            RenderGridItems(g, rc, itemWidth, itemHeight); 
            
            // Draw Lines
            //  Draw Verticals
            int xOff = rc.X + itemWidth;
            g.DrawLine(Constants.SeparatorLinePen, xOff, rc.Top, xOff, rc.Bottom);
            xOff += itemWidth;
            g.DrawLine(Constants.SeparatorLinePen, xOff, rc.Top, xOff, rc.Bottom);
            xOff += itemWidth;
            g.DrawLine(Constants.SeparatorLinePen, xOff, rc.Top, xOff, rc.Bottom);
            xOff += itemWidth;

            int yOff = rc.Y + itemHeight;
            g.DrawLine(Constants.SeparatorLinePen, 0, yOff, rc.Right, yOff);

        }
        #endregion

        #region Rendering - 2x4

        /// <summary>
        /// Same scheme as the 4x2 layout with axes swapped: one vertical separator at half width
        /// and three horizontal separators at each quarter of the height.
        /// </summary>
        private void Render_2x4(Graphics g, Rectangle rc)
        {
            int itemWidth  = rc.Width / 2;
            int itemHeight = rc.Height / 4;

            RenderGridItems(g, rc, itemWidth, itemHeight);

            // Draw Lines
            //  Draw Verticals

            int xOff = rc.X + itemWidth;

            g.DrawLine(Constants.SeparatorLinePen, xOff, rc.Top, xOff, rc.Bottom);

            int yOff = rc.Y + itemHeight;

            g.DrawLine(Constants.SeparatorLinePen, 0, yOff, rc.Right, yOff);
            yOff += itemHeight;

            g.DrawLine(Constants.SeparatorLinePen, 0, yOff, rc.Right, yOff);
            yOff += itemHeight;

            g.DrawLine(Constants.SeparatorLinePen, 0, yOff, rc.Right, yOff);
            yOff += itemHeight;



        }
        #endregion

        #region Rendering - Grid Environment
        /// <summary>
        /// Places the cells left to right and wraps to the next row once X reaches rc.Right. In a
        /// 240-wide 4x2 area, cells sit at X 0, 60, 120 and 180, and the next one wraps to X 0 one
        /// row down. Each cell's rectangle is saved for HitTarget.
        /// </summary>
        private void RenderGridItems(Graphics g, Rectangle rc, int width, int height)
        {
            Rectangle rcItem = new Rectangle(rc.Left, rc.Top, width, height);
            StringFormat format = new StringFormat();

            for (int i = 0; i < Items.Count; i++)
            {
                ForecastGridItem Item = Items[i];

                // Saved before drawing, so mouse hits line up with what was last painted.
                Item.rcItem = rcItem;

                string dayOfWeek = string.Empty;
                string temp      = string.Empty;
                string desc      = string.Empty;
                string strImg    = string.Empty;

                Font dayFont = Constants.FontBold;
                Font tempFont = Constants.FontNormal;
                Font descFont = Constants.FontNormal;

                // The shading is drawn first so the image and text paint over it.
                if (Index == i)
                {
                    if (ControlHasFocus)
                        g.FillRectangle(Constants.ShadingBrush, rcItem);
                    else
                        g.FillRectangle(Constants.InactiveShadingBrush, rcItem);
                }

                // Marine cells show DaySegment on the temperature line in bold, and their picture
                // is chosen by WaveImage.
                if (DisplayMarineForecast)
                {
                    WeaMarineForecastItem item = Item.rItem as WeaMarineForecastItem;

                    if (item != null)
                    {
                        dayOfWeek = item.DayOfWeekAbbr;
                        temp = item.DaySegment;
                        desc = item.WindDescription;
                        strImg = string.Format("ExpressResources.Weather.lg_marine_{0}.png", item.WaveImage);
                        tempFont = Constants.FontBold;
                    }
                }
                else
                {

                    // Outside marine mode, the current-conditions entry, when the cache has one,
                    // is cell 0, added first by the LocationItem setter.
                    if (Item.rItem is WeaCurrentLocation)
                    {
                        WeaCurrentLocation item = Item.rItem as WeaCurrentLocation;

                        if (item != null)
                        {
                            dayOfWeek = Wx.Current;
                            // For example, Temperature 72 with UsesMetric false gives "72 F".
                            temp = item.Temperature + (item.UsesMetric ? " C" : " F");
                            desc = item.Description;

                            // An Image value of 0 selects the no-report picture instead of a
                            // numbered one.
                            if (item.Image != 0)
                                strImg = string.Format("ExpressResources.Weather.lg_{0}.png", item.Image);
                            else
                                strImg = "ExpressResources.Weather.lg_no_report.png";
                        }
                    }
                    else
                    {
                        WeaForecastItem item = Item.rItem as WeaForecastItem;

                        if (item != null)
                        {
                            dayOfWeek = item.DayOfWeekAbbr;
                            // For example, HighTemp 75, LowTemp 60 in Fahrenheit gives "75/60 F".
                            temp = item.HighTemp + "/" + item.LowTemp + (item.UsesMetric ? " C" : " F");
                            desc = item.Description;

                            if (item.Image != 0)
                                strImg = string.Format("ExpressResources.Weather.lg_{0}.png", item.Image);
                            else
                                strImg = "ExpressResources.Weather.lg_no_report.png";
                        }
                    }
                }

                // rcLine1 moves down through the text lines. rcPrevBottom remembers the last line
                // drawn so the description can be skipped when it would overlap it.
                Rectangle rcLine1   = rcItem;
                Rectangle rcImage   = rcItem;
                Rectangle rcPrevBottom = Rectangle.Empty; // Used to check and make sure we don't overlap lines



                // Stays 0 when there is no image, so the 2x4 text is not shifted right.
                int nImageWidth = 0;

                if (strImg != string.Empty)
                {
                    Image img = null;

                    if (weaImages.ContainsKey(strImg))
                    {
                        img = weaImages[strImg];
                    }
                    else
                    {
                        img = Utility.LoadImage(strImg);
                        weaImages[strImg] = img;
                    }

                    if (img != null)
                    {
                        int imageHeight = img.Height;
                        int imageWidth  = img.Width;

                        nImageWidth = imageWidth; // Used to shift right the text later

                        // In 4x2 the image is centred in the cell. In 2x4 it sits at the top-left,
                        // inset by 4 scaled units, and the text moves right by the image width.
                        if (Mode == DisplayMode.Mode_4x2)
                        {
                            // For a cell at X 60 that is 60 wide and a 32-wide image, X = 60 + 30
                            // - 16 = 74.
                            rcImage.X = rcItem.X + (rcItem.Width  / 2) - (imageWidth  / 2);
                            rcImage.Y += (rcItem.Height / 2) - (imageHeight / 2);
                        }
                        else
                        {
                            rcImage.X += Configuration.ScaleX(4);
                            
                            rcImage.Y += Configuration.ScaleY(4);
                        }
                        

                        g.DrawImage(img, rcImage.X, rcImage.Y);
                        
                        rcImage.Height = img.Height;
                    }

                }


                // The same StringFormat is reused for every cell, so centring is reset here
                // because an earlier cell's description may have switched it to Near.
                format.Alignment = StringAlignment.Center;
                format.FormatFlags = StringFormatFlags.NoWrap;
               
                rcLine1.Height = Constants.FontNormalHeight;
                if (dayOfWeek != string.Empty)
                {
                    if (Mode == DisplayMode.Mode_2x4)
                    { 
                        // On screens narrower than 320 pixels the day line moves down 5 scaled
                        // units.
                        if (Screen.PrimaryScreen.Bounds.Width < 320)
                            rcLine1.Y += Configuration.ScaleY(5);

                        rcLine1.X += nImageWidth;
                        rcLine1.Width -= nImageWidth;
                    }

                    rcPrevBottom = rcLine1;

                    g.DrawString(dayOfWeek, dayFont, Constants.BlackBrush, rcLine1, format);
                    // Moves down one bold line plus a small gap, so in 2x4 the temperature sits
                    // just under the day name.
                    rcLine1.Y += Constants.FontBoldHeight + Configuration.ScaleY(2);
                }

                if (temp != string.Empty)
                {
                    // In 4x2 the temperature line is anchored to the bottom of the cell, below the
                    // centred image.
                    if (Mode == DisplayMode.Mode_4x2)
                    {
                        rcLine1 = rcItem;
                        rcLine1.Y = rcItem.Bottom - Constants.FontBoldHeight;
                        rcLine1.Height = Constants.FontBoldHeight;
                    }

                    rcPrevBottom = rcLine1;

                    g.DrawString(temp, tempFont, Constants.BlackBrush, rcLine1, format);
                }

                // Descriptions are drawn only in the 2x4 layout, on a line just above the cell's
                // bottom edge.
                if (desc != string.Empty && Mode == DisplayMode.Mode_2x4)
                {
                    rcLine1 = rcItem;
                    rcLine1.Y = rcItem.Bottom - Constants.FontBoldHeight - Configuration.ScaleY(4);
                    rcLine1.Height = Constants.FontBoldHeight;

                    // When the cell is too short, the description's top would fall above the
                    // previous line's bottom, and it is not drawn at all.
                    if (rcLine1.Y >= rcPrevBottom.Bottom)
                    {
                        // Keeps only the first wrapped line. If that still fills the width, it is
                        // inset by 4 scaled units, cut to fit with an ellipsis and left-aligned.
                        desc = Utility.SegmentStringAcrossLines(g, descFont, desc, rcLine1.Width)[0];

                        SizeF szText = g.MeasureString(desc, descFont);
                        if ((int)szText.Width >= rcLine1.Width - 1)
                        {
                            rcLine1.X += Configuration.ScaleX(4);
                            rcLine1.Width -= Configuration.ScaleX(4);

                            desc = AdjustDescText(g, descFont, desc, rcLine1.Width - 1);

                            format.Alignment = StringAlignment.Near;
                        }

                        rcPrevBottom = rcLine1;

                        g.DrawString(desc, descFont, Constants.BlackBrush, rcLine1, format);
                    }
                }

                rcItem.X += width;

                if (rcItem.X >= rc.Right)
                {
                    rcItem.X = rc.Left;
                    rcItem.Y += height;
                }
            }

        }
        #endregion
        #region Hit Testing
        /// <summary>
        /// Removes one character at a time until the measured width is below the limit, then swaps
        /// the last two remaining characters for "...". If "Partly Cloudy" first fits as "Partly
        /// Clo", the result is "Partly C...".
        /// </summary>
        private string AdjustDescText(Graphics g, Font font, string text, int width)
        {
            SizeF sz = g.MeasureString(text, font);

            while ((int)sz.Width >= width)
            {
                text = text.Substring(0, text.Length - 1);
                sz = g.MeasureString(text, font);
            }

            text = text.Substring(0, text.Length - 2) + "...";

            return text;
        }

        /// <summary>
        /// A press outside every stored cell rectangle, including a press on the banner, yields -1,
        /// which is also the banner's index.
        /// </summary>
        private void ForecastControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Index = HitTarget(new Point(e.X, e.Y));
            this.Invalidate();
        }

        /// <summary>
        /// Acts only when the release lands on the same target as the press. A press and release
        /// both outside the cells give -1, so Action then raises the banner event when alerts
        /// exist.
        /// </summary>
        private void ForecastControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int iIndex = HitTarget(new Point(e.X, e.Y));
            if (Index == iIndex)
                Action();
        }

        /// <summary>
        /// Linear search of the rectangles stored by the last paint; the first match wins. Before
        /// the first paint every rcItem is empty, so the result is -1.
        /// </summary>
        private int HitTarget(Point pt)
        {
            int iIndex = -1;
            int iCount = 0;
            foreach (ForecastGridItem gridItem in Items)
            {
                if (gridItem.rcItem.Contains(pt))
                {
                    iIndex = iCount;
                    break;
                }
                iCount++;
            }
            return iIndex;
        }
        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// Moves from the banner to cell 0, otherwise down one row (2 cells in 2x4, 4 in 4x2).
        /// Limits follow the fixed eight-cell grid, not Items.Count. In 2x4, Index 5 becomes 7,
        /// while Index 6 returns false and nothing changes.
        /// </summary>
        public bool MoveDown()
        {
            bool bRetVal = false;

            if (Mode == DisplayMode.Mode_2x4)
            {
                if (Index == -1)
                {
                    Index = 0;
                    bRetVal = true;
                }
                else
                    if (Index < 6)
                    {
                        Index += 2;
                        bRetVal = true;
                    }

            }
            else if (Mode == DisplayMode.Mode_4x2)
            {
                if (Index == -1)
                {
                    Index = 0;
                    bRetVal = true;
                }
                else if (Index < 4)
                {
                    Index += 4;
                    bRetVal = true;
                }
            }

            if (bRetVal)
                this.Invalidate();

            return bRetVal;
        }

        /// <summary>
        /// Moves up one row. From the top row it goes to the banner only when alerts exist and the
        /// banner is not already selected; otherwise it returns false.
        /// </summary>
        public bool MoveUp()
        {
            bool bRetVal = false;

            if (Mode == DisplayMode.Mode_2x4)
            {
                if (Index > 1)
                {
                    Index -= 2;
                    bRetVal = true;
                }
                else if (location.AlertsAvailable && Index != -1)
                {
                    Index = -1;
                    bRetVal = true;
                }
            }
            else if (Mode == DisplayMode.Mode_4x2)
            {
                if (Index > 3)
                {
                    Index -= 4;
                    bRetVal = true;
                }
                else if (location.AlertsAvailable && Index != -1)
                {
                    Index = -1;
                    bRetVal = true;
                }
            }

            if (bRetVal)
                this.Invalidate();

            return bRetVal;
        }

        /// <summary>
        /// Steps back one cell. With alerts, cell 0 can move to the banner (-1). Without alerts the
        /// minimum is raised to 1, so Index 0 returns false.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            bool bRetVal = false;

            int nMinIndex = 0;
           

            if ((location.AlertsAvailable) == false)
            {
                nMinIndex = 1;
            }


            if (Index >= nMinIndex)
            {
                Index--;
                bRetVal = true;
            }

            if (bRetVal)
                this.Invalidate();

            return bRetVal;
        }

        /// <summary>
        /// Steps forward up to index 7, the last cell of the eight-cell grid.
        /// </summary>
        public bool MoveRight(bool bRocker)
        {
            bool bRetVal = false;

            if (Index < 7)
            {
                Index++;
                bRetVal = true;
            }

            if (bRetVal)
                this.Invalidate();

            return bRetVal;
           
        }

        /// <summary>
        /// Selecting the banner raises the event with a null Item and index -1. Indexes outside
        /// both the cells and the banner raise nothing, nor does -1 without alerts (no banner).
        /// </summary>
        public bool Action()
        {
            // A cell raises the event with the cell's stored entry and its index.
            if (Index >= 0 && Index < Items.Count)
            {
                OnForecastItemSelected(new ForecastEventArgs(Items[Index].rItem,Index));
                return true;
            }
            else
                if (Index == -1 && location.AlertsAvailable)
                {
                    OnForecastItemSelected(new ForecastEventArgs(null,Index));
                    return true;
                }
            
            return false;
        }

        /// <summary>
        /// Focus changes only the shading brush used for the selection, active or inactive. This
        /// always returns true.
        /// </summary>
        public bool SetFocus()
        {
            ControlHasFocus = true;
            this.Invalidate();
            return true;
        }

        public bool LoseFocus()
        {
            ControlHasFocus = false;
            this.Invalidate();
            return true;
        }

        /// <summary>
        /// No keys are handled here; this always returns false.
        /// </summary>
        public bool HandleKey(System.Windows.Forms.KeyEventArgs e)
        {
            return false;

        }
        #endregion

        #region Dispose / Component Designer generated code

        /// <summary>
        /// memGraphics is disposed whatever the value of disposing, then set to null so a second
        /// Dispose skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks the mouse handlers that drive selection and Action.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ForecastControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "ForecastControl";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(ForecastControl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(ForecastControl_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
    #endregion
    #region Class ForecastEventArgs
    /// <summary>
    /// Carries the selected entry and its index. Item is null when the banner (index -1) is chosen.
    /// </summary>
    public class ForecastEventArgs : System.EventArgs
    {
        public int SelectedIndex;
        public Object Item;

        public ForecastEventArgs(Object item,int selectedIndex)
        {
            Item = item;
            SelectedIndex = selectedIndex;
        }
    }
    #endregion
    #region Class ForecastGridItem
    /// <summary>
    /// Pairs one copied weather entry with the rectangle it was last drawn in. rcItem stays empty
    /// until the first paint, so HitTarget cannot match the cell before then.
    /// </summary>
    internal class ForecastGridItem
    {
        public Object rItem;
        public Rectangle rcItem = Rectangle.Empty;

        public ForecastGridItem()
        {

        }

    }
    #endregion
 
}
