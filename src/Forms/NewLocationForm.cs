using System;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Miscellaneous;
using PEXShared.Controls;
using PEXShared.Interfaces;
using PEXShared.Controls.DataEntry;

namespace Weather.Forms
{
	/// <summary>
	/// Implements the form for entering new locations
	/// </summary>
	public class NewLocationForm : BaseForm
	{
		#region Members

		protected BaseForm ParentForm;

		protected RenderedRadioButton btnForecast = new RenderedRadioButton(
			"forecast", SharedStrings.WeatherForecast,
			RenderedButton.ButtonAlignment.Left, 0, "type");

		protected RenderedRadioButton btnSkiReport = new RenderedRadioButton(
			"skireport", SharedStrings.SkiReport,
			RenderedButton.ButtonAlignment.Left, 0, "type");

		protected RenderedField codeField = new RenderedField("postalCode",
			String.Empty, -1, String.Concat("  ", SharedStrings.ZIP, ":"));

		protected RenderedStatic rsForecastOr = new RenderedStatic(
			"    " + Weather.Data.Strings.OrLabel, null, false, Color.Black);

		protected RenderedField cityField = new RenderedField("city", "", -1,
			"  " + SharedStrings.City + ":");

		protected RenderedComboBox stateField = new RenderedComboBox("state",
			String.Empty, -1, "  " + SharedStrings.State + ":");

		protected RenderedComboBox ctryField = new RenderedComboBox("country",
			String.Empty, -1, "  " + SharedStrings.Country + ":");

		protected RenderedField resortField = new RenderedField("resort",
			String.Empty, -1, String.Empty);

		private MainMenu mainMenu1;
		private MenuItem menuOK;
		private MenuItem menuCancel;

		// this is the new/edited object we are creating/poking at
		private LocationItem theItem = new LocationItem();

		private bool dlgIsNewLoc = true;

		private RenderedControl rcGeneral;
		private RenderedControl rcSkiReport;
		private RenderedControl rcForecast;

		#endregion

		#region Constructors

		public NewLocationForm(BaseForm parent, LocationItem existingitem)
		{
			InitializeComponent();
			LocalizeForm();
			ParentForm = parent;

			Activated += new EventHandler(NewLocationForm_Activated);
			Deactivate += new EventHandler(NewLocationForm_Deactivate);

			rcGeneral.CustomFormButtonClicked += new CustomFormButtonClicked(OnCustomFormButtonClicked);
			rcGeneral.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
			rcForecast.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
			rcForecast.CustomFormActivateItem += new CustomFormActivateItem(OnCustomFormActivateItem);
			rcForecast.CustomFormDeactivateItem += new CustomFormDeactivateItem(OnCustomFormDeactivateItem);
			rcSkiReport.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);

			string title = String.Empty;
			if (existingitem != null)
			{
				Item = existingitem;
				title = Weather.Data.Strings.EditLocation;
				dlgIsNewLoc = false;
			}
			else
			{
				title = Weather.Data.Strings.NewLocation;

				// use the current country for the new location
				theItem.Country = ExpressSettings.Country;

				dlgIsNewLoc = true;
			}

			InitializeTitleBarCommandBar(null, title);
		}

		#endregion

		#region Localization

		private void LocalizeForm()
		{
			this.menuOK.Text = SharedStrings.Done;
			this.menuCancel.Text = SharedStrings.Cancel;
		}

		#endregion

		#region Form Methods

		private void NewLocationForm_Activated(object sender, EventArgs e)
		{
			Configuration.IsAppActive = true;
		}

		private void NewLocationForm_Deactivate(object sender, EventArgs e)
		{
			Configuration.IsAppActive = false;
		}

