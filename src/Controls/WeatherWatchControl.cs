/*
 * Shows a location's weather watches as a vertically scrolling text list that the control draws
 * itself. Setting LocationItem copies the watch entries and wraps each one into LineItem rows with
 * CalcTotalHeight. It then stretches an invisible 1-pixel-wide child panel to the summed row
 * height, so the control's AutoScroll builds a matching scroll range. OnPaint walks allLines from
 * the current scroll offset and draws only the rows that overlap the client area. MoveUp and
 * MoveDown page the scroll position for keypad navigation, while the other ISupportTabbing members
 * return fixed results.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using PEXShared.Miscellaneous;

using PEXShared.Data;

using PEXShared;
using PEXShared.Controls;
using PEXShared.Interfaces;

namespace Weather.Controls
{
	/// <summary>
	/// Summary description for WeatherWatchControl.
	/// </summary>
	public class WeatherWatchControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		// For virtual scrolling	
		private class LineItem
		{
			public LineItem(string txt, int fnt, int ht)
			{
				text = txt;
				whichFont = fnt;
				height = ht;
			}

			/// <summary>
			/// whichFont selects how OnPaint renders the row: 0 is bold text, 1 is normal text and
			/// 2 is a separator line. height is the row's pixel height, and the rows' heights are
			/// summed into TotalHeight.
			/// </summary>
			public int			whichFont;
			public int			height;
			public string		text = string.Empty;
		}

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Rows for every watch, flattened in display order. The LocationItem setter clears this
		/// list before CalcTotalHeight appends to it.
		/// </summary>
		private System.Collections.Generic.List<LineItem>		allLines = new System.Collections.Generic.List<LineItem>();
		/// <summary>
		/// Never shows content; it exists so AutoScroll sees a child whose height equals
		/// TotalHeight and sizes the vertical scroll range to match.
		/// </summary>
		private Panel			hiddenPanel = new Panel();

		private DBGraphics memGraphics = new DBGraphics();

		private LocationItem location;

		private int				TotalHeight;

		private System.Collections.Generic.List<WeaWatchItem>		Items = new System.Collections.Generic.List<WeaWatchItem>();

		public LocationItem LocationItem
		{
			set 
			{
				location = value;

				// Both lists must be cleared first, because CalcTotalHeight only appends; stale
				// rows would otherwise stay on screen and inflate the height.
				Items.Clear();
				allLines.Clear();

                // Each cached watch is copied through the WeaWatchItem constructor into Items. A
                // null enumerator leaves Items empty, which gives a total height of 0.
                System.Collections.IEnumerator ie = location.GetEnumerator(LocationItem.CacheTypeEnum.WeatherWatch);
                if (ie != null)
                {
                    while (ie.MoveNext())
                    {
                        WeaWatchItem watchItem = new WeaWatchItem((WeaWatchItem)ie.Current);
                        if (watchItem != null)
                            Items.Add(watchItem);
                    }
                }

				TotalHeight = CalcTotalHeight();

				// immediately size hidden panel appropriately
				hiddenPanel.Size = new Size(1, TotalHeight);
				// Scrolls back to the top so a new location is not shown at the previous
				// location's offset.
				this.AutoScrollPosition = new Point(0, 0);
			}
		}
		#region Destructor

		/// <summary>
		/// memGraphics is released even when disposing is false, and is set to null so a second
		/// Dispose call skips it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion 

		public WeatherWatchControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Create the Panel that will control the scrolling
			hiddenPanel.Location = new Point(0, 0);
			// Starts 1 pixel high, so there is no real scroll range until LocationItem supplies
			// content.
			hiddenPanel.Size = new Size(1, 1);

			Controls.Add(hiddenPanel);
			AutoScroll = true;
		}

		#region Private data / methods
		// Calculate the number of total pixels and fill column items
		private int CalcTotalHeight()
		{
			int		hgt = 0;

			// A throwaway control supplies a Graphics object that is used only to measure text for
			// line wrapping.
			using ( Control wndRef = new Control() )
			{
				// Create a Graphics object based off of this WindowControl reference
				Graphics g = wndRef.CreateGraphics();

				foreach(WeaWatchItem item in Items)
				{
					string title = item.Title;
					// The issuing office is appended only when it is present and is not "*".
					if (item.IssuingOffice.Length > 0 && !item.IssuingOffice.Equals("*"))
						title += " FROM THE " + item.IssuingOffice;
					// The wrap width is the client width less ScaleX(4), the same width OnPaint
					// draws into after a ScaleX(2) left inset. Wrapping uses the width in effect
					// when LocationItem is set.
					System.Collections.Generic.List<string>			titleLines = Utility.SegmentStringAcrossLines(g, Constants.FontBold,   title,			ClientRectangle.Width - Configuration.ScaleX(4));
					System.Collections.Generic.List<string>			descLines  = Utility.SegmentStringAcrossLines(g, Constants.FontNormal, item.Description,ClientRectangle.Width - Configuration.ScaleX(4));

					foreach(string line in titleLines)
						allLines.Add(new LineItem(line, 0, Constants.FontBoldHeight));

					// Each watch yields its bold title rows, the issued row, the expires row, a
					// blank spacer, its description rows and then a 1-pixel separator. For
					// example, a 2-line title and a 3-line description give 2*FontBoldHeight +
					// 6*FontNormalHeight + 1.
					allLines.Add(new LineItem(String.Format(Data.Strings.IssuedFormat, item.IssueTime),  1, Constants.FontNormalHeight));
					allLines.Add(new LineItem(String.Format(Data.Strings.ExpiresFormat, item.ExpirationTime),1, Constants.FontNormalHeight));
					allLines.Add(new LineItem(" ", 1, Constants.FontNormalHeight));

					foreach(string line in descLines)
						allLines.Add(new LineItem(line, 1, Constants.FontNormalHeight));

					allLines.Add(new LineItem(string.Empty, 2, 1));
				}
				// Destroy references
				g.Dispose();
			}
			// tally up the actual row height
			foreach(LineItem li in allLines)
				hgt += li.height;
				
			return hgt;
		}
		#endregion
		#region Drawing functions

		/// <summary>
		/// Left empty so the background is not erased separately; OnPaint fills the whole client
		/// area white itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// When double buffering is available, drawing goes to the off-screen buffer, which is
			// copied to the screen at the end.
			memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
			Graphics g = e.Graphics;
			if (memGraphics.CanDoubleBuffer())
				g = memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

			// AutoScrollPosition.Y is zero or negative, so rows start above the client area once
			// scrolled. At a scroll offset of 100, the first row's top is at -100.
			Point		ptFirst = new Point(ClientRectangle.Left, AutoScrollPosition.Y);
			Rectangle	rcItem = new Rectangle(ClientRectangle.Left+Configuration.ScaleX(2), ptFirst.Y, ClientRectangle.Right - Configuration.ScaleX(4), 0);

			foreach(LineItem li in allLines)
			{
				// Each row's rectangle starts at the previous row's Bottom, so a row's position is
				// the running sum of the heights before it.
				rcItem = new Rectangle(rcItem.Left, rcItem.Bottom, rcItem.Width, li.height);

				// Rows are in top-to-bottom order, so once one row starts below the client area,
				// none of the remaining rows can be visible.
				if (rcItem.Top > ClientRectangle.Bottom)
					break;

				// Rows ending at or above the top edge have scrolled out of view and are skipped.
				if (rcItem.Bottom <= 0)
					continue;

				switch (li.whichFont)
				{
					case 0:
						g.DrawString(li.text, Constants.FontBold, Constants.BlackBrush, rcItem);
						break;
					case 1:
						g.DrawString(li.text, Constants.FontNormal, Constants.BlackBrush, rcItem);
						break;
					case 2:
						// A separator row is 1 pixel high, and its line is drawn on that pixel,
						// starting at the left edge.
						g.DrawLine(Constants.SeparatorLinePen, 0, rcItem.Bottom-1, rcItem.Right, rcItem.Bottom-1);
						break;
				}
			}

			if (memGraphics.CanDoubleBuffer())
				memGraphics.Render(e.Graphics);
		}
		#endregion
		#region ISupportTabbing Members

		public bool MoveDown()
		{
			int		initial = AutoScrollPosition.Y;
			// The getter reports the offset as a negative number while the setter takes a positive
			// one, hence the Abs.
			int		yPos = System.Math.Abs(AutoScrollPosition.Y);

			// Pages down by one client height less 20 pixels, so the last 20 pixels of the
			// previous page stay visible.
			yPos += ClientRectangle.Height - 20;
			AutoScrollPosition = new Point(AutoScrollPosition.X, yPos);

			// Reports whether the assignment actually moved the scroll position.
			return (AutoScrollPosition.Y != initial);
		}

		public bool MoveUp()
		{
			// At the top, the method returns false without touching the position.
			if (AutoScrollPosition.Y != 0)
			{
				int		yPos = System.Math.Abs(AutoScrollPosition.Y);

				// Pages up by the client height plus 10. At an offset of 500 with a 200-pixel
				// client area, the new position is 290.
				yPos -= ClientRectangle.Height + 10;
				AutoScrollPosition = new Point(AutoScrollPosition.X, yPos);
				return true;
			}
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

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion

		#region Component Designer generated code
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
