// Part of the PEXShared stand-in: the banner that shows its messages one after another.
// (Skeleton; filled in by the ads issue.)
using System.Collections.Generic;
using System.Windows.Forms;
using PEXShared.Interfaces;

namespace PEXShared.Controls
{
	public class VerticalTickerControl : UserControl, ISupportTabbing
	{
		public const int TickerHeight = 20;
		List<ISupportGetTickerText> messages = new List<ISupportGetTickerText>();

		public event EventTickerClicked EventTickerClicked;
		public event EventTickerChanged EventTickerChanged;
		public event CustomFormChangeFocus CustomFormChangeFocus;

		public bool MessagesExist { get { return messages.Count > 0; } }
		public void LoadMessageList(List<ISupportGetTickerText> list, bool reset) { messages = new List<ISupportGetTickerText>(list); }
		public void Start() { }
		public void Stop() { }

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