		private void NewLocationForm_Load(object sender, EventArgs e)
		{
			// convert the country abbreviation to the country and set things
			// up accordingly (select index, item list, etc)

			CountryCode country =
				PEXShared.Miscellaneous.Utility.FindCountry(theItem.Country, out ctryField.IntFieldValue);

			if (country != null)
			{
				ctryField.StrFieldValue = country.Country;
			}

			// load up the other dialog fields from the item
			codeField.StrFieldValue = theItem.PostalCode;
			cityField.StrFieldValue = theItem.City;
			resortField.StrFieldValue = theItem.Resort;

			// make sure the two renderers control are sized to fit and show/hide
			// whatever needs to be done
			rcGeneral.ShowScrollbars = false;
			rcGeneral.AutoScroll = false;
			rcGeneral.CacheEnabled = false;

			rcForecast.CacheEnabled = false;

			rcSkiReport.ShowScrollbars = false;
			rcSkiReport.AutoScroll = false;
			rcSkiReport.CacheEnabled = false;

			// add all the controls to the group
			rcGeneral.AddStatic(Weather.Data.Strings.TypeLabel, true,
				Color.Blue);

			rcGeneral.AddButton(btnForecast);

			rcGeneral.AddButton(btnSkiReport);

			rcGeneral.AddSeparator();

			// rcGeneral is docked at the top, so its height must be worked out after its items are
			// added. The other two fill the space left below it.
			rcGeneral.Height = rcGeneral.RecalcFormHeight();

			rcSkiReport.AddStatic(Weather.Data.Strings.NewLocStatic, false,
				Color.Blue);
			rcSkiReport.AddHalfLine();
			rcSkiReport.AddField(resortField);
			// Set after AddField, so the value is not changed while the field is being added.
			resortField.OverrideFieldStart = 4;

			rcForecast.AddStatic(Weather.Data.Strings.LocInfo, true,
				Color.Blue);
			rcForecast.AddHalfLine();
			rcForecast.AddField(codeField);
			rcForecast.AddStatic(rsForecastOr);
			rcForecast.AddField(cityField);
			rcForecast.AddField(stateField);
			rcForecast.AddField(ctryField);

			// select the correct button
			bool skiReport =
				theItem.LocType == LocationItem.LocationTypeEnum.Ski;
			ShowSkiReportFields(skiReport);
			if (theItem.LocType == LocationItem.LocationTypeEnum.Ski)
			{
				btnSkiReport.SetChecked(true);
				ActiveControl = rcSkiReport;
			}
			else
			{
				btnForecast.SetChecked(true);
				ActiveControl = rcForecast;
			}

			// initialize the rendered control
			OnCustomFormDeactivateItem(null, new CustomFormEventArgs(ctryField, null));
			ActiveControl.Action();

			// hide the parent
			if (ParentForm != null)
			{
				ParentForm.Visible = false;
			}
		}

