namespace Weather.Handler_Support
{
	/// <summary>
	/// Summary description for LocationBarHandler.
	/// </summary>
	public class LocationBarHandler : PEXShared.Interfaces.ISupportSimpleSelector
	{
		// support for custom rendering
		//
		private static System.Drawing.Image	BarLeft;
		private static System.Drawing.Image	BarRight;
		private static System.Drawing.Image	BarMiddle;
		private static System.Drawing.Image	BarLeftArrow;
		private static System.Drawing.Image	BarRightArrow;
		private static bool				imagesLoaded = false;

		/// <summary>
		/// The images are static and shared by every handler, so they are loaded only once per
		/// process.
		/// </summary>
		private void LoadImages()
		{
			if (imagesLoaded)
				return;

            BarLeft         = PEXShared.Miscellaneous.Utility.LoadImage("ExpressResources.Weather.wbar_left.png");
            BarRight        = PEXShared.Miscellaneous.Utility.LoadImage("ExpressResources.Weather.wbar_right.png");
            BarMiddle       = PEXShared.Miscellaneous.Utility.LoadImage("ExpressResources.Weather.wbar_middle.png");
            BarLeftArrow    = PEXShared.Miscellaneous.Utility.LoadImage("ExpressResources.Weather.wbar_left_arrow.png");
            BarRightArrow   = PEXShared.Miscellaneous.Utility.LoadImage("ExpressResources.Weather.wbar_right_arrow.png");

			imagesLoaded = true;
		}

		// member vars
		//
		protected PEXShared.Interfaces.IExposeSimpleSelector	Control;

		// ISupportSimpleSelector Implementation
		//
		public void	Initialize(PEXShared.Interfaces.IExposeSimpleSelector control)
		{
			Control = control;

			// Can't get images in constructor since the assembly isn't loaded at that point
			//
			LoadImages();
		}

		public int		HitTest(System.Drawing.Point pt)
		{
			// Any point hits the current selection; the bar has only one item to hit.
			return Control.SelectedIndex;
		}

		public void    OnMouseUp(System.Windows.Forms.MouseEventArgs e)											{}
		public void    OnMouseDn(System.Windows.Forms.MouseEventArgs e)											{}

		public void    Render(System.Drawing.Graphics g, System.Drawing.Rectangle	rc)
		{
			int			x = rc.X, cx;
			// The bar pieces are centred vertically on the left image's height, so all bar images
			// are assumed to share that height.
			int			y = rc.Y + (rc.Height / 2) - (BarLeft.Height / 2);

			// do left most component of the control
			//
			if (PEXShared.Data.WeatherCache.Instance.Items.Count > 1)
				g.DrawImage(BarLeftArrow, x, y);
			else
				g.DrawImage(BarLeft, x, y);

			// draw the middle pieces
			//
			x += BarLeft.Width;
			// The middle tiles fill the gap between the end pieces; the last tile may run under
			// the right piece, which is drawn after it. With a 10-pixel tile and a 35-pixel gap,
			// four tiles are drawn, covering 40 pixels.
			cx = rc.Right - BarRight.Width;
			while (x < cx)
			{
				g.DrawImage(BarMiddle, x, y);
				x += BarMiddle.Width;
			}

			// do right most component of the control
			//
			if (PEXShared.Data.WeatherCache.Instance.Items.Count > 1)
				g.DrawImage(BarRightArrow, rc.Right - BarRight.Width, y);
			else
				g.DrawImage(BarRight, rc.Right - BarRight.Width, y);

			// draw the text
			//
			PEXShared.Data.LocationItem	item = Control.GetItem(Control.SelectedIndex) as PEXShared.Data.LocationItem;
			if (item != null)
			{
				string			s = item.LocationDesc;
				System.Drawing.Rectangle rcText = rc;
				// The text starts after the left piece, so the arrow is never overdrawn.
				rcText.X += BarLeft.Width; 	// the offset of the left arrow
				// The text is centred on the bar, then raised one more pixel.
				rcText.Y  = rc.Y + (rc.Height / 2) - (PEXShared.Miscellaneous.Constants.FontNormalHeight / 2) - 1;
				rcText.Height = PEXShared.Miscellaneous.Constants.FontNormalHeight;

				g.DrawString(s, PEXShared.Miscellaneous.Constants.FontNormal, PEXShared.Miscellaneous.Constants.WhiteBrush, rcText);

				// do we have the focus?  if so draw a focus ring
				//
				if (Control.HasFocus)
				{
					System.Drawing.Rectangle	rcFocusRing = rcText;
					// The ring is narrowed by both end widths, since rcText already starts after
					// the left piece, and it is moved 2 scaled pixels left of the text.
					rcFocusRing.Width -= (BarLeft.Width + BarRight.Width);
					rcFocusRing.X     -= PEXShared.Miscellaneous.Configuration.ScaleX(2);
					g.DrawRectangle(PEXShared.Miscellaneous.Constants.WhitePen, rcFocusRing);
				}
			}
		}
	}
}
