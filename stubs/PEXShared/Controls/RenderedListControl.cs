// Part of the PEXShared stand-in: a list whose rows its handler draws. Up/Down and taps move the
// selection, Return and a tap raise ListItemSelected; with SupportTapNHold a held tap (or a
// right click) raises ListItemTapNHold instead.
using System;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	public class RenderedListControl : TabbingControl
	{
		BaseListHandler handler;
		VScrollBar scrollBar = new VScrollBar();
		Timer holdTimer = new Timer();
		Point holdPoint;
		bool held, ensureVisible;

		public event ListItemSelected ListItemSelected;
		public event ListItemTapNHold ListItemTapNHold;
		public event CustomFormClickedNC CustomFormClickedNC;

		public bool SupportTapNHold;
		/// <summary>A popup menu: its selection follows the pointer.</summary>
		public bool MenuControl;
		bool supportScrolling = true;

		public RenderedListControl()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
			scrollBar.Dock = DockStyle.Right;
			scrollBar.Visible = false;
			scrollBar.Scroll += delegate { Invalidate(); };
			Controls.Add(scrollBar);
			holdTimer.Interval = 700;
			holdTimer.Tick += new EventHandler(holdTimer_Tick);
		}

		/// <summary>A handle asked for before the form has one (a handler measuring text in the
		/// form's constructor) is made after the form's, so the list is drawn inside the form.</summary>
		protected override void CreateHandle()
		{
			if (Parent != null && !Parent.IsHandleCreated)
				Parent.Handle.ToString();
			if (!IsHandleCreated)
				base.CreateHandle();
		}

		public BaseListHandler SupportRenderedListHandler
		{
			get { return handler; }
			set
			{
				handler = value;
				Reset();
			}
		}

		public bool SupportScrolling
		{
			set
			{
				supportScrolling = value;
				Invalidate();
			}
		}


		/// <summary>Back to the top; the selected row is brought into view at the next paint.</summary>
		public void Reset()
		{
			scrollBar.Value = 0;
			ensureVisible = true;
			Invalidate();
		}

		int RowTop(int row)
		{
			int y = 0;
			for (int i = 0; i < row; i++)
				y += handler.GetItemSize(i);
			return y;
		}

		public void EnsureSelectedItemVisible()
		{
			if (handler == null)
				return;
			UpdateScrollBar();
			int index = handler.GetSelectedIndex();
			int top = RowTop(index), bottom = top + handler.GetItemSize(index);
			int value = scrollBar.Value;
			if (bottom > value + ClientSize.Height)
				value = bottom - ClientSize.Height;
			if (top < value)
				value = top;
			scrollBar.Value = Math.Max(0, Math.Min(value, Math.Max(0, scrollBar.Maximum - scrollBar.LargeChange + 1)));
			Invalidate();
		}

		void UpdateScrollBar()
		{
			int total = handler.GetTotalHeight();
			bool needed = supportScrolling && total > ClientSize.Height && ClientSize.Height > 0;
			scrollBar.Visible = needed;
			if (needed)
			{
				scrollBar.Maximum = total;
				scrollBar.LargeChange = ClientSize.Height;
				scrollBar.SmallChange = Constants.FontNormalHeight;
			}
			else
				scrollBar.Value = 0;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (handler == null)
				return;
			if (ensureVisible)
			{
				ensureVisible = false;
				EnsureSelectedItemVisible();
			}
			UpdateScrollBar();
			Graphics g = e.Graphics;
			int width = ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0);
			int y = -scrollBar.Value;
			for (int i = 0; i < handler.GetNumItems() && y < ClientSize.Height; i++)
			{
				int h = handler.GetItemSize(i);
				Rectangle rc = new Rectangle(0, y, width, h);
				if (y + h > 0)
				{
					if (i == handler.GetSelectedIndex())
						g.FillRectangle(hasFocus || MenuControl ? Constants.ShadingBrush : Constants.InactiveShadingBrush, rc);
					handler.DrawItem(g, rc, i, hasFocus);
				}
				y += h;
			}
			if (BorderStyle == BorderStyle.FixedSingle)
				g.DrawRectangle(Pens.Black, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
		}

		/// <summary>The row at a point in client coordinates; -1 for none.</summary>
		public int HitTest(Point pt)
		{
			if (handler == null)
				return -1;
			int y = -scrollBar.Value;
			for (int i = 0; i < handler.GetNumItems(); i++)
			{
				int h = handler.GetItemSize(i);
				if (pt.Y >= y && pt.Y < y + h)
					return i;
				y += h;
			}
			return -1;
		}

		/// <summary>Whether a popup menu list is open beside this list.</summary>
		bool MenuOpen()
		{
			if (Parent != null)
				foreach (Control c in Parent.Controls)
				{
					RenderedListControl list = c as RenderedListControl;
					if (list != null && list != this && list.MenuControl && list.Visible)
						return true;
				}
			return false;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			bool menuOpen = MenuOpen();
			base.OnMouseDown(e);
			if (CustomFormClickedNC != null)
				CustomFormClickedNC(this);
			// A tap that closes an open popup menu does nothing else.
			held = menuOpen;
			if (menuOpen)
				return;
			int row = HitTest(e.Location);
			if (row < 0)
				return;
			handler.SetSelectedIndex(row);
			Invalidate();
			holdPoint = e.Location;
			if (SupportTapNHold && e.Button == MouseButtons.Right)
				RaiseTapNHold();
			else if (SupportTapNHold)
				holdTimer.Start();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int row = HitTest(e.Location);
			if (MenuControl && row >= 0 && row != handler.GetSelectedIndex())
			{
				handler.SetSelectedIndex(row);
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			holdTimer.Stop();
			if (held || e.Button == MouseButtons.Right)
				return;
			int row = HitTest(e.Location);
			if (row >= 0 && row == handler.GetSelectedIndex())
				RaiseSelected();
		}

		void holdTimer_Tick(object sender, EventArgs e)
		{
			holdTimer.Stop();
			RaiseTapNHold();
		}

		void RaiseTapNHold()
		{
			held = true;
			if (ListItemTapNHold != null)
				ListItemTapNHold(this, new RenderedListEventArgs(handler.GetSelectedItem(), handler.GetSelectedIndex(), holdPoint));
		}

		void RaiseSelected()
		{
			if (ListItemSelected != null)
				ListItemSelected(this, new RenderedListEventArgs(handler.GetSelectedItem(), handler.GetSelectedIndex()));
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}

		#region ISupportTabbing
		bool Step(int step)
		{
			if (handler == null)
				return false;
			int index = handler.GetSelectedIndex() + step;
			if (index < 0 || index >= handler.GetNumItems())
				return false;
			handler.SetSelectedIndex(index);
			EnsureSelectedItemVisible();
			return true;
		}

		public override bool MoveUp() { return Step(-1); }
		public override bool MoveDown() { return Step(1); }

		public override bool Action()
		{
			if (handler == null || handler.GetNumItems() == 0)
				return false;
			RaiseSelected();
			return true;
		}

		#endregion
	}
}