		private void NewLocationForm_Closing(object sender,
			System.ComponentModel.CancelEventArgs e)
		{
			// Only an OK close is checked and saved; a Cancel close skips straight to restoring
			// the parent. Each failed check sets e.Cancel and returns, so the dialog stays open
			// and the parent stays hidden.
			if (DialogResult == DialogResult.OK)
			{
				// make sure that we are out of editmode
				rcSkiReport.EndEditMode();
				rcForecast.EndEditMode();

				// Kept outside the if so the country fallback further down can take the country
				// from the state that was found.
				StateIdentifier state = null;
				// update it with the state and country
				if (stateField.StrFieldValue.Length > 0)
				{
					int retIdx = 0;
					state = PEXShared.Miscellaneous.Utility.FindState(
						stateField.StrFieldValue, out retIdx);

					if (state != null)
					{
						theItem.State = state.Abbreviation;
					}
				}
				else
				{
					theItem.State = String.Empty;
				}

				CountryCode country = null;
				if (ctryField.StrFieldValue.Length > 0)
				{
					int retIdx = 0;
					country = PEXShared.Miscellaneous.Utility.FindCountry(
						ctryField.StrFieldValue, out retIdx);

					if (country != null)
					{
						theItem.Country = country.Abbreviation;
					}
				}
				else
				{
					theItem.Country = String.Empty;
				}

				// check the user's choices and abort if need be
				if (btnSkiReport.IsChecked())
				{
					// set the location type
					theItem.LocType = LocationItem.LocationTypeEnum.Ski;

					// SkiReport: resort must be filled in
					if (resortField.StrFieldValue.Length == 0)
					{
						MessageBox.Show(Weather.Data.Strings.ErrorMsg1, String.Empty,
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
							MessageBoxDefaultButton.Button1);

						// abort
						e.Cancel = true;
						return;
					}
				}
				else
				{
					theItem.LocType = LocationItem.LocationTypeEnum.Custom;

					// theItem.Country was just set from the country field, so these rules follow
					// the country picked in the dialog, not the one the item was loaded with.
					if (theItem.Country == "US" || theItem.Country == "CA")
					{
						// Forecast: either zip OR both city and state

						if (codeField.StrFieldValue.Length == 0)
						{
							if (cityField.StrFieldValue.Length == 0 ||
								stateField.StrFieldValue.Length == 0)
							{
								MessageBox.Show(Weather.Data.Strings.ErrorMsg2,
									String.Empty, MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation,
									MessageBoxDefaultButton.Button1);

								// abort
								e.Cancel = true;
								return;
							}
						}

						// zip must be 5 digits if filled in at all
						if (codeField.StrFieldValue.Length > 0 &&
							codeField.StrFieldValue.Length != 5 &&
                            theItem.Country == "US")
						{
							MessageBox.Show(Weather.Data.Strings.ErrorMsg3,
								String.Empty, MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation,
								MessageBoxDefaultButton.Button1);

							// abort
							e.Cancel = true;
							return;
						}
					}
					else
					{
						// Custom without being US or CA - allow for a ZIP OR a city
						if (codeField.StrFieldValue.Length == 0 &&
							cityField.StrFieldValue.Length == 0)
						{
							MessageBox.Show(Weather.Data.Strings.ErrorMsg4,
								String.Empty,
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
								MessageBoxDefaultButton.Button1);

							e.Cancel = true;
							return;
						}
					}
				}

				// if user chooses ski, blow out the user entered fields for
				// forecast stuff
				if (theItem.LocType == LocationItem.LocationTypeEnum.Ski)
				{
					theItem.Resort = resortField.StrFieldValue;
					theItem.City = String.Empty;
					theItem.State = String.Empty;
					theItem.Country = String.Empty;
					theItem.PostalCode = String.Empty;
					theItem.UseCityState = false;
				}
				else
				{
					// user selected custom (or the other button off the old UI)

					// save over the new item
					theItem.Resort = String.Empty;
					theItem.PostalCode = codeField.StrFieldValue;
					theItem.City = cityField.StrFieldValue;
					theItem.UseCityState = false;

					// if we do not have a country or zip, just move the item country over here
					// there must have been some weirdness with adding the 'Use Current Location' item and the
					// main view not getting the right country
					if (theItem.Country == String.Empty && theItem.PostalCode == String.Empty)
					{
						if (state != null)
						{
							theItem.Country = state.Country;
						}
						else
						{
							theItem.Country = ExpressSettings.CountryCode;
						}
					}

					// we need the UseCityState option filled out 
					if (theItem.Country == "US" || theItem.Country == "CA")
					{
						if (theItem.PostalCode.Length > 0 && 
							theItem.City.Length > 0 && 
							theItem.State.Length > 0)
						{
							DialogResult dr = MessageBox.Show(
								Weather.Data.Strings.ErrorMsg5,
								String.Empty, MessageBoxButtons.YesNo,
								MessageBoxIcon.Question,
								MessageBoxDefaultButton.Button1);

							if (dr == DialogResult.Yes)
							{
								theItem.UseCityState = true;
							}
						}
					}
					else
					{
						if (theItem.PostalCode.Length > 0 &&
							theItem.City.Length > 0)
						{
							DialogResult dr = MessageBox.Show(
								Weather.Data.Strings.ErrorMsg6, String.Empty,
								MessageBoxButtons.YesNo, MessageBoxIcon.Question,
								MessageBoxDefaultButton.Button1);

							if (dr == DialogResult.Yes)
							{
								theItem.UseCityState = true;
							}
						}
					}
				}

				// we need to clean up everything for this item
				theItem.ClearCache(255);
			}

			// show the parent
			if (e.Cancel == false)
			{
				if (ParentForm != null)
				{
					ParentForm.Visible = true;
				}
			}
		}

