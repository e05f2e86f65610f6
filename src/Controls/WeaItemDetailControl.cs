/*
 * Shows one forecast entry as a scrollable column of text lines beside an optional weather image.
 * Assigning Item rebuilds allLines from a marine or general forecast object. Long text is wrapped
 * to the width left beside the image, and hiddenPanel is then sized to the summed line heights so
 * that AutoScroll gets the right scroll range. OnPaint draws into a double buffer when one is
 * available, and RenderData walks allLines from the current scroll offset, drawing only the lines
 * that fall inside the client area. MoveDown and MoveUp scroll by about one screen for tabbing
 * navigation, and the other ISupportTabbing members do nothing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.Interfaces;
using Weather.Data;

namespace Weather.Controls
{
    public class WeaItemDetailControl : System.Windows.Forms.UserControl, ISupportTabbing
    {
        #region Private Data

        /// <summary>
        /// Picture drawn at the top left. Its width is subtracted from the wrap width and pushes
        /// the text right. It is null when no picture was loaded.
        /// </summary>
        private Image Image;
        /// <summary>
        /// Sum of all line heights. It is recomputed on every Item assignment and becomes the
        /// scrollable height.
        /// </summary>
        private int TotalHeight;
        private object _Item;
        private System.ComponentModel.IContainer components;

        #endregion
        /// <summary>
        /// Setting this rebuilds the whole display. Previous lines, height and image are discarded
        /// first, so a value that is neither forecast type, including null, leaves an empty control
        /// with zero scroll height.
        /// </summary>
        public object Item
        {
            get
            {
                return _Item;
            }
            set
            {
                allLines.Clear();

                TotalHeight = 0;
                Image = null;
                _Item = value;

                if (value is WeaMarineForecastItem)
                {
                    WeaMarineForecastItem item = value as WeaMarineForecastItem;
                    // The image name is built from WaveImage. A null result from LoadImage leaves
                    // no image and no image width to subtract from the wrap width.
                    string fileName = string.Format("ExpressResources.Weather.lg_marine_{0}.png", item.WaveImage);
                    Image = Utility.LoadImage(fileName);

                    int boldHeight = 0;
                    int normalHeight = 0;

                    List<string> seaLines = null;
                    // A throwaway control supplies a Graphics object for measuring text while
                    // wrapping. The Graphics object is disposed explicitly, and the control is
                    // disposed when the using block ends.
                    using (Control ctl = new Control())
                    {
                        Graphics g = ctl.CreateGraphics();
                        boldHeight = Constants.FontBoldHeight;
                        normalHeight = Constants.FontNormalHeight;
                        // Wrap width is the client width less a margin and less the image width.
                        // For example, a 240-pixel client, ScaleX(14) returning 14 and a 64-pixel
                        // image leave 162 pixels per line.
                        int segWidth = ClientRectangle.Width - Configuration.ScaleX(14);
                        if(Image != null)
                             segWidth -= Image.Width;
                        seaLines = Utility.SegmentStringAcrossLines(g, regfont, string.Format(Strings.SeaFormat, item.SeaState, item.WaveDescription), segWidth);
                        g.Dispose();
                    }

                    // A leading empty line gives top padding. In RenderData, font 0 is bold and
                    // font 1 is regular.
                    AddLineItem(string.Empty, 1, normalHeight);
                    AddLineItem(string.Format("{0} {1}", item.DayOfWeek, item.DaySegment), 0, boldHeight);
                    AddLineItem(string.Format("{0}", item.WindDescription), 1, normalHeight);
                    AddLineItem(string.Format(Strings.WindFormat, item.WindSpeed, item.UsesMetric ? "kph" : "mph", item.WindDirection), 1, normalHeight);
                    // The sea-state text may wrap onto several lines, and each one is added
                    // separately so each gets its own height.
                    foreach (string line in seaLines)
                        AddLineItem(line, 1, normalHeight);
                    AddLineItem(string.Format(Strings.SurfFormat, item.SurfDescription), 1, normalHeight);
                    AddLineItem(string.Format(Strings.WaveHeightFormat, item.WaveHeight, item.UsesMetric ? SharedStrings.Meters : SharedStrings.Feet), 1, normalHeight);
                    AddLineItem(string.Format(Strings.MeanWaveFormat, item.MeanWaveDirection, item.MeanWavePeriod), 1, normalHeight);
                    AddLineItem(string.Format(Strings.WindWaveFormat, item.WindWaveDirection, item.WindWavePeriod), 1, normalHeight);
                    AddLineItem(string.Format(Strings.PeakWaveFormat, item.PeakWaveDirection, item.PeakWavePeriod), 1, normalHeight);
                }

                if (value is WeaForecastItem)
                {
                    WeaForecastItem item = value as WeaForecastItem;
                    // An Image value of 0 means no picture, so Image stays null and the
                    // description wraps across the full width.
                    if (item.Image != 0)
                    {
                        string fileName = string.Format("ExpressResources.Weather.lg_{0}.png", item.Image);
                        Image = Utility.LoadImage(fileName);
                    }

                    //calculate heights and wrap the description
                    int boldHeight = 0;
                    int normalHeight = 0;

                    List<string> descItems = null;
                    using (Control ctl = new Control())
                    {
                        Graphics g = ctl.CreateGraphics();
                        boldHeight = Constants.FontBoldHeight;
                        normalHeight = Constants.FontNormalHeight;
                        int segWidth = ClientRectangle.Width - Configuration.ScaleX(14);
                        if (Image != null)
                            segWidth -= Image.Width;
                        descItems = Utility.SegmentStringAcrossLines(g, regfont, item.Description, segWidth);
                        g.Dispose();
                    }

                    // Units follow the item's UsesMetric flag. Precipitation uses a double-quote
                    // mark in the imperial case.
                    string tempUnit = item.UsesMetric ? "C" : "F";
                    string windUnit = item.UsesMetric ? "kph" : "mph";
                    string precipUnit = item.UsesMetric ? "cm" : "\"";

                    //top line
                    AddLineItem(string.Empty, 1, normalHeight);
                    AddLineItem(string.Format("{0} {1}", item.DayOfWeek, item.Date), 0, boldHeight);
                    foreach (string line in descItems)
                    {
                        AddLineItem(line, 1, normalHeight);
                    }

                    //blank separator
                    AddLineItem(" ", 1, normalHeight);
                    // With UseMotoQLogic set, paired values share one line joined by a comma, so
                    // the item needs fewer lines. Otherwise each value gets its own line. A value
                    // of "*" means not available and is skipped in both modes.
                    if (Configuration.UseMotoQLogic)
                    {
                        string itemString;

                        itemString = string.Empty;
                        // For example, a present high with a low of "*" gives only the high text,
                        // and both "*" gives no line at all.
                        if (item.HighTemp != "*")
                            itemString = string.Format(Strings.HighTempFormat, item.HighTemp, tempUnit);
                        if (item.LowTemp != "*")
                        {
                            if(itemString != string.Empty)
                                itemString += ", ";
                            itemString += string.Format(Strings.LowTempFormat, item.LowTemp, tempUnit);
                        }
                        if(itemString != string.Empty)
                            AddLineItem(itemString, 1, normalHeight);
                    }
                    else
                    {
                        if (item.HighTemp != "*")
                            AddLineItem(string.Format(Strings.HighTempFormat, item.HighTemp, tempUnit), 1, normalHeight);
                        if (item.LowTemp != "*")
                            AddLineItem(string.Format(Strings.LowTempFormat, item.LowTemp, tempUnit), 1, normalHeight);
                    }
                    if (Configuration.UseMotoQLogic)
                    {
                        string itemString;

                        itemString = string.Empty;
                        if (item.Humidity != "*")
                            itemString = string.Format(Strings.HumidityFormat, item.Humidity);
                        if (item.Comfort != "*")
                        {
                            if (itemString != string.Empty)
                                itemString += ", ";
                            itemString += string.Format(Strings.ComfortFormat, item.Comfort, tempUnit);
                        }
                        if (itemString != string.Empty)
                            AddLineItem(itemString, 1, normalHeight);
                    }
                    else
                    {
                        if (item.Humidity != "*")
                            AddLineItem(string.Format(Strings.HumidityFormat, item.Humidity), 1, normalHeight);
                        if (item.Comfort != "*")
                            AddLineItem(string.Format(Strings.ComfortFormat, item.Comfort, tempUnit), 1, normalHeight);
                    }
                    if (Configuration.UseMotoQLogic)
                    {
                        string itemString;

                        itemString = string.Empty;
                        if (item.DewPoint != "*")
                            itemString = string.Format(Strings.DewPointFormat, item.DewPoint, tempUnit);
                        if (item.WindSpeed != "*")
                        {
                            if (itemString != string.Empty)
                                itemString += ", ";
                            itemString += string.Format(Strings.WindFormat, item.WindSpeed, windUnit, item.WindDirection);
                        }
                        if (itemString != string.Empty)
                            AddLineItem(itemString, 1, normalHeight);
                    }
                    else
                    {
                        //next lines
                        if (item.DewPoint != "*")
                            AddLineItem(string.Format(Strings.DewPointFormat, item.DewPoint, tempUnit), 1, normalHeight);
                        if (item.WindSpeed != "*")
                            AddLineItem(string.Format(Strings.WindFormat, item.WindSpeed, windUnit, item.WindDirection), 1, normalHeight);
                    }
                    // The UV line needs only UV_Index to be present. AddLineItem still drops the
                    // line if the description contains an asterisk.
                    if (item.UV_Index != "*")
                        AddLineItem(string.Format(Strings.UVIndexFormat, item.UV_Index, item.UV_Description), 1, normalHeight);

                    // A precipitation line is added only when a probability exists. It uses
                    // rainfall if present, otherwise snowfall, and with neither nothing is shown.
                    if (item.Precip_Probability.Length > 0)
                    {
                        if (item.Rainfall.Length > 0)
                            AddLineItem(string.Format(Strings.PrecipFormat, item.Rainfall, precipUnit, item.Precip_Probability), 1, normalHeight);
                        else if (item.Snowfall.Length > 0)
                            AddLineItem(string.Format(Strings.PrecipFormat, item.Snowfall, precipUnit, item.Precip_Probability), 1, normalHeight);
                    }
                }

                //sum up line item heights
                foreach (LineItem line in allLines)
                    TotalHeight += line.height;

                //adjust scroll view
                hiddenPanel.Size = new Size(1, TotalHeight);
                // Resetting to the top after a reload keeps the view from staying at an offset
                // left over from a previous, possibly longer item.
                AutoScrollPosition = new Point(0, 0);
            }
        }

        /// <summary>
        /// One display row holds its text, a font selector and its pixel height. The selector is 0
        /// for bold, 1 for regular, and 2 to draw a separator line instead of text.
        /// </summary>
        private class LineItem
        {
            public string text = string.Empty;
            public int whichFont;
            public int height;
            public LineItem(string txt, int fnt, int ht)
            {
                text = txt;
                whichFont = fnt;
                height = ht;
            }
        }

        /// <summary>
        /// Any text containing an asterisk is dropped. This means strings formatted from a "*"
        /// placeholder never appear, even where the caller did not test the value first.
        /// </summary>
        void AddLineItem(string line, int fnt, int ht)
        {
            if(line.IndexOf('*') == -1)
                allLines.Add(new LineItem(line, fnt, ht));
        }

        private List<LineItem> allLines = new List<LineItem>();

        /// <summary>
        /// A one-pixel-wide panel whose height is set to TotalHeight. AutoScroll derives the scroll
        /// range from the bounds of child controls, so this panel sets how far the view scrolls.
        /// </summary>
        private Panel hiddenPanel = new Panel();

        /// <summary>
        /// Off-screen buffer reused by OnPaint. It is disposed and set to null in Dispose.
        /// </summary>
        private DBGraphics memGraphics = new DBGraphics();

        private Font boldfont = Constants.FontBold;
        private Font regfont = Constants.FontNormal;

        public WeaItemDetailControl()
        {
            InitializeComponent();

            hiddenPanel.Location = new Point(0, 0);
            hiddenPanel.Size = new Size(1, 1);
            Controls.Add(hiddenPanel);
            AutoScroll = true;
        }

        #region Painting

        /// <summary>
        /// Lays lines out top to bottom starting at AutoScrollPosition.Y, which becomes negative
        /// once scrolled, so earlier lines move above the client area. Each line's rectangle starts
        /// at the previous line's bottom. Lines whose bottom is at or above 0 are not drawn, and
        /// the loop stops at the first line that starts below the client bottom.
        /// </summary>
        protected void RenderData(System.Drawing.Graphics g, System.Drawing.Rectangle rc)
        {
            Rectangle imageRect = new Rectangle(0, 0, 0, 0);
            if (Image != null)
            {
                // The image scrolls with the text and sits 10 scaled pixels below the scrolled
                // top.
                imageRect = new Rectangle(Configuration.ScaleX(2), AutoScrollPosition.Y + Configuration.ScaleY(10), Image.Width, Image.Height);
                g.DrawImage(Image, imageRect.X, imageRect.Y);
            }

            Point orig = new Point(ClientRectangle.Left, AutoScrollPosition.Y);
            // Text starts 10 scaled pixels right of the image, or near the left edge when there is
            // no image because imageRect is then empty. The zero height makes the first line begin
            // at orig.Y.
            Rectangle rectLine = new Rectangle(imageRect.Right + Configuration.ScaleX(10), orig.Y , ClientRectangle.Right - Configuration.ScaleX(4), 0);
            foreach (LineItem line in allLines)
            {
                rectLine = new Rectangle(rectLine.Left, rectLine.Bottom, rectLine.Width, line.height);

                if (rectLine.Top > ClientRectangle.Bottom)
                    break;

                if (rectLine.Bottom > 0)
                {
                    switch (line.whichFont)
                    {
                        case 0:
                            {
                                g.DrawString(line.text, boldfont, Constants.BlackBrush, rectLine);
                                break;
                            }
                        case 1:
                            {
                                g.DrawString(line.text, regfont, Constants.BlackBrush, rectLine);
                                break;
                            }
                        case 2:
                            {
                                g.DrawLine(Constants.SeparatorLinePen, 0, rectLine.Bottom - 1, rectLine.Right, rectLine.Bottom - 1);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Background painting is skipped because OnPaint fills the whole client area itself, so
        /// the control is not cleared twice.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //don't do anything
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            
            // The buffer is requested on every paint at the current client size. When double
            // buffering is unavailable, drawing goes straight to the screen Graphics.
            memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
            Graphics g = e.Graphics;
            if (memGraphics.CanDoubleBuffer())
                g = memGraphics.g;

            g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

            //draw text in control
            Point orig = new Point(ClientRectangle.Left, AutoScrollPosition.Y);
            Rectangle rect = new Rectangle(ClientRectangle.Left, orig.Y, ClientRectangle.Right, ClientRectangle.Bottom);
            RenderData(g, rect);

            // Only buffered drawing needs to be copied to the screen.
            if (memGraphics.CanDoubleBuffer())
                memGraphics.Render(e.Graphics);
        }

        #endregion Painting

        #region ISupportTab Members

        /// <summary>
        /// AutoScrollPosition reads back as a negative value but is set with a positive one, hence
        /// Math.Abs. Advancing by the client height less 20 keeps a strip of the previous view
        /// visible; for example, at Y -100 with a 300-pixel client the target is 380. WinForms
        /// clamps at the bottom, so an unchanged position returns false to show that no scrolling
        /// happened.
        /// </summary>
        public bool MoveDown()
        {
            int oldScrollPos = AutoScrollPosition.Y;     

            int currentPos = Math.Abs(AutoScrollPosition.Y);
            currentPos += ClientRectangle.Height - 20;
            AutoScrollPosition = new Point(AutoScrollPosition.X, currentPos);

            return(AutoScrollPosition.Y != oldScrollPos);
        }

        /// <summary>
        /// Returns false only when already at the top. Otherwise it moves back by the client height
        /// plus 10; for example, from Y -380 with a 300-pixel client the target is 70, and a
        /// negative target is clamped to 0. It returns true even when the move was clamped.
        /// </summary>
        public bool MoveUp()
        {
            if (AutoScrollPosition.Y != 0)
            {
                int currentPos = Math.Abs(AutoScrollPosition.Y);
                currentPos -= ClientRectangle.Height + 10;
                AutoScrollPosition = new Point(AutoScrollPosition.X, currentPos);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Horizontal moves, actions and keys return false so the caller handles them, while focus
        /// changes always report success.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            return false;
        }

        public bool MoveRight(bool bRocker)
        {
            return false;
        }

        public bool Action()
        {
            return false;
        }

        public bool SetFocus()
        {
            return true;
        }

        public bool LoseFocus()
        {
            return true;
        }

        public bool HandleKey(System.Windows.Forms.KeyEventArgs e)
        {
            return false;
        }

        #endregion ISupportTab Members

        /// <summary>
        /// The buffer is released on both the disposing and finalizer paths, but the designer
        /// components are released only when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (memGraphics != null)
            {
                memGraphics.Dispose();
                memGraphics = null;
            }

            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows form designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        }
        #endregion
    }
}
