// Part of the PEXShared stand-in: a one-line selector bar drawn by its handler.
// (Skeleton; filled in by the prototype issue.)
using System.Collections.Generic;
using System.Windows.Forms;
using PEXShared.Interfaces;

namespace PEXShared.Controls
{
	public class SimpleSelector : UserControl, ISupportTabbing, IExposeSimpleSelector
	{
		List<object> items = new List<object>();
		ISupportSimpleSelector handler;
		int selected, active;
		bool hasFocus;

		public bool LoopItems;
		public event CustomFormChangeFocus CustomFormChangeFocus;
		public event SelectorItemChanged SelectorItemChanged;
		public event SelectorItemSelected SelectorItemSelected;

		public ISupportSimpleSelector SupportSimpleSelector
		{
			set
			{
				handler = value;
				handler.Initialize(this);
			}
		}

		public void Clear() { items.Clear(); }
		public void AddItem(object item) { items.Add(item); }
		public void SelectIndex(int index) { selected = active = index; }
		public object GetItem(int index) { return index >= 0 && index < items.Count ? items[index] : null; }
		public int GetNumItems() { return items.Count; }

		public int SelectedIndex { get { return selected; } }
		public int Index { get { return active; } }
		public int ItemCount { get { return items.Count; } }
		public bool HasFocus { get { return hasFocus; } }

		public bool MoveUp() { return false; }
		public bool MoveDown() { return false; }
		public bool MoveLeft(bool bRocker) { return false; }
		public bool MoveRight(bool bRocker) { return false; }
		public bool Action() { return false; }
		public bool SetFocus() { hasFocus = true; return true; }
		public bool LoseFocus() { hasFocus = false; return true; }
		public bool HandleKey(KeyEventArgs e) { return false; }
	}
}