		private void NewLocationForm_KeyDown(object sender, KeyEventArgs e)
		{
			bool handled = false;

			// If the active control can't move any further, Up and Left go back to the type
			// buttons, and Down and Right go to whichever detail page is visible. After that,
			// everything is repainted.
			if (e.KeyCode == Keys.Up)
			{
				handled = ActiveControl.MoveUp();

				if (handled == false)
				{
					if (ActiveControl != rcGeneral)
					{
						ActiveControl = rcGeneral;
					}

					InvalidateControls();
				}
			}
			else if (e.KeyCode == Keys.Down)
			{
				handled = ActiveControl.MoveDown();

				if (handled == false)
				{
					if (ActiveControl == rcGeneral)
					{
						if (rcForecast.Visible == true)
						{
							ActiveControl = rcForecast;
						}
						else
						{
							ActiveControl = rcSkiReport;
						}
					}

					InvalidateControls();
				}
			}
			else if (e.KeyCode == Keys.Left)
			{
				handled = ActiveControl.MoveLeft(false);

				if (handled == false)
				{
					if (ActiveControl != rcGeneral)
					{
						ActiveControl = rcGeneral;
					}

					InvalidateControls();
				}
			}
			else if (e.KeyCode == Keys.Right)
			{
				handled = ActiveControl.MoveRight(false);

				if (handled == false)
				{
					if (ActiveControl == rcGeneral)
					{
						if (rcForecast.Visible == true)
						{
							ActiveControl = rcForecast;
						}
						else
						{
							ActiveControl = rcSkiReport;
						}
					}

					InvalidateControls();
				}
			}
			else if (e.KeyCode == Keys.Return)
			{
				ActiveControl.Action();
			}
			else
			{
				ActiveControl.HandleKey(e);
			}
		}

		public override void CloseEx()
		{
			// A close from outside counts as Cancel, so the save checks in Closing are skipped.
			DialogResult = DialogResult.Cancel;
			base.CloseEx();
		}

		#endregion

		#region Window Data

		public LocationItem Item
		{
			get
			{
				return theItem;
			}
			// Copies the value into the one item the dialog owns, so edits never touch the
			// caller's object until they read Item back.
			set
			{
				theItem.Copy(value);
			}
		}

		public bool IsNewLocation
		{
			get
			{
				return dlgIsNewLoc;
			}
			set
			{
				dlgIsNewLoc = value;
			}
		}

		#endregion

		#region Methods

		protected void InvalidateControls()
		{
			rcGeneral.Invalidate();
			rcForecast.Invalidate();
			rcSkiReport.Invalidate();
		}

		/// <summary>
		/// Fills the state field only when the item has a state and the field is still empty, so a
		/// value the user picked is never overwritten.
		/// </summary>
		protected void UpdateStateControl()
		{
			// if we have a saved state, set the state controls to account for it
			if (theItem.State.Length > 0)
			{
				if (stateField.StrFieldValue == String.Empty)
				{
					int retIndex = 0;
					StateIdentifier state =
						PEXShared.Miscellaneous.Utility.FindState(theItem.State, out retIndex);

					if (state != null)
					{
						stateField.StrFieldValue = state.State;
						stateField.IntFieldValue = retIndex;
					}
				}
			}
		}

