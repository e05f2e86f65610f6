// Part of the PEXShared stand-in: the events the host's controls raise.
using System;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Controls.DataEntry;
using PEXShared.Interfaces;

namespace PEXShared.Controls
{
	public delegate void ListItemSelected(object sender, RenderedListEventArgs e);
	public delegate void ListItemTapNHold(object sender, RenderedListEventArgs e);
	public delegate void CustomFormClickedNC(object sender);
	public delegate void CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e);
	public delegate void EventTickerClicked(object sender, object key);
	public delegate void EventTickerChanged(object sender, object key);
	public delegate void CustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e);
	public delegate void CustomFormButtonClicked(object sender, CustomFormEventArgs e);
	public delegate void CustomFormActivateItem(object sender, CustomFormEventArgs e);
	public delegate void CustomFormDeactivateItem(object sender, CustomFormEventArgs e);
	public delegate void SelectorItemChanged(object sender, int newIndex);
	public delegate void SelectorItemSelected(object sender, int newIndex);

	public class RenderedListEventArgs : EventArgs
	{
		object item;
		int selectedIndex;
		Point point;

		public RenderedListEventArgs(object item, int index) : this(item, index, Point.Empty) { }
		public RenderedListEventArgs(object item, int index, Point pt)
		{
			this.item = item;
			selectedIndex = index;
			point = pt;
		}

		public object Item { get { return item; } }
		public int SelectedIndex { get { return selectedIndex; } }
		/// <summary>The tap point, in the list's client coordinates.</summary>
		public Point pt { get { return point; } }
	}

	public class CustomFormChangeFocusArgs : EventArgs
	{
		ISupportTabbing item;
		public CustomFormChangeFocusArgs(ISupportTabbing item) { this.item = item; }
		public ISupportTabbing Item { get { return item; } }
	}

	public class CustomFormEventArgs : EventArgs
	{
		RenderedItem item;
		Control editableControl;
		public CustomFormEventArgs(RenderedItem item, Control editableControl)
		{
			this.item = item;
			this.editableControl = editableControl;
		}
		public RenderedItem Item { get { return item; } }
		public Control EditableControl { get { return editableControl; } }
	}

	public class TuxedoCommandBarEventArgs : EventArgs
	{
		TuxedoCommandBarItem item;
		public TuxedoCommandBarEventArgs(TuxedoCommandBarItem item) { this.item = item; }
		public TuxedoCommandBarItem Item { get { return item; } }
	}

	/// <summary>The drop-down list a combo field opens for editing.</summary>
	public class ExpressComboBox : ComboBox
	{
		public ExpressComboBox() { DropDownStyle = ComboBoxStyle.DropDownList; }
	}
}
