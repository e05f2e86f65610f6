/*
 * A form that lists candidate city names and records the one the user picks. CityList loads names
 * into a DefaultListHandler that backs the rlCities list. Choosing an item, or the Done menu,
 * stores the handler's selection in SelectedCity and closes the form. The parent form given to the
 * constructor is hidden on Load and shown again on Closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Weather.Data;

using PEXShared.Miscellaneous;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Forms;
using PEXShared.Interfaces;


namespace Weather.Forms
{
	/// <summary>
	/// Summary description for CityMismatchForm.
	/// </summary>
	public class CityMismatchForm : PEXShared.Forms.BaseForm
	{
		/// <summary>
		/// The form hidden while this one is open. When it is null, no form's visibility is
		/// changed.
		/// </summary>
		protected PEXShared.Forms.BaseForm ParentForm;

		#region Windows Form Designer generated code

		private DefaultListHandler	rlCitiesHandler;

		public string[] CityList
		{
			set
			{
				foreach(string item in value)
				{
					// Blank entries and the "CITY NOT FOUND." marker are skipped, so only real
					// names reach the list.
					if (!item.Equals(string.Empty) && !item.Equals("CITY NOT FOUND."))
						rlCitiesHandler.AddItem(item);
				}
			}
		}

		public string SelectedCity
		{
			get { return _SelectedCity; }
		}
		/// <summary>
		/// Stays empty until Done runs. The as-cast turns a selection that is not a string into
		/// null.
		/// </summary>
		private string _SelectedCity = string.Empty;

		public CityMismatchForm(PEXShared.Forms.BaseForm parent)
		{
			InitializeComponent();
			LocalizeForm();

			ParentForm = parent;

			// The handler must exist before CityList is set, because that setter adds items to it.
			rlCitiesHandler = new DefaultListHandler();
			rlCities.SupportRenderedListHandler = rlCitiesHandler;
			rlCities.ListItemSelected +=new ListItemSelected(rlCities_ListItemSelected);

            InitializeTitleBarCommandBar(null, PEXShared.Data.SharedStrings.AppNameShort + Weather.Data.Strings.Weather);
		}
		void LocalizeForm()
		{
			menuItemDone.Text = SharedStrings.Done;

			label1.Text = Strings.PossibleMatches;
			this.Text = Strings.CityNotFound;

		}
		#endregion

		private void rlCities_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			// Selecting an item acts like pressing Done, so one choice both records the city and
			// closes the form.
			menuItemDone_Click(this, null);
		}

		private void menuItemDone_Click(object sender, System.EventArgs e)
		{
			_SelectedCity = rlCitiesHandler.GetSelectedItem() as string;
			Close();
		}

		private void CityMismatchForm_Load(object sender, System.EventArgs e)
		{
			rlCities.SetFocus();

			if (ParentForm != null)
				ParentForm.Visible = false;
		}

		private void CityMismatchForm_Closing(object sender, CancelEventArgs e)
		{
			if (ParentForm != null)
				ParentForm.Visible = true;
		}

		private void CityMismatchForm_Activated(object sender, System.EventArgs e)
		{
		
		}

		private void CityMismatchForm_Deactivate(object sender, System.EventArgs e)
		{
		
		}

		private void CityMismatchForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Because KeyPreview is true, arrow keys, Return and all other keys reach the list
			// even when another control has focus.
			if (e.KeyCode == Keys.Up)
				rlCities.MoveUp();
			else if (e.KeyCode == Keys.Down)
				rlCities.MoveDown();
			else if (e.KeyCode == Keys.Left)
				rlCities.MoveLeft(false);
			else if (e.KeyCode == Keys.Right)
				rlCities.MoveRight(false);
			else if (e.KeyCode == Keys.Return)
				rlCities.Action();
			else
				rlCities.HandleKey(e);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemDone = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.rlCities = new PEXShared.Controls.RenderedListControl();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemDone);
            this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 20);
            // 
            // rlCities
            // 
            this.rlCities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rlCities.Location = new System.Drawing.Point(0, 20);
            this.rlCities.Name = "rlCities";
            this.rlCities.Size = new System.Drawing.Size(240, 248);
            this.rlCities.TabIndex = 1;
            // 
            // CityMismatchForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.rlCities);
            this.Controls.Add(this.label1);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "CityMismatchForm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CityMismatchForm_KeyDown);
            this.Activated += new System.EventHandler(this.CityMismatchForm_Activated);
            this.Deactivate += new System.EventHandler(this.CityMismatchForm_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CityMismatchForm_Closing);
            this.Load += new System.EventHandler(this.CityMismatchForm_Load);
            this.ResumeLayout(false);

        }

        private IContainer components;

        private MainMenu mainMenu1;
        private Label label1;
        private MenuItem menuItemDone;
        private RenderedListControl rlCities;

        #endregion
    }
}
