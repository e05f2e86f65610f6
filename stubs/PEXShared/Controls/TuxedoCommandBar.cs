// Part of the PEXShared stand-in: the bar of command buttons at the bottom of a channel form.
// A tap, or Return on the selected button, raises CommandBarItemClicked.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	public class TuxedoCommandBarItem
	{
		int id;
		public string Text;
		public TuxedoCommandBarItem(string text, int id)
		{
			Text = text;
			this.id = id;
		}
		public int ID { get { return id; } }
	}

	public class TuxedoCommandBar : TabbingControl
	{
		List<TuxedoCommandBarItem> items = new List<TuxedoCommandBarItem>();
		int selected;

		public event CommandBarItemClicked CommandBarItemClicked;

		public TuxedoCommandBar()
		{
			DoubleBuffered = true;
			Height = Constants.FontNormalHeight + Configuration.ScaleY(10);
			BackColor = Color.FromArgb(64, 64, 64);
		}

		public int Count { get { return items.Count; } }
		public int SelectedIndex { get { return selected; } }
		public TuxedoCommandBarItem GetItem(int index) { return items[index]; }

		public void AddItem(TuxedoCommandBarItem item)
		{
			items.Add(item);
			Invalidate();
		}

		public void Clear()
		{
			items.Clear();
			selected = 0;
			Invalidate();
		}

		public void SetSelectedIndexToStart()
		{
			selected = 0;
			Invalidate();
		}

		public void SetSelectedIndexToEnd()
		{
			selected = items.Count - 1;
			Invalidate();
		}

		Rectangle ItemRect(int index)
		{
			int w = ClientSize.Width / items.Count;
			return new Rectangle(index * w, 0, w, ClientSize.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
			for (int i = 0; i < items.Count; i++)
			{
				Rectangle rc = ItemRect(i);
				if (hasFocus && i == selected)
					e.Graphics.FillRectangle(Constants.ShadingBrush, rc);
				e.Graphics.DrawString(items[i].Text, Constants.FontNormal, hasFocus && i == selected ? Constants.BlackBrush : Constants.WhiteBrush, rc, fmt);
				if (i > 0)
					e.Graphics.DrawLine(Constants.WhitePen, rc.X, rc.Y + 3, rc.X, rc.Bottom - 4);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			for (int i = 0; i < items.Count; i++)
				if (ItemRect(i).Contains(e.Location))
				{
					selected = i;
					Invalidate();
					Action();
				}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}

		#region ISupportTabbing
		bool Step(int step)
		{
			int index = selected + step;
			if (index < 0 || index >= items.Count)
				return false;
			selected = index;
			Invalidate();
			return true;
		}

		public override bool MoveLeft(bool bRocker) { return Step(-1); }
		public override bool MoveRight(bool bRocker) { return Step(1); }

		public override bool Action()
		{
			if (selected < 0 || selected >= items.Count)
				return false;
			if (CommandBarItemClicked != null)
				CommandBarItemClicked(this, new TuxedoCommandBarEventArgs(items[selected]));
			return true;
		}

		#endregion
	}
}
