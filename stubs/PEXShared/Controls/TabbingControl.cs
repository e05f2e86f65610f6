// Part of the PEXShared stand-in: what the host's controls share as parts of a form's keyboard
// focus. A control draws itself focused or not, and a tap while it is unfocused asks the form for
// the focus (CustomFormChangeFocus). Moves that a control does not make return false.
using System.Windows.Forms;
using PEXShared.Interfaces;

namespace PEXShared.Controls
{
	public abstract class TabbingControl : UserControl, ISupportTabbing
	{
		protected bool hasFocus;

		public event CustomFormChangeFocus CustomFormChangeFocus;

		public bool HasFocus { get { return hasFocus; } }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!hasFocus && CustomFormChangeFocus != null)
				CustomFormChangeFocus(this, new CustomFormChangeFocusArgs(this));
		}

		public virtual bool MoveUp() { return false; }
		public virtual bool MoveDown() { return false; }
		public virtual bool MoveLeft(bool bRocker) { return false; }
		public virtual bool MoveRight(bool bRocker) { return false; }
		public virtual bool Action() { return false; }
		public virtual bool HandleKey(KeyEventArgs e) { return false; }

		public virtual bool SetFocus()
		{
			hasFocus = true;
			Invalidate();
			return true;
		}

		public virtual bool LoseFocus()
		{
			hasFocus = false;
			Invalidate();
			return true;
		}
	}
}
