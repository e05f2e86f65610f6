/*
 * Draws a horizontal bar of selectable text items for a control exposing IExposeSimpleSelector,
 * and maps clicks back to item indexes. Initialize must run before Render because it stores the
 * control and loads the bar images, which are static and shared by every instance. Render records
 * each item's rectangle, and HitTest searches only those from the latest Render.
 */
using System;
using System.Collections.Generic;
using PEXShared.Miscellaneous;
using PEXShared.Interfaces;
using System.Drawing;
using System.Windows.Forms;

namespace Weather.Handler_Support
{
    public class ForecastBarHandler : ISupportSimpleSelector
    {
        private static Image BarLeft;
        private static Image BarRight;
        private static Image BarMiddle;
        private static bool imagesLoaded = false;
        List<Rectangle> Rects = new List<Rectangle>();
        protected IExposeSimpleSelector Control;

        /// <summary>
        /// The static imagesLoaded flag makes this a one-time load across all instances; later
        /// calls return at once.
        /// </summary>
        private void LoadImages()
        {
            if (imagesLoaded) return;

            BarLeft = Utility.LoadImage("ExpressResources.Weather.wbar_left.png");
            BarRight = Utility.LoadImage("ExpressResources.Weather.wbar_right.png");
            BarMiddle = Utility.LoadImage("ExpressResources.Weather.wbar_middle.png");
            imagesLoaded = true;
        }

        #region ISupportSimpleSelector Members

        public void Initialize(IExposeSimpleSelector control)
        {
            Control = control;
            LoadImages();
        }

        public void OnMouseUp(MouseEventArgs e)
        {
        }

        public void OnMouseDn(MouseEventArgs e)
        {
        }

        public void Render(Graphics g, Rectangle rc)
        {
            int x = rc.X;
            // Centers the bar vertically: in a 40 pixel tall rectangle at Y 0 with a 20 pixel tall
            // left image, y is 0 + 20 - 10 = 10.
            int y = rc.Y + rc.Height / 2 - ForecastBarHandler.BarLeft.Height / 2;
            int cx = rc.Right - ForecastBarHandler.BarRight.Width;

            g.DrawImage(ForecastBarHandler.BarLeft, x, y);
            g.DrawImage(ForecastBarHandler.BarRight, rc.Right -
                ForecastBarHandler.BarRight.Width, y);

            x += ForecastBarHandler.BarLeft.Width;
            // Tiles the middle image from the end of the left cap until reaching the X where the
            // right cap starts.
            while (x < cx)
            {
                g.DrawImage(ForecastBarHandler.BarMiddle, x, y);
                x += ForecastBarHandler.BarMiddle.Width;
            }

            Rectangle rc2 = rc;
            rc2.X += ForecastBarHandler.BarLeft.Width;
            rc2.Y = rc.Y + rc.Height / 2 -
                Constants.FontNormalHeight / 2 - 1;
            rc2.Height = Constants.FontNormalHeight;

            int nCount = Control.ItemCount;

            Rects.Clear();
            for (int i = 0; i < nCount; i++)
            {
                if (i != 0)
                {
                    SizeF szd = g.MeasureString("|", Constants.FontNormal);
                    g.DrawString("|", Constants.FontNormal, Constants.WhiteBrush, rc2);

                    rc2.X += (int)szd.Width + Configuration.ScaleX(4);
                }

                Font fnt = Constants.FontNormal;
                if (i == Control.Index)
                    fnt = Constants.FontBold;

                string str = Control.GetItem(i).ToString();

                rc2.Width = (int)g.MeasureString(str, fnt).Width;

                g.DrawString(str, fnt, Constants.WhiteBrush, rc2);

                Rects.Add(rc2);

                // The white outline follows SelectedIndex and appears only while focused,
                // independent of the bold Index item.
                if (Control.HasFocus && i == Control.SelectedIndex)
                {
                    Rectangle rc3 = rc2;
                    rc3.Inflate(Configuration.ScaleX(2), 0);
                    g.DrawRectangle(Constants.WhitePen, rc3);
                }

                // An item 40 wide at X 20 puts the next separator at 64; with a 5 pixel separator
                // and a scale of one, the next item starts at 73.
                rc2.X += rc2.Width + Configuration.ScaleX(4);
            }
        }

        /// <summary>
        /// Returns the first recorded rectangle containing the point, or -1 when none does or
        /// nothing has been rendered yet.
        /// </summary>
        public int HitTest(Point pt)
        {
            for (int i = 0; i < Rects.Count; i++)
                if (Rects[i].Contains(pt))
                    return i;
            return -1;
        }
        #endregion
    }
}
