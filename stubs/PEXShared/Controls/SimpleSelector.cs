// Part of the PEXShared stand-in: a one-line selector bar drawn by its handler. Left/Right move the
// selection (wrapping with LoopItems) and raise SelectorItemChanged; Return or a tap on an item
// makes it the active item and raises SelectorItemSelected.
using System.Collections.Generic;
using System.Windows.Forms;
using PEXShared.Interfaces;

namespace PEXShared.Controls
{
	public class SimpleSelector : TabbingControl, IExposeSimpleSelector
	{
		List<object> items = new List<object>();
		ISupportSimpleSelector handler;
		int selected, active;

		public bool LoopItems;
		public event SelectorItemChanged SelectorItemChanged;
		public event SelectorItemSelected SelectorItemSelected;

		public SimpleSelector()
		{
			DoubleBuffered = true;
		}

		public ISupportSimpleSelector SupportSimpleSelector
		{
			set
			{
				handler = value;
				handler.Initialize(this);
				Invalidate();
			}
		}

		/// <summary>The cursor and the active item keep their places for the items added next.</summary>
		public void Clear()
		{
			items.Clear();
			Invalidate();
		}

		public void AddItem(object item)
		{
			items.Add(item);
			Invalidate();
		}

		/// <summary>Puts the cursor on the item; the active item stays.</summary>
		public void SelectIndex(int index)
		{
			selected = index;
			Invalidate();
		}

		public object GetItem(int index) { return index >= 0 && index < items.Count ? items[index] : null; }
		public int GetNumItems() { return items.Count; }

		public int SelectedIndex { get { return selected; } }
		public int Index { get { return active; } }
		public int ItemCount { get { return items.Count; } }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (handler != null)
				handler.Render(e.Graphics, ClientRectangle);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (handler != null)
				handler.OnMouseDn(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (handler == null)
				return;
			handler.OnMouseUp(e);
			int index = handler.HitTest(e.Location);
			if (index < 0 || index >= items.Count)
				return;
			if (index != selected)
				MoveTo(index);
			Action();
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}

		void MoveTo(int index)
		{
			selected = index;
			Invalidate();
			if (SelectorItemChanged != null)
				SelectorItemChanged(this, index);
		}

		bool Step(int step)
		{
			int index = selected + step;
			if (LoopItems && items.Count > 0)
				index = (index + items.Count) % items.Count;
			if (index < 0 || index >= items.Count || index == selected)
				return false;
			MoveTo(index);
			return true;
		}

		#region ISupportTabbing
		public override bool MoveLeft(bool bRocker) { return Step(-1); }
		public override bool MoveRight(bool bRocker) { return Step(1); }

		public override bool Action()
		{
			if (selected < 0 || selected >= items.Count)
				return false;
			active = selected;
			Invalidate();
			if (SelectorItemSelected != null)
				SelectorItemSelected(this, selected);
			return true;
		}

		#endregion
	}
}
