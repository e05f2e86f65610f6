// Part of the PEXShared stand-in: a data-entry form drawn as one control. Its items (statics,
// radio buttons, separators, half lines and fields with their labels) are stacked from the top;
// hidden ones take no room. Up and Down move between the buttons and fields, and Action (Return
// or a tap) checks a radio button or edits a field in place: a TextBox over a text field, an
// ExpressComboBox over a combo field. Leaving the field, or EndEditMode, puts the value back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>One line of a RenderedControl; a plain one is a half line of space.</summary>
	public class RenderedItem
	{
		public string Name = string.Empty;
		public bool Hidden;
		internal Rectangle Bounds;

		internal static int RowHeight { get { return Constants.FontNormalHeight + Configuration.ScaleY(8); } }
		internal virtual int ItemHeight { get { return RowHeight / 2; } }
		internal virtual bool Selectable { get { return false; } }
		internal virtual void Draw(Graphics g, int fieldStart) { }
	}

	class RenderedSeparator : RenderedItem
	{
		internal override int ItemHeight { get { return Configuration.ScaleY(6); } }
		internal override void Draw(Graphics g, int fieldStart)
		{
			int y = Bounds.Y + Bounds.Height / 2;
			g.DrawLine(Pens.Gray, Bounds.X + 2, y, Bounds.Right - 2, y);
		}
	}

	public class RenderedButton : RenderedItem
	{
		public enum ButtonAlignment { Left }
	}

	public class RenderedRadioButton : RenderedButton
	{
		bool isChecked;
		string text;
		internal string Group;

		public RenderedRadioButton(string name, string text, ButtonAlignment alignment, int indent, string group)
		{
			Name = name;
			this.text = text;
			Group = group;
		}

		public void SetChecked(bool value) { isChecked = value; }
		public bool IsChecked() { return isChecked; }

		internal override int ItemHeight { get { return RowHeight; } }
		internal override bool Selectable { get { return true; } }
		internal override void Draw(Graphics g, int fieldStart)
		{
			int size = Constants.FontNormalHeight - 2, x = Bounds.X + 4, y = Bounds.Y + (Bounds.Height - size) / 2;
			g.FillEllipse(Brushes.White, x, y, size, size);
			g.DrawEllipse(Pens.Black, x, y, size, size);
			if (isChecked)
				g.FillEllipse(Brushes.Black, x + 3, y + 3, size - 6, size - 6);
			g.DrawString(text, Constants.FontNormal, Constants.BlackBrush, x + size + 4, Bounds.Y + 4);
		}
	}

	/// <summary>A label and a text value edited in place.</summary>
	public class RenderedField : RenderedItem
	{
		public string StrFieldValue;
		/// <summary>Where the value starts; 0 lines it up with the other fields, after the widest label.</summary>
		public int OverrideFieldStart;
		/// <summary>The longest value that may be typed; 0 for no limit.</summary>
		public int LimitText;
		public bool Numeric;
		internal string Label;

		public RenderedField(string name, string value, int width, string label)
		{
			Name = name;
			StrFieldValue = value;
			Label = label;
		}

		internal override int ItemHeight { get { return RowHeight; } }
		internal override bool Selectable { get { return true; } }

		internal Rectangle ValueBounds(int fieldStart)
		{
			int x = OverrideFieldStart > 0 ? OverrideFieldStart : fieldStart;
			return new Rectangle(x, Bounds.Y + 2, Bounds.Right - x - 4, Bounds.Height - 4);
		}

		internal override void Draw(Graphics g, int fieldStart)
		{
			g.DrawString(Label, Constants.FontNormal, Constants.BlackBrush, Bounds.X + 2, Bounds.Y + 4);
			Rectangle rc = ValueBounds(fieldStart);
			g.FillRectangle(Brushes.White, rc);
			g.DrawRectangle(Pens.Gray, rc);
			g.DrawString(StrFieldValue, Constants.FontNormal, Constants.BlackBrush, rc.X + 2, rc.Y + 2);
		}
	}

	/// <summary>A field whose value is picked from a list; IntFieldValue is its index there (-1 for none).</summary>
	public class RenderedComboBox : RenderedField
	{
		public int IntFieldValue = -1;

		public RenderedComboBox(string name, string value, int width, string label) : base(name, value, width, label) { }

		internal override void Draw(Graphics g, int fieldStart)
		{
			base.Draw(g, fieldStart);
			Rectangle rc = ValueBounds(fieldStart);
			int x = rc.Right - 10, y = rc.Y + rc.Height / 2 - 2;
			g.FillPolygon(Brushes.Black, new Point[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
		}
	}

	public class RenderedStatic : RenderedItem
	{
		string text;
		Font font;
		Color color;

		/// <summary>A null font takes the normal or the bold one.</summary>
		public RenderedStatic(string text, Font font, bool bold, Color color)
		{
			this.text = text;
			this.font = font ?? (bold ? Constants.FontBold : Constants.FontNormal);
			this.color = color;
		}

		internal override int ItemHeight { get { return font.Height + Configuration.ScaleY(4); } }
		internal override void Draw(Graphics g, int fieldStart)
		{
			using (SolidBrush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, Bounds.X + 2, Bounds.Y + 2);
		}
	}

	public class RenderedControl : TabbingControl
	{
		List<RenderedItem> items = new List<RenderedItem>();
		int selected = -1, fieldStart;
		TextBox textBox;
		ExpressComboBox comboBox;
		// the field being edited and the control it is edited in; null when none is
		RenderedField editItem;
		Control editor;

		public event CustomFormButtonClicked CustomFormButtonClicked;
		public event CustomFormActivateItem CustomFormActivateItem;
		public event CustomFormDeactivateItem CustomFormDeactivateItem;

		public bool ShowScrollbars;
		public bool CacheEnabled;

		public RenderedControl()
		{
			BackColor = Color.White;
			DoubleBuffered = true;
		}

		public void AddStatic(string text, bool bold, Color color) { AddStatic(new RenderedStatic(text, null, bold, color)); }
		public void AddStatic(RenderedStatic item) { Add(item); }
		public void AddButton(RenderedRadioButton item) { Add(item); }
		public void AddSeparator() { Add(new RenderedSeparator()); }
		public void AddHalfLine() { Add(new RenderedItem()); }
		public void AddField(RenderedField item) { Add(item); }

		void Add(RenderedItem item)
		{
			items.Add(item);
			Invalidate();
		}

		/// <summary>Places the items that are not hidden; returns the height they take.</summary>
		int Arrange()
		{
			int y = Configuration.ScaleY(2), labels = 0;
			foreach (RenderedItem item in items)
			{
				RenderedField field = item as RenderedField;
				if (field != null && !field.Hidden)
					labels = Math.Max(labels, TextRenderer.MeasureText(field.Label, Constants.FontNormal).Width);
				item.Bounds = new Rectangle(0, y, ClientSize.Width, item.Hidden ? 0 : item.ItemHeight);
				y += item.Bounds.Height;
			}
			fieldStart = labels + Configuration.ScaleX(6);
			return y + Configuration.ScaleY(2);
		}

		public int RecalcFormHeight()
		{
			return Arrange();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Arrange();
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].Hidden)
					continue;
				if (i == selected && hasFocus)
					e.Graphics.FillRectangle(Constants.ShadingBrush, items[i].Bounds);
				items[i].Draw(e.Graphics, fieldStart);
			}
		}

		/// <summary>A tap gives this control the focus, then acts on the button or field tapped.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			EndEditMode();
			Arrange();
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].Selectable && !items[i].Hidden && items[i].Bounds.Contains(e.Location))
				{
					selected = i;
					Action();
					if (editor == comboBox && comboBox != null)
						comboBox.DroppedDown = true;
					break;
				}
			}
			Invalidate();
		}

		void BeginEdit(RenderedField field)
		{
			Arrange();
			if (field is RenderedComboBox)
			{
				if (comboBox == null)
				{
					Controls.Add(comboBox = new ExpressComboBox());
					// a pick from the dropped-down list ends the edit
					comboBox.DropDownClosed += delegate { BeginInvoke(new MethodInvoker(EndEditMode)); };
				}
				comboBox.Items.Clear();
				editor = comboBox;
			}
			else
			{
				if (textBox == null)
				{
					Controls.Add(textBox = new TextBox());
					textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
				}
				textBox.MaxLength = field.LimitText > 0 ? field.LimitText : 32767;
				textBox.Text = field.StrFieldValue;
				editor = textBox;
			}
			editItem = field;
			editor.Font = Constants.FontNormal;
			editor.Bounds = field.ValueBounds(fieldStart);
			if (CustomFormActivateItem != null)
				CustomFormActivateItem(this, new CustomFormEventArgs(field, editor));
			editor.Visible = true;
			editor.Select();
		}

		void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (editItem != null && editItem.Numeric && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
				e.Handled = true;
		}

		/// <summary>Puts the value being edited back into its field.</summary>
		public void EndEditMode()
		{
			RenderedField field = editItem;
			if (field == null)
				return;
			editItem = null;
			if (editor == comboBox)
			{
				comboBox.DroppedDown = false;
				if (comboBox.SelectedIndex >= 0)
				{
					field.StrFieldValue = comboBox.SelectedItem.ToString();
					((RenderedComboBox)field).IntFieldValue = comboBox.SelectedIndex;
				}
			}
			else
				field.StrFieldValue = textBox.Text;
			editor.Visible = false;
			editor = null;
			if (CustomFormDeactivateItem != null)
				CustomFormDeactivateItem(this, new CustomFormEventArgs(field, null));
			Invalidate();
		}

		int Next(int from, int step)
		{
			for (int i = from + step; i >= 0 && i < items.Count; i += step)
				if (items[i].Selectable && !items[i].Hidden)
					return i;
			return -1;
		}

		/// <summary>An open combo box takes Up and Down itself; a text field is left for the next item.</summary>
		bool Step(int step)
		{
			if (editor != null && editor == comboBox)
				return true;
			EndEditMode();
			int next = Next(selected, step);
			if (next < 0)
				return false;
			selected = next;
			Invalidate();
			return true;
		}

		#region ISupportTabbing
		public override bool MoveUp() { return Step(-1); }
		public override bool MoveDown() { return Step(1); }
		// while a field is edited, Left and Right are the editor's
		public override bool MoveLeft(bool bRocker) { return editor != null; }
		public override bool MoveRight(bool bRocker) { return editor != null; }

		/// <summary>Ends an edit in progress, else checks the selected radio button or edits the selected field.</summary>
		public override bool Action()
		{
			if (editor != null)
			{
				EndEditMode();
				return true;
			}
			if (selected < 0)
				return false;
			RenderedRadioButton button = items[selected] as RenderedRadioButton;
			if (button == null)
			{
				BeginEdit((RenderedField)items[selected]);
				return true;
			}
			foreach (RenderedItem item in items)
			{
				RenderedRadioButton other = item as RenderedRadioButton;
				if (other != null && other.Group == button.Group)
					other.SetChecked(other == button);
			}
			Invalidate();
			if (CustomFormButtonClicked != null)
				CustomFormButtonClicked(this, new CustomFormEventArgs(button, null));
			return true;
		}

		public override bool SetFocus()
		{
			if (selected < 0)
				selected = Next(-1, 1);
			return base.SetFocus();
		}

		public override bool LoseFocus()
		{
			EndEditMode();
			return base.LoseFocus();
		}

		#endregion
	}
}
