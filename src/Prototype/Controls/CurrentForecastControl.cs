/*
 * Shows one tile with either current conditions or a marine forecast for a LocationItem, and
 * reports taps to a parent ForecastControl. Setting LocationItem or Mode reruns Initialize, which
 * picks the item to show into curItem; OnPaint draws it through a double buffer when available,
 * shading the tile while focused. A mouse press requests focus through CustomFormChangeFocus when
 * the tile lacks it, and a mouse release calls Action, which raises the parent's forecast
 * selection. The tab navigation members decline every move and key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;
using PEXShared.Controls;
using PEXShared.Interfaces;
using PEXShared.Data;
using System.ComponentModel;

namespace Weather.Prototype.Controls
{
    public class CurrentForecastControl : UserControl, ISupportTabbing
    {
        DBGraphics memGraphics = new DBGraphics();
        public event CustomFormChangeFocus CustomFormChangeFocus;
        /// <summary>
        /// Shared by all instances; the first constructor call creates it.
        /// </summary>
        static Font TempFont;
        private bool ControlHasFocus;
        private ForecastControl.DisplayMode _Mode = ForecastControl.DisplayMode.SevenDay;
        private object curItem;
        private IContainer components;

        /// <summary>
        /// Exceptions thrown by a handler are logged as severe and not rethrown.
        /// </summary>
        protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs a)
        {
            try
            {
                if (CustomFormChangeFocus != null)
                    CustomFormChangeFocus(this, a);
            }
            catch (Exception e)
            {
                PEXShared.util.logging.Logger.global.severe(e.Message);
            }
        }

        public CurrentForecastControl()
        {
            InitializeComponent();
            if (TempFont == null)
            {
                TempFont = new Font("Arial", 16.0f, FontStyle.Bold);
            }
        }

        public ForecastControl.DisplayMode Mode
        {
            get { return _Mode; }
            // Initialize reads _Location, so LocationItem needs to be assigned before Mode is
            // changed.
            set
            {
                _Mode = value;
                Initialize();
                Invalidate();
            }
        }

        public LocationItem LocationItem
        {
            get { return _Location; }
            // Unlike the Mode setter, this does not invalidate, so the new item appears on the
            // next repaint.
            set 
            {
                _Location = value;
                Initialize();
            }
        }

        private LocationItem _Location;


        /// <summary>
        /// Marine mode skips cache entries that are not WeaMarineForecastItem and leaves curItem
        /// null if none match; other modes take the first entry, and null from an empty cache.
        /// </summary>
        private void Initialize()
        {
            curItem = null;
            if (Mode == ForecastControl.DisplayMode.Marine)
            {
                IEnumerator e = _Location.GetEnumerator(LocationItem.CacheTypeEnum.Marine);
                while (e.MoveNext())
                {
                    curItem = e.Current as WeaMarineForecastItem;
                    if (curItem != null)
                        break;
                }
            }
            else
            {
                IEnumerator e = _Location.GetEnumerator(LocationItem.CacheTypeEnum.Current);
                if (e.MoveNext())
                    curItem = e.Current;
            }
        }

        /// <summary>
        /// Only requests focus through the event; ControlHasFocus changes when SetFocus or
        /// LoseFocus is called.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!ControlHasFocus)
            {
                OnCustomFormChangeFocus(new CustomFormChangeFocusArgs(this));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Action();
        }
        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // g falls back to the screen Graphics when double buffering is unavailable, and the
            // buffer is copied to the screen only when it is available.
            memGraphics.CreateDoubleBuffer(e.Graphics,
                ClientRectangle.Width, ClientRectangle.Height);

            Graphics g = e.Graphics;
            if (memGraphics.CanDoubleBuffer())
                g = memGraphics.g;

            if (ControlHasFocus)
                g.FillRectangle(Constants.ShadingBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
            else
                g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            // With no item only the background is drawn; TwoDay and SevenDay both show current
            // conditions, and any other mode draws nothing more.
            if (curItem != null)
            {
                switch (Mode)
                {
                    case ForecastControl.DisplayMode.Marine:
                        DisplayMarineInfo(g);
                        break;
                    case ForecastControl.DisplayMode.SevenDay:
                    case ForecastControl.DisplayMode.TwoDay:
                        DisplayCurrentInfo(g);
                        break;
                }
            }

            if (memGraphics.CanDoubleBuffer())
                memGraphics.Render(e.Graphics);
        }

        /// <summary>
        /// Lays out icon, temperature, then a column of text lines left to right; xpos is the
        /// running X position, each block followed by a 10 pixel gap.
        /// </summary>
        private void DisplayCurrentInfo(Graphics g)
        {
            WeaCurrentLocation cur = curItem as WeaCurrentLocation;
            string ImageString = string.Empty;
            int xpos = 10;
            int YOffset = 8;

            if (cur == null)
                return;

            // An Image of 0 selects the no-report picture instead of a numbered one.
            if (cur.Image != 0)
                ImageString = string.Format("ExpressResources.Weather.lg_{0}.png", cur.Image);
            else
                ImageString = "ExpressResources.Weather.lg_no_report.png";

            Image img = global::PEXShared.Miscellaneous.Utility.LoadImage(ImageString);
            if (img != null)
            {
                // portrait mode uses Y-offset of 8, landscape truly centers
                if (!Configuration.IsPortraitScreen)
                    YOffset = ClientRectangle.Height / 2 - img.Height / 2;
                // In a 100 pixel tall landscape tile a 48 pixel image gets YOffset 26; xpos then
                // moves to 10 + 48 + 10 = 68 for the temperature.
                g.DrawImage(img, xpos, YOffset);
                xpos += img.Width + 10;
            }

            SizeF sz = g.MeasureString(cur.Temperature, TempFont);
            Rectangle rc = ClientRectangle;
            rc.Height = (int)sz.Height;
            rc.Width = (int)sz.Width;
            rc.X = xpos;
            // Under UseMotoQLogic the temperature is vertically centered; otherwise it shares the
            // image's top offset.
            if (Configuration.UseMotoQLogic)
                rc.Y = ClientRectangle.Height / 2 - rc.Height / 2;
            else
                rc.Y = YOffset;
            g.DrawString(cur.Temperature, TempFont, Constants.BlackBrush, rc);
            xpos += rc.Width + 10;

            if (Configuration.UseMotoQLogic)
                YOffset = ClientRectangle.Height / 2 - Constants.FontNormalHeight;

            rc = ClientRectangle;
            rc.Height = Constants.FontNormalHeight;
            rc.X = xpos;
            // Under UseMotoQLogic the text column starts one line above center, so its first two
            // lines sit on either side of the middle.
            rc.Y = (Configuration.UseMotoQLogic) ? ClientRectangle.Height / 2 - Constants.FontNormalHeight : YOffset;

            g.DrawString(cur.Description, Constants.FontNormal, Constants.BlackBrush, rc);
            rc.Y += Constants.FontNormalHeight;

            string str = string.Format("Wind {0} {1} {2}", cur.WindSpeed,
                (cur.UsesMetric) ? "kph" : "mph", cur.WindDirection);

            g.DrawString(str, Constants.FontNormal, Constants.BlackBrush, rc);
            rc.Y += Constants.FontNormalHeight;

            // A value of "*" hides that line, and each optional line is drawn only if its bottom
            // stays above the tile's bottom edge, so on short tiles the later lines are dropped
            // first.
            if (cur.Humidity != "*")
            {
                if (rc.Y + Constants.FontNormalHeight < ClientRectangle.Bottom)
                {
                    str = string.Format("Humidity {0}%", cur.Humidity);

                    g.DrawString(str, Constants.FontNormal, Constants.BlackBrush, rc);
                    rc.Y += Constants.FontNormalHeight;
                }
            }
            if (cur.ComfortLevel != "*")
            {
                if (rc.Y + Constants.FontNormalHeight < ClientRectangle.Bottom)
                {
                    str = string.Format("Comfort {0}%", cur.ComfortLevel);

                    g.DrawString(str, Constants.FontNormal, Constants.BlackBrush, rc);
                    rc.Y += Constants.FontNormalHeight;
                }
            }
            if (cur.DewPoint != "*")
            {
                if (rc.Y + Constants.FontNormalHeight < ClientRectangle.Bottom)
                {
                    str = string.Format("Dew Point {0}", cur.DewPoint);

                    g.DrawString(str, Constants.FontNormal, Constants.BlackBrush, rc);
                    rc.Y += Constants.FontNormalHeight;
                }
            }
            if (cur.Visibility != "*")
            {
                if (rc.Y + Constants.FontNormalHeight < ClientRectangle.Bottom)
                {
                    str = string.Format("Visibility {0} {1}", cur.Visibility,
                        (cur.UsesMetric) ? "km" : "mi");

                    g.DrawString(str, Constants.FontNormal, Constants.BlackBrush, rc);
                    rc.Y += Constants.FontNormalHeight;
                }
            }
        }

        /// <summary>
        /// Unlike DisplayCurrentInfo, the wave image is centered only under UseMotoQLogic and sits
        /// at Y 8 otherwise; two text lines follow, the wind description and the wind speed and
        /// direction.
        /// </summary>
        private void DisplayMarineInfo(Graphics g)
        {
            WeaMarineForecastItem cur = curItem as WeaMarineForecastItem;
            string ImageString = string.Empty;
            int xpos = 10;
            int YOffset = 8;

            if (cur == null)
                return;

            ImageString = String.Format("ExpressResources.Weather.lg_marine_{0}.png", cur.WaveImage);
            Image img = global::PEXShared.Miscellaneous.Utility.LoadImage(ImageString);

            if (img != null)
            {
                if (Configuration.UseMotoQLogic)
                    YOffset = ClientRectangle.Height / 2 - img.Height / 2;
                g.DrawImage(img, xpos, YOffset);
                xpos += img.Width + 10;
            }

            if (Configuration.UseMotoQLogic)
                YOffset = ClientRectangle.Height / 2 - Constants.FontNormalHeight;

            Rectangle rc = ClientRectangle;
            rc.Height = Constants.FontNormalHeight;
            rc.X = xpos;
            rc.Y = (Configuration.UseMotoQLogic == false) ? YOffset :
                        ClientRectangle.Height / 2 - Constants.FontNormalHeight;

            g.DrawString(cur.WindDescription, Constants.FontNormal, Constants.BlackBrush, rc);
            rc.Y += Constants.FontNormalHeight;

            string str = string.Format("Wind {0} {1} {2}", cur.WindSpeed,
                (cur.UsesMetric) ? "kph" : "mph", cur.WindDirection);

            g.DrawString(str, Constants.FontNormal, Constants.BlackBrush, rc);
            rc.Y += Constants.FontNormalHeight;
        }

        #region ISupportTabbing Members

        public bool MoveDown()
        {
            return false;
        }

        public bool MoveUp()
        {
            return false;
        }

        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        /// <summary>
        /// Returns true only when the parent is a ForecastControl; the event carries curItem, which
        /// may be null, with index -1.
        /// </summary>
        public bool Action()
        {
            ForecastControl fc = this.Parent as ForecastControl;
            if (fc != null)
            {
                fc.OnForecastItemSelected(new global::Weather.Controls.ForecastEventArgs(curItem, -1));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both focus methods only set the flag and repaint, which switches the background between
        /// ShadingBrush and WhiteBrush.
        /// </summary>
        public bool SetFocus()
        {
            ControlHasFocus = true;
            Invalidate();
            return true;
        }

        public bool LoseFocus()
        {
            ControlHasFocus = false;
            Invalidate();
            return true;
        }

        public bool HandleKey(KeyEventArgs e)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// memGraphics is disposed and cleared whether or not disposing is true; the null check
        /// makes a second call skip it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and sets scaling to inherit from the parent.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        }
    }
}
