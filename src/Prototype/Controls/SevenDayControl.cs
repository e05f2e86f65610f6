/*
 * Draws a single row of forecast cells for a location and supports keyboard and tap selection.
 * Setting LocationItem or Mode runs Initialize, which rebuilds Items from the location's cache and
 * resets Index. OnPaint lays out each item's rcItem as an equal-width column and shades the
 * selected cell when the control has focus. It then calls a per-mode routine that stacks the day
 * name, icon and temperatures in each column. A tap that is pressed and released on the same cell
 * selects it and calls Action, which forwards the item to the parent ForecastControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Weather.Controls;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;

namespace Weather.Prototype.Controls
{
    public class SevenDayControl : UserControl, ISupportTabbing
    {
        #region Constructor

        public SevenDayControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Variables

        private IContainer components;
        private DBGraphics memGraphics = new DBGraphics();
        private CustomFormChangeFocus customFormChangeFocus;
        /// <summary>
        /// Shared by all instances. Whatever Utility.LoadImage returns for a resource name is
        /// stored here, so each name is loaded at most once.
        /// </summary>
        static private Dictionary<string, Image> weaImages = new Dictionary<string, Image>();
        /// <summary>
        /// Cells in display order. Each ForecastItem carries its source item and the rcItem
        /// rectangle that OnPaint sets and the mouse handlers hit-test.
        /// </summary>
        private List<ForecastItem> Items = new List<ForecastItem>();
        private ForecastControl.DisplayMode _Mode = ForecastControl.DisplayMode.SevenDay;
        /// <summary>
        /// Changed only by SetFocus and LoseFocus. It decides whether the selection is shaded and
        /// whether a tap first raises CustomFormChangeFocus.
        /// </summary>
        private bool ControlHasFocus = false;
        /// <summary>
        /// The selected cell. Its lowest usable value is 0 in seven-day mode and 1 in the other
        /// modes, because those modes never lay out or draw Items[0].
        /// </summary>
        private int Index = 0;
        private LocationItem _Location;

        #endregion

        #region Overrides

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Events

        public event CustomFormChangeFocus CustomFormChangeFocus
        {
            // Adding and removing handlers lock on the instance, so concurrent subscriptions are
            // applied one at a time to the same delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                customFormChangeFocus = (CustomFormChangeFocus)System.Delegate.Combine(customFormChangeFocus, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                customFormChangeFocus = (CustomFormChangeFocus)System.Delegate.Remove(customFormChangeFocus, value);
            }
        }

        protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs a)
        {
            // An exception from a handler is logged as severe and not rethrown, so the mouse
            // handler that raised the event continues.
            try
            {
                if (customFormChangeFocus != null)
                    customFormChangeFocus(this, a);
            }
            catch (System.Exception ex)
            {
                Logger.global.severe(ex.Message);
            }
        }

        #endregion

        #region Properties

        public ForecastControl.DisplayMode Mode
        {
            get { return _Mode; }
            set
            {
                // A mode change rebuilds Items from the matching cache and requests a repaint.
                _Mode = value;
                Initialize();
                this.Invalidate();
            }
        }

        public LocationItem LocationItem
        {
            get { return _Location; }
            set
            {
                // Unlike Mode, this setter rebuilds Items without invalidating, so the new data
                // appears on the next paint.
                _Location = value;
                Initialize();
            }
        }

        #endregion

        #region Public Api

        public void SelectIndex(int ndx)
        {
            // Sets the selection without repainting; the highlight moves on the next paint.
            Index = ndx;
        }

        #endregion

        #region Helpers

        protected void Initialize()
        {
            Items.Clear();

            // Two-day and marine modes skip Items[0] when drawing, so their selection starts at 1.
            Index = (Mode == ForecastControl.DisplayMode.SevenDay) ? 0 : 1;
            // Two-day mode reads the two-day cache; every other mode reads the seven-day cache.
            LocationItem.CacheTypeEnum ct = LocationItem.CacheTypeEnum.SevenDayForecast;
            if (Mode == ForecastControl.DisplayMode.TwoDay)
                ct = LocationItem.CacheTypeEnum.TwoDayForecast;

            // _Location must already be set, because both the LocationItem and Mode setters reach
            // this call.
            System.Collections.IEnumerator ie = _Location.GetEnumerator(ct);
            while (ie.MoveNext())
            {
                object o = null;
                // Only entries of the type that fits the mode are kept: WeaMarineForecastItem for
                // marine and WeaForecastItem otherwise. Entries of the wrong type are dropped, so
                // an index in Items may not match the same index in the cache.
                if (Mode == ForecastControl.DisplayMode.Marine)
                    o = ie.Current as WeaMarineForecastItem;
                else
                    o = ie.Current as WeaForecastItem;

                if (o != null)
                {
                    ForecastItem fi = new ForecastItem();
                    fi.Item = ie.Current;
                    Items.Add(fi);
                }
            }
        }
        #endregion

        #region Handle Input

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Point MouseCursorPoint = new Point(e.X, e.Y);	// the co-ords we were given are client co-ords

            // An unfocused control asks its form for focus before the tap is processed.
            if (!ControlHasFocus)
            {
                // raise focus change event
                OnCustomFormChangeFocus(new CustomFormChangeFocusArgs(this));
            }

            // Hit-tests against the rectangles from the last paint. A hit selects the cell and
            // repaints, and the release in OnMouseUp then acts on it.
            for (int i = 0; i < Items.Count; i++)
            {
                ForecastItem fi = Items[i];
                if (fi.rcItem.Contains(MouseCursorPoint))
                {
                    Index = i;
                    this.Invalidate();
                    break;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Point MouseCursorPoint = new Point(e.X, e.Y);	// the co-ords we were given are client co-ords

            for (int i = 0; i < Items.Count; i++)
            {
                ForecastItem fi = Items[i];
                if (fi.rcItem.Contains(MouseCursorPoint))
                {
                    // A release acts only on the cell already selected. A release over a different
                    // cell does nothing, and a release outside every cell is ignored.
                    if (i != Index)
                        break;
                    else
                    {
                        Action();
                        break;
                    }
                }
            }
        }
        #endregion

        #region Drawing
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics;
            if (memGraphics.CanDoubleBuffer())
                g = memGraphics.g;

            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
            // Cells are always one seventh of the width, whatever the item count. With a 240-pixel
            // client area each cell is 34 pixels wide and the last 2 pixels stay blank.
            int cellwidth = ClientRectangle.Width / 7;  // width of each item
            int xpos = ClientRectangle.X;   // starting x pos
            int i;

            // Figure out the rectangles for each forecast smallcell
            for (i = (Mode == ForecastControl.DisplayMode.SevenDay) ? 0 : 1; i < Items.Count; i++)
            {
                ForecastItem fi = Items[i];
                fi.rcItem.X = xpos;
                fi.rcItem.Width = cellwidth;
                fi.rcItem.Y = 0;
                // Full height, so both the selection shading and the tap hit-test cover the whole
                // column.
                fi.rcItem.Height = this.ClientRectangle.Height; // fill while space drawing highlight box

                if (ControlHasFocus && i == Index)
                {
                    g.FillRectangle(Constants.ShadingBrush, fi.rcItem);
                }

                // No separator follows the last item. The lines are inset 10 pixels from the top
                // and bottom.
                if (i < Items.Count-1)
                {
                    // draw a separator line
                    g.DrawLine(Constants.SeparatorLinePen,
                        xpos + cellwidth,
                        ClientRectangle.Top + 10,
                        xpos + cellwidth,
                        ClientRectangle.Bottom - 10);

                }

                xpos += cellwidth;
            }

            switch (Mode)
            {
                case ForecastControl.DisplayMode.Marine:
                    DrawMarineForecast(g, cellwidth);
                    break;
                case ForecastControl.DisplayMode.SevenDay:
                    DrawSevenDayForecast(g, cellwidth);
                    break;
                case ForecastControl.DisplayMode.TwoDay:
                    Draw48HourForecast(g, cellwidth);
                    break;
            }

            if (memGraphics.CanDoubleBuffer())
            {
                memGraphics.Render(e.Graphics);
            }
        }

        /// <summary>
        /// Uses the rectangles from the layout pass in OnPaint, so it must run after that pass.
        /// </summary>
        private void DrawSevenDayForecast(Graphics g, int cellwidth)
        {
            string imgName = string.Empty;

            int xpos = ClientRectangle.X;   // starting x pos
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            for (int i = 0; i < Items.Count; i++)
            {
                ForecastItem fi = Items[i];
                WeaForecastItem wfi = fi.Item as WeaForecastItem;
                Rectangle rc = fi.rcItem;
                rc.Y = fi.rcItem.Y;
                rc.Height = Constants.FontBoldHeight;

                // An image code of 0 selects the no-report icon; any other code is formatted into
                // the large icon's resource name.
                if (wfi.Image != 0)
                    imgName = String.Format("ExpressResources.Weather.lg_{0}.png", wfi.Image);
                else
                    imgName = "ExpressResources.Weather.lg_no_report.png";

                // Portrait screens stack the day, the icon, the bold high and then the low in
                // small type. Landscape screens use small bold for the day and a single "high/low"
                // line.
                if (Configuration.IsPortraitScreen)
                {
                    // Day of Week
                    g.DrawString(wfi.DayOfWeekAbbr,
                        Constants.FontBold,
                        Constants.BlackBrush,
                        rc, sf);

                    // draw forecast image
                    rc.Y += Constants.FontBoldHeight;
                    // DrawImage returns the Y just below the icon, which becomes the top of the
                    // next text row.
                    rc.Y = DrawImage(g, imgName, fi.rcItem);

                    // show high temp
                    g.DrawString(wfi.HighTemp,
                        Constants.FontBold,
                        Constants.BlackBrush,
                        rc, sf);

                    rc.Y += Constants.FontBoldHeight;
                    // The low temperature is drawn only when its row would end above the client
                    // area's bottom edge.
                    if((rc.Y + Constants.FontSmallHeight) < this.ClientRectangle.Bottom)
                        g.DrawString(wfi.LowTemp,
                            Constants.FontSmall,
                            Constants.BlackBrush,
                            rc, sf);
                }
                else
                {
                    // Day of Week/night
                    g.DrawString(wfi.DayOfWeekAbbr,
                        Constants.FontSmallBold,
                        Constants.BlackBrush,
                        rc, sf);

                    // draw forecast image
                    rc.Y = DrawImage(g, imgName, fi.rcItem);

                    // show high temp
                    string cond = wfi.HighTemp + "/" + wfi.LowTemp;

                    g.DrawString(cond,
                        Constants.FontSmallBold,
                        Constants.BlackBrush,
                        rc, sf);
                }


                xpos += cellwidth;
            }
        }

        private void Draw48HourForecast(Graphics g, int cellwidth)
        {
            string imgName = string.Empty;

            int xpos = ClientRectangle.X;   // starting x pos
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            // Starts at 1 to match the layout pass, which never places Items[0] in this mode.
            for (int i = 1; i < Items.Count; i++)
            {
                ForecastItem fi = Items[i];
                WeaForecastItem wfi = fi.Item as WeaForecastItem;
                Rectangle rc = fi.rcItem;
                rc.Y = fi.rcItem.Y+1;
                rc.Height = Constants.FontBoldHeight;

                if (wfi.Image != 0)
                    imgName = String.Format("ExpressResources.Weather.lg_{0}.png", wfi.Image);
                else
                    imgName = "ExpressResources.Weather.lg_no_report.png";

                // Day of Week
                g.DrawString(wfi.DayOfWeekAbbr,
                    Constants.FontBold,
                    Constants.BlackBrush,
                    rc, sf);

                rc.Y += Constants.FontBoldHeight;
                // The day segment goes one bold-font height below the day name, which is why
                // DrawImage lowers the icon in this mode.
                g.DrawString(wfi.DaySegmentAbbr,
                    Constants.FontNormal,
                    Constants.BlackBrush,
                    rc, sf);

                rc.Y += Constants.FontBoldHeight;
                rc.Y = DrawImage(g, imgName, fi.rcItem);

                // show high temp
                g.DrawString(wfi.HighTemp,
                    Constants.FontBold,
                    Constants.BlackBrush,
                    rc, sf);

                xpos += cellwidth;
            }
        }

        private void DrawMarineForecast(Graphics g, int cellwidth)
        {
            string imgName = string.Empty;

            int xpos = ClientRectangle.X;   // starting x pos
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            for (int i = 1; i < Items.Count; i++)
            {
                ForecastItem fi = Items[i];
                WeaMarineForecastItem wfi = fi.Item as WeaMarineForecastItem;
                Rectangle rc = fi.rcItem;
                rc.Y = fi.rcItem.Y + 1;
                rc.Height = Constants.FontBoldHeight;

                // Marine cells pick their icon from the wave code and show no temperature.
                imgName = String.Format("ExpressResources.Weather.lg_marine_{0}.png", wfi.WaveImage);

                // Day of Week
                g.DrawString(wfi.DayOfWeekAbbr,
                    Constants.FontBold,
                    Constants.BlackBrush,
                    rc, sf);

                rc.Y += Constants.FontBoldHeight;
                g.DrawString(wfi.DaySegmentAbbr,
                    Constants.FontNormal,
                    Constants.BlackBrush,
                    rc, sf);

                rc.Y += Constants.FontBoldHeight;
                rc.Y = DrawImage(g, imgName, fi.rcItem);

                xpos += cellwidth;
            }
        }

        /// <summary>
        /// Draws the named icon centred in the cell and returns the Y just below it, or the icon's
        /// intended top when no image loaded. With rcItem.Y at 0 and a FontSmallHeight of 12, the
        /// icon sits at 13, or at 25 in two-day and marine modes. A 40-pixel-high icon at 13
        /// returns 54.
        /// </summary>
        private int DrawImage(Graphics g, string imgName, Rectangle rcItem)
        {
            Image img = null;
            // A cache hit skips loading.
            if (weaImages.ContainsKey(imgName))
            {
                img = weaImages[imgName];
            }
            else
            {
                img = Utility.LoadImage(imgName);
                weaImages[imgName] = img;
            }

            int imgY = rcItem.Y + Constants.FontSmallHeight + 1;
            // Two-day and marine cells have an extra segment line, so the icon moves down one more
            // small-font row.
            if ((Mode == ForecastControl.DisplayMode.TwoDay)
                || (Mode == ForecastControl.DisplayMode.Marine))
                imgY += Constants.FontSmallHeight;

            if (img != null)
            {
                int imgX = (rcItem.X + (rcItem.Width / 2)) - (img.Width / 2);
                g.DrawImage(img, imgX, imgY);
                imgY += img.Height + 1;
            }

            return imgY;
        }

        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// A single row of cells has no vertical movement, so both vertical moves report false.
        /// </summary>
        public bool MoveDown()
        {
            return false;
        }

        public bool MoveUp()
        {
            return false;
        }

        /// <summary>
        /// Returns false, without repainting, once the selection is at the first drawn item: 0 in
        /// seven-day mode, 1 in the others.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            if (Index > ((Mode == ForecastControl.DisplayMode.SevenDay) ? 0 : 1))
            {
                Index--;
                this.Invalidate();
                return true;
            }

            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            // Stops at the last item. It returns true only when the selection moved and a repaint
            // was requested.
            if (Index < Items.Count-1)
            {
                Index++;
                this.Invalidate();
                return true;
            }

            return false;
        }

        #endregion

        #region ISupportTabbing Members

        /// <summary>
        /// Works only when the direct parent is a ForecastControl and Items[Index] exists;
        /// otherwise nothing is raised and false is returned.
        /// </summary>
        public bool Action()
        {
            ForecastControl ctrl = this.Parent as ForecastControl;
            if (ctrl != null && Index < Items.Count)
            {
                ctrl.OnForecastItemSelected(new Weather.Controls.ForecastEventArgs(Items[Index].Item, -1));
                return true;
            }

            return false;
        }

        #endregion

        #region ISupportTabbing Members

        public bool SetFocus()
        {
            // Focus only toggles the shading; the selected index is kept.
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

        public bool HandleKey(KeyEventArgs e)
        {
            // No key is consumed here.
            return false;
        }

        #endregion


        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        }

        #endregion

    }
}