		protected void UpdateCountryControl()
		{
			// if we have a saved country, set the country controls to account for it
			if (theItem.Country.Length > 0)
			{
				if (ctryField.StrFieldValue == String.Empty)
				{
					int retIndex = 0;
					CountryCode country =
						PEXShared.Miscellaneous.Utility.FindCountry(theItem.Country, out retIndex);

					if (country != null)
					{
						ctryField.StrFieldValue = country.Country;
						ctryField.IntFieldValue = retIndex;
					}
				}
			}
		}

		/// <summary>
		/// Makes the ski or forecast-specific fields visible based on the passed
		/// in value.
		/// </summary>
		/// <param name="bShowSkiReportFields">
		/// true makes ski field visible, false makes forecast fields visible.
		/// </param>
		protected void ShowSkiReportFields(bool bShowSkiReportFields)
		{
			rcSkiReport.Visible = bShowSkiReportFields;
			rcForecast.Visible = (!bShowSkiReportFields);

			// initialize the forecast fields
			if (!bShowSkiReportFields)
			{
				UpdateStateControl();
				UpdateCountryControl();
			}

			// force the connection line button to repaint to reflect state change
			rcGeneral.Invalidate();
		}

		#endregion

		#region Control Interface (private)

		private void OnCustomFormChangeFocus(object sender,
			CustomFormChangeFocusArgs e)
		{
			ActiveControl = e.Item;

			InvalidateControls();
		}

