/*
 * Shows one location's ski report as a vertically scrolling stack of labelled rows in a Windows
 * Forms control. Setting LocationItem picks the first ski report cached for that location and
 * computes the content height. It then sizes an invisible one-pixel-wide panel to that height, so
 * AutoScroll gets a scroll range. OnPaint draws into a double buffer when one is available,
 * shifting the content up by the current scroll offset. RenderData writes a header, then a gray
 * label band and a value row for each non-empty field, and CalcTotalHeight must count the same
 * rows. The ISupportTabbing methods let a caller page up and down; horizontal moves, actions and
 * keys are left unhandled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.Interfaces;
using Weather.Data;

namespace Weather.Controls
{
	/// <summary>
	/// Summary description for SkiReportControl.
	/// </summary>
	public class SkiReportControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		#region Members & Stuff
		// Data...
		private Panel hiddenPanel		= new Panel();

		/// <summary>
		/// Off-screen buffer that OnPaint recreates at the client size on each paint; Dispose
		/// releases it and sets it to null.
		/// </summary>
		PEXShared.Miscellaneous.DBGraphics memGraphics = new DBGraphics();

		/// <summary>
		/// Designer container created in InitializeComponent and disposed only on the disposing
		/// path of Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Source of the resort and state header; it is non-null whenever weaItem is, because the
		/// setter assigns both.
		/// </summary>
		private LocationItem location;
		/// <summary>
		/// Write-only property that drives the whole control. The value must not be null, because
		/// the setter calls GetEnumerator on it straight away.
		/// </summary>
		public LocationItem LocationItem 
		{
			set
			{
				// The order of the following steps matters: weaItem must be chosen before
				// CalcTotalHeight reads it, and TotalHeight must be known before the panel is
				// resized.
				location = value;

				// Do we need to recalc our total heights for scrolling purposes?
				System.Collections.IEnumerator skiEnum = location.GetEnumerator( LocationItem.CacheTypeEnum.SkiReport );
				// Cleared first so that a location without a ski report drops any previous report.
				// Height then becomes 0 and OnPaint draws only white.
				weaItem = null;
				// Only the first cached ski report is used; any further items are ignored.
				if(skiEnum.MoveNext())
				{
					weaItem = (WeaSkiReportItem)skiEnum.Current;
				}

				// Example: a report with only SurfaceCondition and a 14-pixel bold font gives (2 +
				// 2) * 14 = 56 pixels.
				TotalHeight = CalcTotalHeight();

				// Reset our hidden panel for space below the bottom...
				hiddenPanel.Size = new System.Drawing.Size( 1, TotalHeight );
				// Scrolls back to the top so a newly assigned report starts at its header rather
				// than at the old offset.
				this.AutoScrollPosition = new System.Drawing.Point( 0, 0 );
			}
		}

		/// <summary>
		/// The report being shown, or null. CalcTotalHeight and OnPaint both test it before
		/// touching any field.
		/// </summary>
		WeaSkiReportItem weaItem = null;

		// Heights...
		private int TotalHeight;

		// Fonts...
		private Font boldfont = Constants.FontBold;
		/// <summary>
		/// Row height everywhere is FontBoldHeight, even for value rows drawn in this regular font.
		/// </summary>
		private Font regfont = Constants.FontNormal;
		#endregion
		#region Initialization, Paint & Destruction
		/// <summary>
		/// Initialization
		/// </summary>
		public SkiReportControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Size, white back, etc.
			hiddenPanel.Location = new Point( 0, 0 );
			// A 1x1 placeholder until a location is assigned. AutoScroll sizes its scroll range
			// from the extent of child controls, so this panel's height sets how far the control
			// can scroll.
			hiddenPanel.Size = new Size( 1, 1 );
			this.Controls.Add( hiddenPanel );
			// Must be on for the hidden panel's height to produce a scrollbar and for
			// AutoScrollPosition to move.
			this.AutoScroll = true;

		}
		/// <summary>
		/// Returns the scroll height in pixels by counting rows of bold-font height, as RenderData
		/// draws them. The location header takes 2 rows, each shown field takes 2 (label and value),
		/// Hours and SnowComments take 3, and Comments takes 9. For example, a report with only new
		/// snow and hours is 2 + 2 + 3 = 7 rows, which is 98 pixels at a 14-pixel font. Keep these
		/// counts in step with the blocks in RenderData.
		/// </summary>
		protected int CalcTotalHeight()
		{
			// No report means no rows at all, not even the header, which matches OnPaint skipping
			// RenderData.
			if( weaItem == null )
				return 0;

			int nHeight = 0;
			// The header rectangle in RenderData is two bold rows tall.
			nHeight += 2;		// Just add some because of the location/date 2 line thing!
			// New snow needs only one of minimum or maximum to take its rows, matching the same OR
			// test in RenderData.
			if( weaItem.NewSnowMinimum.Length > 0 || weaItem.NewSnowMaximum.Length > 0 )
				nHeight += 2;
			if( weaItem.SurfaceCondition.Length > 0 )
				nHeight += 2;
			if( weaItem.BaseMinimum.Length > 0 || weaItem.BaseMaximum.Length > 0 )
				nHeight += 2;
			if( weaItem.NumberOfOpenLifts.Length > 0 )
				nHeight += 2;
			if( weaItem.NumberOfOpenTrails.Length > 0 )
				nHeight += 2;
			if( weaItem.SnowMaking.Length > 0 )
				nHeight += 2;
			if( weaItem.NightSkiing.Length > 0 )
				nHeight += 2;
			if( weaItem.Grooming.Length > 0 )
				nHeight += 2;
			if( weaItem.SkiableMiles.Length > 0 )
				nHeight += 2;
			if( weaItem.SkiableAcres.Length > 0 )
				nHeight += 2;
			if( weaItem.PercentOpen.Length > 0 )
				nHeight += 2;
			if( weaItem.CrossCountry.Length > 0 )
				nHeight += 2;
			if( weaItem.SnowBoarding.Length > 0 )
				nHeight += 2;
			if( weaItem.Hours.Length > 0 )
				nHeight += 3;		// Double-height for this one!
			if( weaItem.OperatingStatus.Length > 0 )
				nHeight += 2;
			if( weaItem.ProjectedOperations.Length > 0 )
				nHeight +=2;
			if( weaItem.SnowComments.Length > 0 )
				nHeight += 3;
			if( weaItem.Comments.Length > 0 )
				nHeight += 9;

			// Now we're good!
			nHeight *= Constants.FontBoldHeight;
			return nHeight;
		}
		/// <summary>
		/// Draws top-down from rc.Top. The running rectangle rcLocation is the y-cursor: each block
		/// starts at the previous block's Bottom, so a skipped field leaves no gap. Only rc.Top,
		/// rc.Left and rc.Width are used, and the caller must guarantee weaItem and location are
		/// non-null.
		/// </summary>
		protected void RenderData( Graphics g, System.Drawing.Rectangle rc )
		{
			// Unit suffix for depth values. For example, a non-metric report with minimum "2" and
			// maximum "5" prints 2" - 5".
			string sUOM = (weaItem.UsesMetric ? "cm" : "\"");
			string sData = string.Empty;

			// Gray fill for the label bands; value rows are drawn on the white background.
			SolidBrush sb = Constants.GrayBrush;
			// One StringFormat is shared by all rows. Its Alignment is switched to Center for
			// labels and Near for values before each DrawString, and it is disposed at the end.
			StringFormat sf = new StringFormat();

			// Special handling for the first one, we want to write location and trim.
			sf.Alignment = StringAlignment.Near;
			// rc.Top is the scroll position's Y, which is zero or negative. When scrolled, the
			// earlier rows land above the client area and are clipped.
			int nCurrentTop = rc.Top;
			// Header is inset 2 pixels from the left and spans two bold rows, so a long resort
			// name can wrap onto a second line.
			System.Drawing.Rectangle rcLocation = new Rectangle( rc.Left + 2, nCurrentTop, rc.Width, 
				Constants.FontBoldHeight*2 );
			g.DrawString( string.Format( "{0}, {1}", location.Resort, location.State ),
				boldfont, Constants.BlackBrush, rcLocation, sf );

			// NewSnow = 2	
			if( weaItem.NewSnowMinimum.Length > 0 || weaItem.NewSnowMaximum.Length > 0 )
			{
				// Label band: one row, filled gray, with the label text centered.
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				g.FillRectangle( sb, rcLocation );
				sf.Alignment = StringAlignment.Center;
				g.DrawString( Data.Strings.NewSnow,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				// Value row: one row directly under the label, left aligned.
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sData = string.Format( "{0}{1} - {2}{3}",
					weaItem.NewSnowMinimum, sUOM, weaItem.NewSnowMaximum, sUOM );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( sData,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// SurfaceCond	2
			if( weaItem.SurfaceCondition.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				g.FillRectangle( sb, rcLocation );
				sf.Alignment = StringAlignment.Center;
				g.DrawString( Data.Strings.SurfCond,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.SurfaceCondition,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// BaseMin / Max
			if( weaItem.BaseMinimum.Length > 0 || weaItem.BaseMaximum.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				g.FillRectangle( sb, rcLocation );
				sf.Alignment = StringAlignment.Center;
				g.DrawString( Data.Strings.BaseDepth,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sData = string.Format( "{0}{1} - {2}{3}",
					weaItem.BaseMinimum, sUOM, weaItem.BaseMaximum, sUOM );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( sData,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// LiftsOpen
			if( weaItem.NumberOfOpenLifts.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.LiftsOpen,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.NumberOfOpenLifts,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// TrailsOpen
			if( weaItem.NumberOfOpenTrails.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.TrailsOpen,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.NumberOfOpenTrails,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// SnowMaking
			if( weaItem.SnowMaking.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.SnowMaking,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.SnowMaking,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// NightSkiing
			if( weaItem.NightSkiing.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.NightSkiing,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.NightSkiing,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// Grooming
			if( weaItem.Grooming.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.Grooming,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.Grooming,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// SkiableMiles
			if( weaItem.SkiableMiles.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.SkiableMiles,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.SkiableMiles,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// SkiableAcres
			if( weaItem.SkiableAcres.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.SkiableAcres,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.SkiableAcres,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// PercentOpen
			if( weaItem.PercentOpen.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.PercentOpen,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.PercentOpen,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// CrossCountry
			if( weaItem.CrossCountry.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.CrossCountry,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.CrossCountry,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// SnowBoarding
			if( weaItem.SnowBoarding.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.Snowboarding,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.SnowBoarding,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// Hours
			if( weaItem.Hours.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.HoursOpen,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				// Hours gets a two-row value rectangle so the text can wrap. Together with the
				// label, that is the 3 rows CalcTotalHeight adds.
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight * 2 );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.Hours,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// OpenStatus
			if( weaItem.OperatingStatus.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.OpenStatus,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.OperatingStatus,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// ProjOpen
			if( weaItem.ProjectedOperations.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.ProjOpen,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.ProjectedOperations,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// SnowComments
			if( weaItem.SnowComments.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.SnowComments,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				// Two-row value area plus the label gives the 3 rows counted for SnowComments.
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight * 2 );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.SnowComments,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}

			// Comments is the last block. Its label plus an eight-row value area makes the 9 rows
			// counted in CalcTotalHeight, and text longer than that area is cut off.
			if( weaItem.Comments.Length > 0 )
			{
				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight );
				sf.Alignment = StringAlignment.Center;
				g.FillRectangle( sb, rcLocation );
				g.DrawString( Data.Strings.Comments,
					boldfont, Constants.BlackBrush, rcLocation, sf );

				rcLocation = new Rectangle( rcLocation.Left, rcLocation.Bottom, rcLocation.Width, Constants.FontBoldHeight * 8 );
				sf.Alignment = StringAlignment.Near;
				g.DrawString( weaItem.Comments,
					regfont, Constants.BlackBrush, rcLocation, sf );
			}
			// Releases the shared StringFormat once every row is drawn.
			sf.Dispose();
		}

		/// <summary>
		/// OnPaint fills the whole client area itself, so skipping the usual erase avoids a white
		/// flash between the two paints.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// prevent flicker
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The buffer is rebuilt at the current client size each time, so a resized control
			// paints into a buffer of matching size.
			memGraphics.CreateDoubleBuffer( e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height );
			Graphics g = e.Graphics;
			// When no buffer can be made, drawing falls back to the screen Graphics directly and
			// the final copy is skipped.
			if( memGraphics.CanDoubleBuffer() )
				g = memGraphics.g;

			// Erase background!
			g.FillRectangle( Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height );

			// Paint the text
			// Render...
			Point ptTextLocation = new Point( this.ClientRectangle.Left, this.AutoScrollPosition.Y );
			// Top edge is the scroll offset, so content scrolls by drawing at a negative y instead
			// of moving child controls.
			Rectangle rcText = new Rectangle( this.ClientRectangle.Left, 
				ptTextLocation.Y, 
				this.ClientRectangle.Right,
				this.ClientRectangle.Bottom );
			// Nothing is drawn on the white before a report is set.
			if( weaItem != null )
				RenderData( g, rcText );

			// That's it!
			if( memGraphics.CanDoubleBuffer() )
				memGraphics.Render( e.Graphics );
		}
		#endregion
		#region Scrolling
		/// <summary>
		/// Pages down and reports whether the view moved, so a caller can tell when the bottom is
		/// reached.
		/// </summary>
		public bool MoveDown()
		{
			// store off...
			int nStart = this.AutoScrollPosition.Y;

			// The getter returns a negative Y when scrolled, while the setter takes a positive
			// offset, hence Abs.
			int nCurY = System.Math.Abs( this.AutoScrollPosition.Y );
			// Advances one page less 20 pixels so the last lines stay visible. Example: client
			// height 200 at the top requests offset 180, after which Y reads -180 and the method
			// returns true.
			nCurY += this.ClientRectangle.Height-20;
			// At the end of the scroll range the position cannot advance, Y stays equal to nStart,
			// and the result is false.
			this.AutoScrollPosition = new System.Drawing.Point( this.AutoScrollPosition.X,
				nCurY );

			// Done!
			return( !( this.AutoScrollPosition.Y == nStart ) );
		}

		/// <summary>
		/// Pages up. It returns false only when already at the top; otherwise it returns true, even
		/// when the step lands on the top itself.
		/// </summary>
		public bool MoveUp()
		{
			int nCurY = this.AutoScrollPosition.Y;
			if( this.AutoScrollPosition.Y != 0 )
			{
				nCurY = System.Math.Abs( this.AutoScrollPosition.Y );
				// Steps back a page plus 10 pixels. Example: height 200 at offset 360 requests 360
				// - 210 = 150.
				nCurY -= this.ClientRectangle.Height+10;
				this.AutoScrollPosition = new System.Drawing.Point( this.AutoScrollPosition.X,
					nCurY );
				return( true );
			}
			return( false );
		}

		// Because only one way to shift left, we just ignore the rocker here...
		public bool MoveLeft( bool bRocker )
		{
			// The control scrolls only vertically, so a horizontal move is never handled here.
			return( false );
		}

		// because only one way to shift right, we just ignore the rocker here...
		public bool MoveRight( bool bRocker )
		{
			return( false );
		}

		public bool Action()
		{
			// There is nothing to activate in a read-only report.
			return( false );
		}
		#endregion
		#region Setting & Killing Focus

		// I don't have any children; only take focus on smartphones.
		public bool SetFocus()
		{
			// Either way the call reports success.
			if( Configuration.IsSmartphone )
				this.Focus();
			return( true );
		}
		public bool LoseFocus()
		{
			// Nothing to clean up when focus leaves; always succeeds.
			return( true );
		}

		// I don't have anything to do, let someone else do it...
		public bool HandleKey(KeyEventArgs e)
		{
			// No keys are consumed, so every key event is left to the caller.
			return( false );
		}
		#endregion
		#region Destroy
		protected override void Dispose( bool disposing )
		{
			// Released on both the disposing and finalizer paths. It is set to null so a second
			// Dispose call skips it.
			if( memGraphics != null )
			{
				memGraphics.Dispose();
				memGraphics = null;
			}
			// Managed components are disposed only when called from Dispose(), not from a
			// finalizer.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Designer setup: creates the component container and inherits scaling from the parent.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		}
	}
}
