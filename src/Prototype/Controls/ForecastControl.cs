/*
 * Forecast panel control that stacks a location selector, a current-conditions strip, a
 * forecast-type selector and either a seven-day view or a ski report, and moves keypad focus among
 * them. Setting LocationItem hides the swappable children, shows the set that fits the location
 * type, then rebuilds both selector lists from WeatherCache. Focus sits in one ISupportTabbing
 * child at a time through ActiveControl. Each Move method first offers the key to that child and
 * only hops to a neighbouring child when the child declines. Selector events feed back into
 * LocationItem or Mode, or raise the Radar and Alert events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using PEXShared.util.logging;

using PEXShared;
using PEXShared.Data;
using PEXShared.Controls;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.Handler_Support;

using Weather.Handler_Support;


using Weather.Forms;
using Weather.Controls;

namespace Weather.Prototype.Controls
{
	public class ForecastControl : System.Windows.Forms.UserControl, ISupportTabbing
    {
        static Logger logger = LogManager.getLogManager().getLogger("Weather");

        public enum DisplayMode { SkiReport, SevenDay, TwoDay, Marine };

        #region Variables
        private System.ComponentModel.IContainer components = null;
        private SimpleSelector LocationSelector;
        private SimpleSelector ForecastSelector;
        private CurrentForecastControl CurrentForecast;
        private SevenDayControl sevenDayControl;
        private Weather.Controls.SkiReportControl SkiReportControl;

        protected ISupportTabbing activeControl = null;
        /// <summary>
        /// The setter blurs the previous child before focusing the new one, so at most one child
        /// shows focus; assigning null fails at SetFocus, so callers always pass a child.
        /// </summary>
        protected ISupportTabbing ActiveControl
        {
            get { return activeControl; }
            set
            {
                if (activeControl != null)
                {
                    activeControl.LoseFocus();
                }

                activeControl = value;
                activeControl.SetFocus();
            }
        }

        DisplayMode _Mode = DisplayMode.SevenDay;
        /// <summary>
        /// The setter forwards the mode to the current-conditions and seven-day views but not to
        /// the ski report; reading it also picks the starting index used in SetLastActiveControl
        /// and MoveRight.
        /// </summary>
        public DisplayMode Mode
        {
            get
            {
                return _Mode;
            }

            set
            {
                _Mode = value;

                CurrentForecast.Mode = value;
                sevenDayControl.Mode = value;
                
            }
        }

        LocationItem _Location = null;
        /// <summary>
        /// The value must be non-null because its LocType is read at once. The order matters:
        /// everything is hidden first, the matching set is shown, and Initialize runs last so the
        /// forecast list reflects this location's Marine, Radar and Alert flags.
        /// </summary>
        public LocationItem LocationItem
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;

                HideControls();

                // Only WorldCityCode shows the forecast trio; every other location type,
                // SkiReportLocCode included, gets the ski report instead.
                if (_Location.LocType == LocationItem.LocationTypeEnum.WorldCityCode)
                {
                    CurrentForecast.LocationItem = value;
                    sevenDayControl.LocationItem = value;
                    CurrentForecast.Visible = true;
                    ForecastSelector.Visible = true;
                    sevenDayControl.Visible = true;
                }
                else
                {
                    SkiReportControl.LocationItem = value;
                    SkiReportControl.Visible = true;
                }

                Initialize();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Forecast item selected delegate
        /// </summary>

        public event ForecastItemSelected ForecastItemSelected;
        /// <summary>
        /// With no subscribers the event field is null and nothing is raised.
        /// </summary>
        public virtual void OnForecastItemSelected(ForecastEventArgs e)
        {
            if (ForecastItemSelected != null)
                ForecastItemSelected(this, e);
        }

        public event RadarSelected RadarSelected;
        public virtual void OnRadarSelected()
        {
            if (RadarSelected != null)
            {
                RadarSelected(this);
            }
        }

        public event AlertSelected AlertSelected;
        public virtual void OnAlertSelected()
        {
            if (AlertSelected != null)
                AlertSelected(this);
        }

        #endregion

        #region Construction/Destruction
        /// <summary>
        /// InitializeComponent must run first because every child field is null until it does.
        /// Wiring CustomFormChangeFocus on the selectors and the two forecast views lets those
        /// children ask this control to move focus.
        /// </summary>
        public ForecastControl()
        {
            InitializeComponent();
            LocationSelector.LoopItems = true;

            LocationSelector.SupportSimpleSelector = new LocationBarHandler();
            ForecastSelector.SupportSimpleSelector = new ForecastBarHandler();

            CurrentForecast.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
            sevenDayControl.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
            LocationSelector.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);
            ForecastSelector.CustomFormChangeFocus += new CustomFormChangeFocus(OnCustomFormChangeFocus);

            LocationSelector.SelectorItemChanged += new SelectorItemChanged(LocationSelector_SelectorItemChanged);
            LocationSelector.SelectorItemSelected += new SelectorItemSelected(LocationSelector_SelectorItemSelected);
            ForecastSelector.SelectorItemSelected +=new SelectorItemSelected(ForecastSelector_SelectorItemSelected);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// WinForms docks controls in reverse order of the Controls collection, so the last one
        /// added docks first: LocationSelector ends up on top, then CurrentForecast, then
        /// ForecastSelector. The two Fill views share the space left below, and only the visible
        /// one shows.
        /// </summary>
        private void InitializeComponent()
        {
            this.LocationSelector = new SimpleSelector();
            this.ForecastSelector = new SimpleSelector();
            this.CurrentForecast = new CurrentForecastControl();
            this.sevenDayControl = new SevenDayControl();
            this.SkiReportControl = new Weather.Controls.SkiReportControl();
            this.SuspendLayout();
            // 
            // LocationSelector
            // 
            this.LocationSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.LocationSelector.Location = new System.Drawing.Point(0, 0);
            this.LocationSelector.Name = "LocationSelector";
            this.LocationSelector.Size = new System.Drawing.Size(240, 20);
            this.LocationSelector.TabIndex = 0;
            // 
            // ForecastSelector
            // 
            this.ForecastSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.ForecastSelector.Location = new System.Drawing.Point(0, 43);
            this.ForecastSelector.Name = "ForecastSelector";
            this.ForecastSelector.Size = new System.Drawing.Size(240, 20);
            this.ForecastSelector.TabIndex = 2;
            // 
            // CurrentForecast
            // 
            this.CurrentForecast.Dock = System.Windows.Forms.DockStyle.Top;
            this.CurrentForecast.Location = new System.Drawing.Point(0, 15);
            this.CurrentForecast.Name = "CurrentForecast";
            this.CurrentForecast.Size = new System.Drawing.Size(240, 34);
            this.CurrentForecast.TabIndex = 1;
            // 
            // sevenDayControl
            // 
            this.sevenDayControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sevenDayControl.Location = new System.Drawing.Point(0, 58);
            this.sevenDayControl.Name = "SevenDayControl";
            this.sevenDayControl.Size = new System.Drawing.Size(240, 122);
            this.sevenDayControl.TabIndex = 4;
            // 
            // SkiReportControl
            // 
            this.SkiReportControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SkiReportControl.Location = new System.Drawing.Point(0, 58);
            this.SkiReportControl.Name = "SkiReportControl";
            this.SkiReportControl.Size = new System.Drawing.Size(240, 122);
            this.SkiReportControl.TabIndex = 5;
            // 
            // ForecastControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.SkiReportControl);
            this.Controls.Add(this.sevenDayControl);
            this.Controls.Add(this.ForecastSelector);
            this.Controls.Add(this.CurrentForecast);
            this.Controls.Add(this.LocationSelector);
            this.Name = "ForecastControl";
            this.Size = new System.Drawing.Size(240, 180);
            this.ResumeLayout(false);
        }
        #endregion

 
        /// <summary>
        /// Reads _Location, so LocationItem must be set before this is called; a ski location
        /// focuses the ski report, any other location focuses the current-conditions strip.
        /// </summary>
        public void SetDefaultActiveControl()
        {
            if (_Location.LocType == LocationItem.LocationTypeEnum.SkiReportLocCode)
            {
                ActiveControl = SkiReportControl;
            }
            else
            {
                ActiveControl = CurrentForecast;
            }
        }

        /// <summary>
        /// Used when focus enters from above: it lands on the location selector, except for ski
        /// locations, where the ski report is the only target.
        /// </summary>
        public void SetFirstActiveControl()
        {
            if (_Location.LocType == LocationItem.LocationTypeEnum.SkiReportLocCode)
            {
                ActiveControl = SkiReportControl;
            }
            else
            {
                ActiveControl = LocationSelector;
            }
        }

        /// <summary>
        /// Used when focus enters from below. It selects index 6 when Mode is SevenDay and 7 for
        /// any other mode, the counterparts of the 0 and 1 that MoveRight uses when entering from
        /// the top.
        /// </summary>
        public void SetLastActiveControl()
        {
            if (_Location.LocType == LocationItem.LocationTypeEnum.SkiReportLocCode)
            {
                ActiveControl = SkiReportControl;
            }
            else
            {
                sevenDayControl.SelectIndex(Mode == DisplayMode.SevenDay ? 6 : 7);
                ActiveControl = sevenDayControl;
            }
        }

        public object GetSelectedObject()
        {
            return null;
        }


        /// <summary>
        /// The forecast list always starts with 7-Day and 48-Hour, and the optional entries are
        /// appended in a fixed order. For example, a location with only radar yields [7-Day,
        /// 48-Hour, Radar]. These labels are matched as strings in
        /// ForecastSelector_SelectorItemSelected, so both places must change together.
        /// </summary>
        void Initialize()
        {
            ForecastSelector.Clear();
            ForecastSelector.AddItem("7-Day");
            ForecastSelector.AddItem("48-Hour");

            if (_Location != null)
            {
                if (_Location.MarineAvailable) { ForecastSelector.AddItem("Marine"); }
                if (_Location.RadarImageAvailable) { ForecastSelector.AddItem("Radar"); }
                if (_Location.AlertsAvailable) { ForecastSelector.AddItem("Alert!"); }
            }

            LocationSelector.Clear();

            // Stays -1 when the current location is not in the cache, in which case no location is
            // selected; if several cache entries equal it, the last match wins.
            int itemIndex = -1;

            for (int cnt = 0; cnt < WeatherCache.Instance.Items.Count; cnt++)
            {
                LocationItem item = WeatherCache.Instance.Items[cnt];

                if (item.Equals(_Location))
                {

                    itemIndex = cnt;
                }

                // The location list follows WeatherCache order exactly, which lets
                // LocationSelector_SelectorItemChanged use the selector index directly as a cache
                // index.
                LocationSelector.AddItem(item);
            }

            if (itemIndex != -1)
            {
                LocationSelector.SelectIndex(itemIndex);
            }
        }

        /// <summary>
        /// LocationSelector is left out, so it stays visible for every location type.
        /// </summary>
        private void HideControls()
        {
            sevenDayControl.Visible = false;
            CurrentForecast.Visible = false;
            ForecastSelector.Visible = false;
            SkiReportControl.Visible = false;
        }


        /// <summary>
        /// Resizes only in portrait and only once MainForm exists. The strip is 75 high when both
        /// the ad banner and the toolbar are shown, and 95 otherwise; in landscape its height is
        /// left as it was.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (MainForm.Instance == null)
            {
                return;
            }

            if (Configuration.IsPortraitScreen)
            {
                if (MainForm.Instance.AdBannerVisible == true)
                {
                    if (ExpressSettings.ShowToolbar == true)
                    {
                        CurrentForecast.Height = 75;
                    }
                    else
                    {
                        CurrentForecast.Height = 95;
                    }
                }
                else
                {
                    CurrentForecast.Height = 95;
                }

            }
        }

        /// <summary>
        /// Goes through the ActiveControl setter so the child that had focus is told to lose it.
        /// </summary>
        void OnCustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
        {
            ActiveControl = e.Item;
        }


        /// <summary>
        /// Confirming a location, as opposed to merely moving to it, closes MainForm.Instance.
        /// </summary>
        void LocationSelector_SelectorItemSelected(object sender, int newIndex)
        {
            MainForm.Instance.Close();
        }

        /// <summary>
        /// Setting LocationItem rebuilds the views and lists before MainForm is given the new
        /// current item, and then only the visible children are repainted.
        /// </summary>
        void LocationSelector_SelectorItemChanged(object sender, int newIndex)
        {
            LocationItem = WeatherCache.Instance.Items[newIndex];
            MainForm.Instance.CurItem = LocationItem;
            InvalidateAll();
        }


        /// <summary>
        /// Text that matches none of the labels does nothing. Radar and Alert! raise events for the
        /// owner instead of changing Mode.
        /// </summary>
        void ForecastSelector_SelectorItemSelected(object sender, int newIndex)
        {
            string selectedItem = ForecastSelector.GetItem(newIndex).ToString();

            switch (selectedItem)
            {
                case "7-Day":
                    Mode = DisplayMode.SevenDay;
                    break;
                case "48-Hour":
                    Mode = DisplayMode.TwoDay;
                    break;
                case "Marine":
                    Mode = DisplayMode.Marine;
                    break;
                case "Radar":
                    OnRadarSelected();
                    break;
                case "Alert!":
                    OnAlertSelected();
                    break;
            }


        }

        void InvalidateAll()
        {
            if (ForecastSelector.Visible == true)
            {
                ForecastSelector.Invalidate();
            }

            if (CurrentForecast.Visible == true)
            {
                CurrentForecast.Invalidate();
            }

            if (LocationSelector.Visible == true)
            {
                LocationSelector.Invalidate();
            }

            if (sevenDayControl.Visible == true)
            {
                sevenDayControl.Invalidate();
            }

            if (SkiReportControl.Visible == true)
            {
                SkiReportControl.Invalidate();
            }
        }



        #region ISupportTabbing Members

        /// <summary>
        /// Upward chain when the child declines: seven-day to forecast selector to current strip to
        /// location selector, and ski report to location selector. From the location selector ret
        /// stays false, so the caller can move focus out of this control.
        /// </summary>
        public bool MoveUp()
        {
            bool ret = ActiveControl.MoveUp();

            if (ret == false)
            {
                if (ActiveControl == sevenDayControl)
                {
                    ActiveControl = ForecastSelector;
                    ret = true;
                }
                else if (ActiveControl == ForecastSelector)
                {
                    ActiveControl = CurrentForecast;
                    ret = true;
                }
                else if (ActiveControl == CurrentForecast)
                {
                    ActiveControl = LocationSelector;
                    ret = true;
                }
                else if (ActiveControl == SkiReportControl)
                {
                    ActiveControl = LocationSelector;
                    ret = true;
                }
            }



            return ret;
        }

        /// <summary>
        /// Downward mirror of MoveUp. From the location selector it goes to whichever of the ski
        /// report or current strip is visible; the seven-day view and the ski report are bottom
        /// ends and return false.
        /// </summary>
        public bool MoveDown()
        {
            bool ret = ActiveControl.MoveDown();

            if (ret == false)
            {
                if (ActiveControl == LocationSelector)
                {
                    if (SkiReportControl.Visible == true)
                    {
                        ActiveControl = SkiReportControl;
                    }
                    else
                    {
                        ActiveControl = CurrentForecast;
                    }
                    ret = true;
                }
                else if (ActiveControl == CurrentForecast)
                {
                    ActiveControl = ForecastSelector;
                    ret = true;
                }
                else if (ActiveControl == ForecastSelector)
                {
                    ActiveControl = sevenDayControl;
                    ret = true;
                }
            }



            return ret;
        }

        /// <summary>
        /// Same chain as MoveUp, except that entering the forecast selector from the seven-day view
        /// selects its last entry, so left-travel arrives at the right end; the ski report has no
        /// left neighbour here.
        /// </summary>
        public bool MoveLeft(bool bRocker)
        {
            bool ret = ActiveControl.MoveLeft(bRocker);

            if (ret == false)
            {
                if (ActiveControl == sevenDayControl)
                {
                    ForecastSelector.SelectIndex(ForecastSelector.GetNumItems() - 1);

                    ActiveControl = ForecastSelector;
                    ret = true;
                }
                else if (ActiveControl == ForecastSelector)
                {
                    ActiveControl = CurrentForecast;
                    ret = true;
                }
                else if (ActiveControl == CurrentForecast)
                {
                    ActiveControl = LocationSelector;
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Entering the forecast selector from the current strip selects its first entry. Entering
        /// the seven-day view selects index 0 in SevenDay mode and 1 otherwise.
        /// </summary>
        public bool MoveRight(bool bRocker)
        {
            bool ret = ActiveControl.MoveRight(bRocker);

            if (ret == false)
            {
                if (ActiveControl == LocationSelector)
                {
                    if (SkiReportControl.Visible == true)
                    {
                        ActiveControl = SkiReportControl;
                    }
                    else
                    {
                        ActiveControl = CurrentForecast;
                    }
                    ret = true;
                }
                else if (ActiveControl == CurrentForecast)
                {
                    ForecastSelector.SelectIndex(0);

                    ActiveControl = ForecastSelector;
                    ret = true;
                }
                else if (ActiveControl == ForecastSelector)
                {
                    sevenDayControl.SelectIndex(Mode == DisplayMode.SevenDay ? 0 : 1);
                    ActiveControl = sevenDayControl;
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Action, LoseFocus and HandleKey forward straight to ActiveControl, so they need focus to
        /// have been set first, for example by SetFocus.
        /// </summary>
        public bool Action()
        {
            return ActiveControl.Action();
        }

        /// <summary>
        /// First focus goes to the location selector; after that, the remembered child regains
        /// focus without a change of target. It returns true either way.
        /// </summary>
        public bool SetFocus()
        {
            if (ActiveControl == null)
            {
                ActiveControl = LocationSelector;
            }
            else
            {
                ActiveControl.SetFocus();
            }

            return true;
        }

        public bool LoseFocus()
        {
            return ActiveControl.LoseFocus();
        }


        public bool HandleKey(System.Windows.Forms.KeyEventArgs e)
        {
            return (ActiveControl.HandleKey(e));
        }

        #endregion
    }

    /// <summary>
    /// Pairs an item with its bounding rectangle, which starts as Rectangle.Empty until one is
    /// assigned.
    /// </summary>
    class ForecastItem
    {
        public object Item = null;
        public Rectangle rcItem = Rectangle.Empty;
    }
}
