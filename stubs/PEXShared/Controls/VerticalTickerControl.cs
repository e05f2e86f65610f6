// Part of the PEXShared stand-in: the one-line banner that shows its messages one after another.
// Each message that comes on screen raises EventTickerChanged; a tap, or Return while it has the
// focus, raises EventTickerClicked with the message shown.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	public class VerticalTickerControl : TabbingControl
	{
		public const int TickerHeight = 20;
		List<ISupportGetTickerText> messages = new List<ISupportGetTickerText>();
		Timer timer = new Timer();
		int shown;

		public event EventTickerClicked EventTickerClicked;
		public event EventTickerChanged EventTickerChanged;

		public VerticalTickerControl()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
			timer.Interval = 2000;
			timer.Tick += delegate { ShowMessage(shown + 1); };
		}

		public bool MessagesExist { get { return messages.Count > 0; } }

		/// <summary>Takes the messages to show; reset starts again at the first.</summary>
		public void LoadMessageList(List<ISupportGetTickerText> list, bool reset)
		{
			messages = new List<ISupportGetTickerText>(list);
			if (reset || shown >= messages.Count)
				shown = 0;
			Invalidate();
		}

		/// <summary>Shows the current message, then the next one every two seconds.</summary>
		public void Start()
		{
			if (timer.Enabled || messages.Count == 0)
				return;
			timer.Start();
			ShowMessage(shown);
		}

		public void Stop()
		{
			timer.Stop();
		}

		void ShowMessage(int index)
		{
			if (messages.Count == 0)
				return;
			shown = index % messages.Count;
			Invalidate();
			if (Visible && EventTickerChanged != null)
				EventTickerChanged(this, messages[shown]);
		}

		/// <summary>A running banner that comes into view shows its message anew.</summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible && timer.Enabled)
				ShowMessage(shown);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle rc = ClientRectangle;
			if (hasFocus)
				e.Graphics.FillRectangle(Constants.ShadingBrush, rc);
			e.Graphics.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
			if (messages.Count == 0)
				return;
			using (StringFormat fmt = new StringFormat())
			{
				fmt.LineAlignment = StringAlignment.Center;
				fmt.FormatFlags = StringFormatFlags.NoWrap;
				fmt.Trimming = StringTrimming.EllipsisCharacter;
				rc.Inflate(-Configuration.ScaleX(2), 0);
				e.Graphics.DrawString(messages[shown].GetTickerText(), Constants.FontBold, Constants.BlackBrush, rc, fmt);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Action();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}

		#region ISupportTabbing

		public override bool Action()
		{
			if (messages.Count == 0)
				return false;
			if (EventTickerClicked != null)
				EventTickerClicked(this, messages[shown]);
			return true;
		}

		#endregion
	}
}
