// Part of the PEXShared stand-in: the base of every channel form. It keeps the keyboard focus as
// an ISupportTabbing control, the form's menu, title and the running server request, and shows
// the form at the device's screen size.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.Server;

namespace PEXShared.Forms
{
	public enum CommonViewType { PageOne, Extras }

	public class BaseForm : Form
	{
		ISupportTabbing activeControl;
		Dictionary<string, object> properties = new Dictionary<string, object>();

		/// <summary>What the host handed the form.</summary>
		public Dictionary<string, object> Properties { get { return properties; } }
		public string HelpURL;
		/// <summary>The request in progress; null when none runs.</summary>
		public ProxyServerProgressControl ProxyControl;

		/// <summary>The control that takes the keys. The old one loses the focus, the new one gets it.</summary>
		public new ISupportTabbing ActiveControl
		{
			get { return activeControl; }
			set
			{
				if (activeControl == value)
					return;
				if (activeControl != null)
					activeControl.LoseFocus();
				activeControl = value;
				if (activeControl != null)
					activeControl.SetFocus();
			}
		}

		/// <summary>The view the host shows after this form closes.</summary>
		public virtual CommonViewType ReturnType { get { return CommonViewType.PageOne; } }

		public virtual void CloseEx()
		{
			Close();
		}

		/// <summary>Titles the form. The window's own title bar shows the title, and the command bar
		/// stays where the form docked it.</summary>
		public void InitializeTitleBarCommandBar(TuxedoCommandBar commandBar, string title)
		{
			Text = title;
		}

		public void SetMainMenu(MainMenu menu)
		{
			Menu = menu;
		}

		/// <summary>A form that is shown is the active one, as on the device, also where no window
		/// manager activates it (Xvfb).</summary>
		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			if (ActiveForm != this)
				OnActivated(e);
		}

		/// <summary>The arrow keys move the ISupportTabbing focus through the form's key events; they
		/// don't move the window focus between the form's controls.</summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down)
				return false;
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnLoad(System.EventArgs e)
		{
			WindowState = FormWindowState.Normal;
			StartPosition = FormStartPosition.Manual;
			Location = Point.Empty;
			Size = new Size(Configuration.ScreenWidth, Configuration.ScreenHeight);
			base.OnLoad(e);
		}
	}
}