		private void OnCustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			// handle all the state controls
			ExpressComboBox cb = e.EditableControl as ExpressComboBox;
			if (cb != null)
			{
				// Each time the combo box opens, the full list is added to it. A state index of -1
				// (nothing picked) is turned into the first entry. For country, -1 leaves nothing
				// selected.
				switch (e.Item.Name)
				{
					case "state":
					{
						// sync up from the object values
						foreach (StateIdentifier state in
							PEXShared.Miscellaneous.Utility.States)
						{
							cb.Items.Add(state.State);
						}

						// zero out the state index
						if (stateField.IntFieldValue == -1)
						{
							stateField.IntFieldValue = 0;
						}

						// pick a position
						cb.SelectedIndex = stateField.IntFieldValue;
					}
					break;

					case "country":
					{
						// sync up from the object values
						foreach (CountryCode country in
							PEXShared.Miscellaneous.Utility.CountryCodes)
						{
							cb.Items.Add(country.Country);
						}

						// pick a position
						if (ctryField.IntFieldValue != -1)
						{
							cb.SelectedIndex = ctryField.IntFieldValue;
						}
						break;
					}
				}
			}
		}

		private void cb_SelectedIndexChanged(object sender, EventArgs e)
		{
			ExpressComboBox cb = sender as ExpressComboBox;

			// Every index other than 0 hides all the forecast location fields.
			bool hideLocControls = (cb.SelectedIndex != 0);

			codeField.Hidden = hideLocControls;
			rsForecastOr.Hidden = hideLocControls;
			cityField.Hidden = hideLocControls;
			stateField.Hidden = hideLocControls;
			ctryField.Hidden = hideLocControls;

			rcForecast.Invalidate();
		}

		private void OnCustomFormDeactivateItem(object sender,
			CustomFormEventArgs e)
		{
			// Only leaving the country field changes the postal code rules. With alpha allowed, up
			// to 10 characters of any kind are accepted. Otherwise only 5 digits are allowed, and
			// a longer value is cleared rather than cut short.
			if (e.Item.Name.Equals("country") == true)
			{
				// change some settings

				// see if we can use a combined alpha numeric code for
				// the country or a pure numeric code
				bool allowAlpha = ExpressSettings.AllowAlphaNumericPostalCodes;

				int retIdx = 0;
				CountryCode country =
					PEXShared.Miscellaneous.Utility.FindCountry(
						ctryField.StrFieldValue, out retIdx);

				// An unknown or empty country keeps the ExpressSettings setting. Countries other
				// than US and CA always allow letters.
				if (country != null)
				{
					if (country.Abbreviation.Equals("US") ||
						country.Abbreviation.Equals("CA"))
					{
						allowAlpha =
							ExpressSettings.AllowAlphaNumericPostalCodes;
					}
					else
					{
						allowAlpha = true;
					}
				}

				if (allowAlpha)
				{
					this.codeField.LimitText = 10;
					this.codeField.Numeric = false;
				}
				else
				{
					// clear the zip if there is something there
					if (this.codeField.StrFieldValue.Length > 5)
					{
						this.codeField.StrFieldValue = String.Empty;
					}

					this.codeField.LimitText = 5;
					this.codeField.Numeric = true;
				}

				// force an invalidation to redraw with the new value
				this.rcForecast.Invalidate();
			}
		}

		private void OnCustomFormButtonClicked(object sender,
			CustomFormEventArgs e)
		{
			// update the screen to show the new instance data
			bool ski = (e.Item.Name == "skireport");

			// if no country is chosen, set one by default to the user's current
			// settings
			if (ski==false)
			{
				if (this.theItem.Country == String.Empty)
				{
					this.theItem.Country = ExpressSettings.Country;

					UpdateCountryControl();
				}
			}

			// determine if we need to clear the data based on user movements
			if (ski==false)
			{
				// if we changed from ski to forecast, blow out the resort 
				// property
				if (this.theItem.Resort != String.Empty)
				{
					this.theItem.Resort = String.Empty;
					this.theItem.State = String.Empty;
				}
			}

			// sets up the screen to show either ski or forecast fields
			ShowSkiReportFields(ski);

			// In ski mode the OK menu reads Search, otherwise OK.
			this.menuOK.Text = ski ? SharedStrings.Search : SharedStrings.OK;
		}

		private void menuOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void menuCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		#endregion

		#region (generated code)

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private System.ComponentModel.IContainer components;

		#endregion

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuOK = new System.Windows.Forms.MenuItem();
			this.menuCancel = new System.Windows.Forms.MenuItem();
			this.rcSkiReport = new PEXShared.Controls.DataEntry.RenderedControl();
			this.rcForecast = new PEXShared.Controls.DataEntry.RenderedControl();
			this.rcGeneral = new PEXShared.Controls.DataEntry.RenderedControl();

			this.SuspendLayout();

			this.mainMenu1.MenuItems.Add(this.menuOK);
			this.mainMenu1.MenuItems.Add(this.menuCancel);
			this.menuOK.Text = "";
			this.menuOK.Click += new System.EventHandler(this.menuOK_Click);
			this.menuCancel.Text = "";
			this.menuCancel.Click += new System.EventHandler(this.menuCancel_Click);

			#region Controls.Add
			this.Controls.Add(this.rcSkiReport);
			this.Controls.Add(this.rcForecast);
			this.Controls.Add(this.rcGeneral);
			#endregion

			#region rcSkiReport
			this.rcSkiReport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcSkiReport.Name = "rcSkiReport";
			this.rcSkiReport.TabIndex = 3;
			#endregion
			#region rcForecast
			this.rcForecast.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rcForecast.Name = "rcForecast";
			this.rcForecast.TabIndex = 2;
			#endregion
			#region rcGeneral
			this.rcGeneral.Dock = System.Windows.Forms.DockStyle.Top;
			this.rcGeneral.Name = "rcGeneral";
			this.rcGeneral.Size = new System.Drawing.Size(240, 75);
			this.rcGeneral.TabIndex = 1;
			this.rcGeneral.CustomFormActivateItem += new PEXShared.Controls.CustomFormActivateItem(this.OnCustomFormActivateItem);
			#endregion

			#region Form
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Menu = this.mainMenu1;
			this.Name = "NewLocationForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewLocationForm_KeyDown);
			this.Load += new System.EventHandler(this.NewLocationForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.NewLocationForm_Closing);
			#endregion

			this.ResumeLayout(false);
		}

		#endregion
	}
}
