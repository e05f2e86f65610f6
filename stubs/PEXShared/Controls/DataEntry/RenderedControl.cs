// Part of the PEXShared stand-in: a data-entry form drawn as one control.
// (Skeleton; filled in by the locations issue.)
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Interfaces;

namespace PEXShared.Controls.DataEntry
{
	public class RenderedItem
	{
		public string Name = string.Empty;
		public bool Hidden;
	}

	public class RenderedButton : RenderedItem
	{
		public enum ButtonAlignment { Left }
	}

	public class RenderedRadioButton : RenderedButton
	{
		bool isChecked;
		public RenderedRadioButton(string name, string text, ButtonAlignment alignment, int indent, string group) { Name = name; }
		public void SetChecked(bool value) { isChecked = value; }
		public bool IsChecked() { return isChecked; }
	}

	public class RenderedField : RenderedItem
	{
		public string StrFieldValue;
		public int OverrideFieldStart;
		public int LimitText;
		public bool Numeric;
		public RenderedField(string name, string value, int width, string label) { Name = name; StrFieldValue = value; }
	}

	public class RenderedComboBox : RenderedField
	{
		public int IntFieldValue;
		public RenderedComboBox(string name, string value, int width, string label) : base(name, value, width, label) { }
	}

	public class RenderedStatic : RenderedItem
	{
		public RenderedStatic(string text, Font font, bool bold, Color color) { }
	}

	public class RenderedControl : UserControl, ISupportTabbing
	{
		public event CustomFormButtonClicked CustomFormButtonClicked;
		public event CustomFormChangeFocus CustomFormChangeFocus;
		public event CustomFormActivateItem CustomFormActivateItem;
		public event CustomFormDeactivateItem CustomFormDeactivateItem;

		public bool ShowScrollbars;
		public bool CacheEnabled;

		public void AddStatic(string text, bool bold, Color color) { }
		public void AddStatic(RenderedStatic item) { }
		public void AddButton(RenderedRadioButton item) { }
		public void AddSeparator() { }
		public void AddHalfLine() { }
		public void AddField(RenderedField item) { }
		public int RecalcFormHeight() { return Height; }
		public void EndEditMode() { }

		public bool MoveUp() { return false; }
		public bool MoveDown() { return false; }
		public bool MoveLeft(bool bRocker) { return false; }
		public bool MoveRight(bool bRocker) { return false; }
		public bool Action() { return false; }
		public bool SetFocus() { return true; }
		public bool LoseFocus() { return true; }
		public bool HandleKey(KeyEventArgs e) { return false; }
	}
}
