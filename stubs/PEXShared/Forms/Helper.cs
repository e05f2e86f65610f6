// Part of the PEXShared stand-in: the host's shared dialogs: the about box, the settings dialog
// (units and toolbar, saved to settings.txt) and the image viewer.
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Forms
{
	public static class Helper
	{
		public static void ShowPexAboutForm(Form owner)
		{
			MessageBox.Show(owner, "Weather channel\nRuns in a stand-in for its host application.", SharedStrings.AboutExpress);
		}

		public static void ShowPexSettingsForm(Form owner)
		{
			using (Form form = new Form())
			{
				form.Text = SharedStrings.ExpressSettings;
				form.Size = new Size(Configuration.ScreenWidth, 180);
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				ComboBox units = new ComboBox();
				units.Name = "units";
				units.DropDownStyle = ComboBoxStyle.DropDownList;
				units.Items.AddRange(new object[] { "English", "Metric" });
				units.SelectedItem = ExpressSettings.DefaultUnits;
				units.SetBounds(10, 10, 150, 24);
				CheckBox toolbar = new CheckBox();
				toolbar.Name = "toolbar";
				toolbar.Text = "Show toolbar";
				toolbar.Checked = ExpressSettings.ShowToolbar;
				toolbar.SetBounds(10, 44, 150, 24);
				Button ok = new Button();
				ok.Text = SharedStrings.OK;
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(10, 80, 70, 26);
				Button cancel = new Button();
				cancel.Text = SharedStrings.Cancel;
				cancel.DialogResult = DialogResult.Cancel;
				cancel.SetBounds(90, 80, 70, 26);
				form.Controls.AddRange(new Control[] { units, toolbar, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				if (form.ShowDialog(owner) == DialogResult.OK)
				{
					ExpressSettings.DefaultUnits = (string)units.SelectedItem;
					ExpressSettings.ShowToolbar = toolbar.Checked;
					ExpressSettings.Save();
				}
			}
		}
	}

	/// <summary>Shows one image, scrolled when it is larger than the form, until the user closes it
	/// (its Done menu, Escape or Return).</summary>
	public class ImageViewerForm : Form
	{
		PictureBox picture = new PictureBox();

		public ImageViewerForm(Form owner)
		{
			Owner = owner;
			Text = owner.Text;
			Size = new Size(Configuration.ScreenWidth, Configuration.ScreenHeight);
			AutoScroll = true;
			picture.SizeMode = PictureBoxSizeMode.AutoSize;
			Controls.Add(picture);
			Menu = new MainMenu(new MenuItem[] { new MenuItem(SharedStrings.Done, delegate { Close(); }) });
			KeyPreview = true;
			KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
					Close();
			};
		}

		public Image Image
		{
			get { return picture.Image; }
			set { picture.Image = value; }
		}
	}
}
