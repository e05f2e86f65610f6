/*
 * Hosts the weather channel's window. It switches between a saved-locations list and per-location
 * views (forecast, two-day detail, current conditions, forecast or marine detail, ski report,
 * resort picker, alerts) by hiding every child control and showing one. Navigation goes through
 * vType, which pushes the previous view onto CallStack; Back and Page One both call Close, and
 * MainForm_Closing pops that stack to restore the previous view instead of closing. Network work
 * runs through a progress control held in ProxyControl: while it is non-null most actions return
 * early, and its completion handler removes it, processes the response and redraws or opens the
 * pending location. curItem is the location every per-location view reads, and
 * processActionOnComplete tells the update completion handler to open it once data arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Server;
using PEXShared.Server.Supercall;
using PEXShared.util.logging;
using PEXShared.Forms;
using PEXShared.Miscellaneous;
using PEXShared.Controls;
using PEXShared.Handler_Support;
using PEXShared.Data;
using PEXShared.Interfaces;

using Weather.Controls;
using Weather.Data;
using Weather.Forms;
using Weather.Handler_Support;
using Weather.Server;

namespace Weather.Forms
{
	public class MainForm : BaseForm
	{
		/// <summary>
		/// Supply rows to the rendered lists; the constructor binds each to its list.
		/// locationsListHdlr also answers item counts and selection, and its count includes an ad
		/// row whenever ShowAd is true.
		/// </summary>
		private LocationListHandler						locationsListHdlr;
		private TwoDayDetailedHandler					twodayListHdlr;
		private AirportLocationHandler					airportListHdlr;
		private ResortListHandler						resortListHdlr;
		private static Logger logger = LogManager.getLogManager().getLogger("Weather");


		/// <summary>
		/// NONE is ViewType's value before the first view is shown, and MainForm_Closing reads it
		/// as "no previous view", so a popped NONE lets the form close.
		/// </summary>
		public enum ViewTypes {NONE, Locations, Location2Day, LocationForecast, Current, ForecastDetail, MarineDetail, SkiReportDetail, SkiResortList, Radar, AlertDetail, PageOne, Extras}
		public ViewTypes							ViewType;
		/// <summary>
		/// History for Back: the vType setter pushes onto it and MainForm_Closing pops from it.
		/// </summary>
		private Stack<ViewTypes>					CallStack = new Stack<ViewTypes>();

		/// <summary>
		/// Write-only navigation: pushes the current view only when the view changes, so showing
		/// the same view again adds no history, then redraws through SetViewType. Calling
		/// SetViewType directly changes the view without recording anything for Back.
		/// </summary>
		private ViewTypes vType
		{
			set
			{
				if (ViewType != value)
				{
					CallStack.Push(ViewType);
				}
				SetViewType(value);
			}
		}

		/// <summary>
		/// Set before an update request so ProxyControl_ProxyRequestCompleted opens curItem's view
		/// when the data arrives; that handler clears it when the response fails or once it has
		/// acted on it.
		/// </summary>
		private		bool							processActionOnComplete;
		/// <summary>
		/// Guards the one-time ChannelFormReady call in MainForm_Activated; MainForm_Closing sends
		/// ChannelFormClosing only when this is set.
		/// </summary>
		protected	bool							bChannelReady;
		private		LocationItem					curItem;
		/// <summary>
		/// Setting this also retitles the window and selects the first list row whose
		/// LocationItem.Compare matches; with no match the selection stays as it was. The value
		/// must be non-null because its LocationDesc is read at once.
		/// </summary>
		public		LocationItem					CurItem
		{
			get {return curItem;}
			set
			{
				curItem = value;
                this.Text = curItem.LocationDesc;
                
                for (int i = 0; i < locationsListHdlr.GetNumItems(); i++)
                {
                    LocationItem item = locationsListHdlr.GetItem(i) as LocationItem;
                    if (item != null && item.Compare(curItem))
                    {
                        locationsListHdlr.SetSelectedIndex(i);
                        break;
                    }
                }
			}
		}

		/// <summary>
		/// Assigned at the end of the constructor, so it refers to the most recently constructed
		/// form.
		/// </summary>
		public		static		MainForm				Instance		= null;

		/// <summary>
		/// Tells the caller where to go after the form closes: Extras when the ad ticker asked for
		/// more, otherwise PageOne for every view.
		/// </summary>
		public override CommonViewType ReturnType
		{
			get
			{
				CommonViewType viewType = CommonViewType.PageOne;
				switch (ViewType)
				{
					case ViewTypes.PageOne: viewType = CommonViewType.PageOne; break;
					case ViewTypes.Extras: viewType = CommonViewType.Extras; break;
				}
				return viewType;
			}
		}

		/// <summary>
		/// Reflects the ticker's current visibility, which HideAll, SetViewType and UpdateAdBanner
		/// change.
		/// </summary>
		public				bool					AdBannerVisible {get {return AdsBanner.Visible;}}

		/// <summary>
		/// InitializeComponent must run first because everything after it touches the designer
		/// controls. Handlers are created before being assigned to their lists, and every focusable
		/// control routes focus changes to OnCustomFormChangeFocus.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			LocalizeForm();
			HelpURL = "weather.htm";
			// Only on Pocket PC does the locations list get tap-and-hold, which opens the rlMenu
			// popup with edit, update and delete.
			if (Configuration.IsPocketPC)
			{
				LocationsList.ListItemTapNHold += new ListItemTapNHold(LocationsList_ListItemTapNHold);
				LocationsList.SupportTapNHold = true;
				this.rlMenu.BorderStyle = BorderStyle.FixedSingle;
				rlMenu.ListItemSelected += new ListItemSelected(rlMenu_ListItemSelected);
				rlMenu.MenuControl = true;

			}
			locationsListHdlr			= new LocationListHandler();
			twodayListHdlr				= new TwoDayDetailedHandler();
			resortListHdlr				= new ResortListHandler();
			// The airport handler is the only one given its list control when it is constructed.
			airportListHdlr				= new AirportLocationHandler(AirportLocationList);
									
			TwoDayDetailedList.SupportRenderedListHandler	= twodayListHdlr;
			AirportLocationList.SupportRenderedListHandler	= airportListHdlr;
			LocationsList.SupportRenderedListHandler		= locationsListHdlr;
			SkiResortList.SupportRenderedListHandler		= resortListHdlr;
			
			ForecastControl.ForecastItemSelected			+= new Weather.Controls.ForecastItemSelected(ForecastControl_ForecastItemSelected);
			LocationsList.ListItemSelected					+= new PEXShared.Controls.ListItemSelected(LocationsList_ListItemSelected);
			LocationsList.CustomFormClickedNC += new PEXShared.Controls.CustomFormClickedNC(LocationsList_CustomFormClickedNC);
			SkiResortList.ListItemSelected					+= new PEXShared.Controls.ListItemSelected(SkiResortList_ListItemSelected);
			AdsBanner.EventTickerClicked					+= new EventTickerClicked(AdsBanner_EventTickerClicked);
			AdsBanner.EventTickerChanged					+= new EventTickerChanged(AdsBanner_EventTickerChanged);
			// The 240-pixel width matches the form's design width in InitializeComponent.
			AdsBanner.Size									= new System.Drawing.Size(240, VerticalTickerControl.TickerHeight);
			CommandBar.CommandBarItemClicked				+= new PEXShared.Controls.CommandBarItemClicked(CommandBar_CommandBarItemClicked);
			LocationsList.CustomFormChangeFocus				+= new CustomFormChangeFocus(OnCustomFormChangeFocus);
			TwoDayDetailedList.CustomFormChangeFocus		+= new CustomFormChangeFocus(OnCustomFormChangeFocus);
			AirportLocationList.CustomFormChangeFocus		+= new CustomFormChangeFocus(OnCustomFormChangeFocus);
			SkiResortList.CustomFormChangeFocus				+= new CustomFormChangeFocus(OnCustomFormChangeFocus);
			CommandBar.CustomFormChangeFocus				+= new CustomFormChangeFocus(OnCustomFormChangeFocus);
			AdsBanner.CustomFormChangeFocus					+= new CustomFormChangeFocus(OnCustomFormChangeFocus);

			// Places the application name and channel name in the title command bar.
			InitializeTitleBarCommandBar(CommandBar, SharedStrings.AppNameShort + Strings.Weather);

			Instance = this;
		}

		/// <summary>
		/// Marks the app active on every activation, but reports readiness to the common service
		/// only on the first. The flag is set even when no service exists, so the report is never
		/// retried later.
		/// </summary>
		private		void		MainForm_Activated(object sender, EventArgs e)
		{
			Configuration.IsAppActive = true;
			if (!bChannelReady)
			{
				bChannelReady = true;
				IProvideCommonService svc = Utility.CommonService;
				if (svc != null)
				{
					svc.ChannelFormReady("WEATHER", this);
				}
			}
		}

		/// <summary>
		/// Paired with MainForm_Activated so the shared configuration knows whether the channel is
		/// in front.
		/// </summary>
		private		void		MainForm_Deactivate(object sender, EventArgs e)
		{
			Configuration.IsAppActive = false;
		}

		/// <summary>
		/// Applies localized text to menu items. It is called from the constructor and again on
		/// locale change, so it must only set Text and never add items; a few items are assigned
		/// twice with the same strings.
		/// </summary>
		private		void		LocalizeForm()
		{
			menuExpressSettings.Text						= SharedStrings.ExpressSettings;
			menuAbout.Text									= SharedStrings.AboutExpress;
			menuUpdate.Text									= SharedStrings.Update;

			menuItemUpdate.Text								= SharedStrings.Update;
			menuMainPageOne.Text							= SharedStrings.Menu;
			menuNewLocation.Text							= Strings.NewLocation;
			menuUpdateLocation.Text							= Strings.UpdateLocation;
			menuEditLocation.Text							= Strings.EditLocation;
			menuDeleteLocation.Text							= Strings.DeleteLocation;
			menuPageOne.Text								= SharedStrings.PageOne;
			menuExpressSettings.Text						= SharedStrings.ExpressSettings;
			menuAbout.Text									= SharedStrings.AboutExpress;
			menuHelp.Text									= SharedStrings.Help;

			menuItemBack2.Text								= SharedStrings.Back;
			menuItemViewContents.Text						= SharedStrings.Menu;
			menuItemRadar.Text								= Strings.ItemRadar;
			menuItemMarine.Text								= Strings.MarineForecast;
			menuWeatherAlerts.Text							= Strings.WeatherAlerts;
			menuItemPageOne.Text							= SharedStrings.PageOne;

			menuItemBack.Text								= SharedStrings.Back;
			menuItem2PageOne.Text							= SharedStrings.PageOne;
			menuItemOK.Text									= SharedStrings.Done;
		}

		/// <summary>
		/// Parameterless delegate used to marshal the ad refresh onto the form's thread.
		/// </summary>
		private delegate void Task();
		/// <summary>
		/// Invoke runs the parameterless overload on the thread that owns the form, so the list and
		/// the ticker are only touched there.
		/// </summary>
		private void Instance_AdsRefreshed(object sender)
		{
			logger.info("Weather.Instance_AdsRefreshed");
			this.Invoke(new Task(Instance_AdsRefreshed));
		}

		/// <summary>
		/// Reloads the ad row, repaints the list and rebuilds the ticker messages, showing it.
		/// </summary>
		private void Instance_AdsRefreshed()
		{
			locationsListHdlr.RefreshAd();
			LocationsList.Invalidate();
			UpdateAdBanner(true);
		}

		/// <summary>
		/// Re-applies menu text when the shared strings report a locale change; subscribed in
		/// MainForm_Load and removed on a real close.
		/// </summary>
		private void BaseStrings_LocaleChanged()
		{
			logger.info("Weather.BaseStrings_LocaleChanged");
			this.LocalizeForm();
		}

		private		void		MainForm_Load(object sender, EventArgs e)
		{
			// numItems counts real locations only: with an ad row, 3 rows mean 2 locations.
			int		numItems				= locationsListHdlr.GetNumItems();
			if (locationsListHdlr.ShowAd())
			{
				numItems--;
			}
			// With no locations only a message appears. With locations, differing units between
			// the cache and the settings start a full refresh, which sets ProxyControl while it
			// runs.
			if (numItems == 0)
			{
				MessageBox.Show(Strings.NoLocations);
			}
			else if (WeatherCache.Instance.DefaultUnits != ExpressSettings.DefaultUnits)
			{
				HandleUpdate(null);
			}

            // An InitialLocation property opens that location directly; otherwise the list view is
            // shown with the first real location selected (row 1 when row 0 is the ad).
            LocationItem initialLocation = Properties.ContainsKey("InitialLocation") ? Properties["InitialLocation"] as LocationItem : null;
            ViewTypes viewType = ViewTypes.NONE;
            if (initialLocation != null)
            {
                // While the units refetch runs, the completion handler opens curItem's view.
                curItem = initialLocation;
                // If a refresh is already running, LocationsList_ListItemSelected below returns at
                // once and the completion handler opens curItem; if not, the call opens it now.
                processActionOnComplete = ProxyControl != null;
                LocationsList_ListItemSelected(this, new RenderedListEventArgs(initialLocation, 0));
            }
            else
            {
                if (numItems != 0)
                {
                    locationsListHdlr.SetSelectedIndex(locationsListHdlr.ShowAd() ? 1 : 0);
                }
                viewType = ViewTypes.Locations;
            }

			// Records that the channel was opened.
			ChannelManagement.TrackAction("WEATHER", "OPEN_CHANNEL");

            // Both subscriptions are removed in MainForm_Closing when the form really closes.
            AdvertisingCache.Instance.AdsRefreshed += new AdsRefreshed(Instance_AdsRefreshed);
            BaseStrings.LocaleChanged += new PEXShared.Data.LocaleChanged(BaseStrings_LocaleChanged);

			Cursor.Current = Cursors.Default;
			Utility.AddMenuHack(this);
			// Builds the ticker messages with the status line; the list view set below decides
			// whether it starts.
			UpdateAdBanner(true);

            // Only the list path sets the view here; the initial-location path reaches its view
            // through LocationsList_ListItemSelected or the update completion handler.
            if (viewType != ViewTypes.NONE)
            {
                SetViewType(viewType);
            }
		}

		/// <summary>
		/// Forcing ViewType to Locations first makes MainForm_Closing take the exit branch instead
		/// of popping back into a previous view.
		/// </summary>
		public override void CloseEx()
		{
			this.ViewType = ViewTypes.Locations;
			base.CloseEx();
		}

		/// <summary>
		/// Back and Page One both end here, so this decides between returning to the previous view
		/// and really closing.
		/// </summary>
		private		void		MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			switch (ViewType)
			{
                // From the list or an exit view the close goes ahead, and is cancelled only while
                // a request is running.
                case ViewTypes.Locations:
                case ViewTypes.PageOne:
                case ViewTypes.Extras:
                    if (ProxyControl != null)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        e.Cancel = false;
                    }
                    break;

				// From any other view the previous view is popped. An empty stack or a popped NONE
				// leaves Cancel false and the form closes; this happens after opening straight
				// into a location from InitialLocation, where NONE was the pushed value.
				default:
					ViewTypes	restoreType		= ViewTypes.NONE;
					if (CallStack.Count > 0)
					{
						restoreType				= CallStack.Pop();
					}
					if (restoreType != ViewTypes.NONE)
					{
						// Leaving the resort picker copies the chosen resort's Name and State_CC
						// onto the selected location and refreshes it, with
						// processActionOnComplete set so its report opens when the data arrives.
						if (ViewType == ViewTypes.SkiResortList)
						{
							curItem					= locationsListHdlr.GetSelectedItem() as LocationItem;
							if (curItem != null)
							{
								ResortListItem item		= resortListHdlr.GetSelectedItem() as ResortListItem;
								if (item != null)
								{
									curItem.Resort			= item.Name;
									curItem.State			= item.State_CC;
								}
								processActionOnComplete	= true;
								HandleUpdate(curItem);
							}
						}
						// The close is cancelled and the popped view is drawn with SetViewType, so
						// it is not pushed onto the stack again.
						e.Cancel				= true;
						SetViewType(restoreType);
						this.Activate();
					}
					break;
			}
			// On a real close the service is told only if it was told the form was ready. Event
			// subscriptions are removed, caches saved, the home-screen location updated and the
			// ticker stopped.
			if (!e.Cancel)
			{
				IProvideCommonService svc = Utility.CommonService;
				if (svc != null && bChannelReady)
				{
					svc.ChannelFormClosing(this);
				}
                AdvertisingCache.Instance.AdsRefreshed -= new AdsRefreshed(Instance_AdsRefreshed);
                BaseStrings.LocaleChanged -= new PEXShared.Data.LocaleChanged(BaseStrings_LocaleChanged);
				ChannelManagement.SaveToCache();
				AdvertisingCache.SaveToCache();
				WeatherCache.SaveToCache();
				UpdateTodayScreen();
				AdsBanner.Stop();
			}
		}

		/// <summary>
		/// Up and Down are handled on key up. After a rocker key they act as rocker Left and Right;
		/// bRocker is cleared after every key up, so the mapping lasts for one key.
		/// </summary>
		private void MainForm_KeyUp(object sender, KeyEventArgs e)
		{
			logger.log(Level.INFO, "MainForm_KeyUp({0})", new object[] { e.KeyCode });

			if (e.KeyCode == Keys.Up)
			{
				if (bRocker)
				{
					HandleRockerKeys(Keys.Left);
				}
				else
				{
					HandleKeys(e);
				}
			}
			else if (e.KeyCode == Keys.Down)
			{
				if (bRocker)
				{
					HandleRockerKeys(Keys.Right);
				}
				else
				{
					HandleKeys(e);
				}
			}
			bRocker			= false;
		}

		/// <summary>
		/// Key value that marks the next Up or Down as a rocker move; KeyDown records it and does
		/// nothing else with that key.
		/// </summary>
		private const int		VK_ROCKER			= 0x83;
		private		bool		bRocker;
		/// <summary>
		/// Handles Left, Right and Return on key down; Up and Down wait for KeyUp so they can be
		/// remapped after a rocker key.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			logger.log(Level.INFO, "MainForm_KeyDown({0})", new object[] { e.KeyCode });

			if (e.KeyValue == VK_ROCKER) 
			{
				bRocker			= true;
				return;
			}
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Return:
					HandleKeys(e);
					break;

			}
		}

		/// <summary>
		/// When the home screen shows weather, stores the description of the first GPS location in
		/// the cache as its weather location. Without a GPS location the home settings are left
		/// unchanged.
		/// </summary>
		private		void		UpdateTodayScreen()
		{
			if (!HomeSettings.ShowWeather)
			{
				return;
			}
			for (int index = 0; index < WeatherCache.Instance.Items.Count; index++)
			{
				LocationItem item	= WeatherCache.Instance.Items[index];
				if (item.LocType == LocationItem.LocationTypeEnum.GPS)
				{
					HomeSettings.WeatherLocation	= item.LocationDesc;
					HomeSettings.SaveToCache();
					break;
				}
			}
		}

		/// <summary>
		/// Puts focus back on the current view's main control: Current maps to the airport list and
		/// both detail views to ItemDetailControl. Views not listed, such as PageOne, Extras or
		/// NONE, leave focus where it is.
		/// </summary>
		private		void		SetActiveControlByViewType(bool bStart)
		{
			switch (ViewType)
			{
				case ViewTypes.Locations:			this.ActiveControl = LocationsList;							break;
				case ViewTypes.LocationForecast:	this.ActiveControl = ForecastControl;						break;
				case ViewTypes.Location2Day:		this.ActiveControl = TwoDayDetailedList;					break;
				case ViewTypes.Current:				this.ActiveControl = AirportLocationList;					break;
				case ViewTypes.ForecastDetail:		this.ActiveControl = ItemDetailControl;						break;
				case ViewTypes.MarineDetail:		this.ActiveControl = ItemDetailControl;						break;
				case ViewTypes.SkiReportDetail:		this.ActiveControl = SkiReportDetailControl;				break;
				case ViewTypes.SkiResortList:		this.ActiveControl = SkiResortList;							break;
				case ViewTypes.AlertDetail:			this.ActiveControl = WeatherAlertList;						break;
			}
		}
		/// <summary>
		/// Hides every content control and the ticker, stops the ticker and empties the command
		/// bar. Callers must rebuild the screen afterwards, normally through SetViewType; rlMenu is
		/// not touched here.
		/// </summary>
		private		void		HideAll()
		{
			LocationsList.Visible				= false;
			TwoDayDetailedList.Visible			= false;
			AirportLocationList.Visible			= false;
			SkiResortList.Visible				= false;
			SkiReportDetailControl.Visible		= false;
			WeatherAlertList.Visible			= false;
			ItemDetailControl.Visible			= false;
			ForecastControl.Visible				= false;
			AdsBanner.Stop();
			AdsBanner.Visible					= false;
			rlAd.Visible						= false;
			this.CommandBar.Visible				= false;
			this.CommandBar.Clear();
		}

		/// <summary>
		/// Repaints only visible controls; the forecast control is first pointed at curItem again
		/// so it draws the current location.
		/// </summary>
		private		void		InvalidateAll()
		{
			if (LocationsList.Visible)
			{
				LocationsList.Invalidate();
			}
			if (ForecastControl.Visible)
			{
				ForecastControl.LocationItem	= curItem;
				ForecastControl.Invalidate();
			}
			if (TwoDayDetailedList.Visible)
			{
				TwoDayDetailedList.Invalidate();
			}
			if (AirportLocationList.Visible)
			{
				AirportLocationList.Invalidate();
			}
			if (SkiReportDetailControl.Visible)
			{
				SkiReportDetailControl.Invalidate();
			}
			if (SkiResortList.Visible)
			{
				SkiResortList.Invalidate();
			}
			if (WeatherAlertList.Visible)
			{
				WeatherAlertList.Invalidate();
			}
			if (ItemDetailControl.Visible)
			{
				ItemDetailControl.Invalidate();
			}
		}

		/// <summary>
		/// Rebuilds the whole screen for a view: hides everything, refreshes menu state, then shows
		/// one control with its menu and command-bar buttons. It does not touch CallStack. Every
		/// case except Locations and SkiResortList reads curItem, so curItem must be set before
		/// switching to them.
		/// </summary>
		private		void		SetViewType(ViewTypes viewType)
		{
			HideAll();
			// Runs while ViewType still holds the old view; it only reads curItem and the list
			// count, so the order does not change its result.
			UpdateMenuItemsState();

			ViewType				= viewType;
			switch (viewType)
			{
				// The ticker starts only if it already holds messages; the toolbar's buttons are
				// always added, and the user setting decides whether it shows.
				case ViewTypes.Locations:
					SetMainMenu(mainMenuWeather);
					locationsListHdlr.CountAdImpression();
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.New, CMDBAR_NEWLOCATION));
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
					this.ActiveControl					= LocationsList;
					if (AdsBanner.MessagesExist)
					{
						AdsBanner.Start();
						AdsBanner.Visible						= true;
					}
					LocationsList.Visible				= true;
					break;

				// The fourth button is the marine toggle when marine data exists, labelled with
				// the mode it would switch to, so it reads seven-day while marine is shown;
				// otherwise it is Page One.
				case ViewTypes.LocationForecast:
					SetMainMenu(viewMenu);
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
					if (curItem.RadarImageAvailable)
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Radar, CMDBAR_RADAR));
					}
					if (curItem.MarineAvailable)
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(ForecastControl.DisplayMarineForecast ? Strings.SevenDay : Strings.Marine, CMDBAR_MARINE));
					}
					else
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					}
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
					this.ActiveControl					= ForecastControl;
					ForecastControl.LocationItem		= curItem;
					ForecastControl.Visible				= true;
					break;

				// The two-day view drops the marine menu item; UpdateMenuItemsState adds it back
				// for GPS locations on the next view change.
				case ViewTypes.Location2Day:
					if (menuItemViewContents.MenuItems.Contains(menuItemMarine))
						this.menuItemViewContents.MenuItems.Remove(menuItemMarine);
					SetMainMenu(viewMenu);
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
					if (curItem.RadarImageAvailable)
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Radar, CMDBAR_RADAR));
					}
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
					this.ActiveControl					= TwoDayDetailedList;
					TwoDayDetailedList.Visible			= true;
					break;

				case ViewTypes.Current:
					SetMainMenu(viewMenu2);
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
					if (curItem.RadarImageAvailable)
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Radar, CMDBAR_RADAR));
					}
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
					this.ActiveControl					= AirportLocationList;
					AirportLocationList.Visible			= true;
					break;

				case ViewTypes.ForecastDetail:
					SetMainMenu(viewMenu2);
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
					if (curItem.RadarImageAvailable)
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Radar, CMDBAR_RADAR));
					}
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
					this.ActiveControl					= ItemDetailControl;
					ItemDetailControl.Visible			= true;
					break;

				case ViewTypes.MarineDetail:
					SetMainMenu(viewMenu2);
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
					if (curItem.RadarImageAvailable)
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Radar, CMDBAR_RADAR));
					}
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
					this.ActiveControl					= ItemDetailControl;
					ItemDetailControl.Visible			= true;
					break;

				case ViewTypes.SkiReportDetail:
					SetMainMenu(viewMenu);
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Update, CMDBAR_UPDATE));
					if (curItem.RadarImageAvailable)
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Radar, CMDBAR_RADAR));
					}
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
					this.ActiveControl					= SkiReportDetailControl;
					SkiReportDetailControl.LocationItem	= curItem;
					SkiReportDetailControl.Visible		= true;
					break;

				case ViewTypes.AlertDetail:
					SetMainMenu(viewMenu);
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.Back, CMDBAR_BACK));
					if (curItem.RadarImageAvailable)
					{
						CommandBar.AddItem(new TuxedoCommandBarItem(Strings.Radar, CMDBAR_RADAR));
					}
					CommandBar.AddItem(new TuxedoCommandBarItem(SharedStrings.PageOne, CMDBAR_PAGEONE));
					this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
					this.ActiveControl					= WeatherAlertList;
					WeatherAlertList.Visible			= true;
					break;

				// The resort picker adds no command-bar buttons and leaves the toolbar hidden; its
				// menu's only item confirms by closing.
				case ViewTypes.SkiResortList:
					SetMainMenu(resortListMenu);
					this.ActiveControl					= SkiResortList;
					SkiResortList.Visible				= true;
					break;
			}
			// The list view shows the app title; other views show the location's description,
			// falling back to the app title when curItem is null.
			string title	= SharedStrings.AppNameShort + Strings.Weather;
			if (ViewType != ViewTypes.Locations && curItem != null)
			{
				title		= curItem.LocationDesc;
			}
			this.Text		= title;
		}

		/// <summary>
		/// Location actions are enabled when the list has any row, ad row included. With curItem
		/// set, the marine and radar items follow its availability, and the marine item is present
		/// in the view menu only for GPS locations.
		/// </summary>
		private void UpdateMenuItemsState()
		{
			bool bEnabled			= locationsListHdlr.GetNumItems() != 0;
			menuUpdate.Enabled		= bEnabled;
			menuUpdateLocation.Enabled	= bEnabled;
			menuEditLocation.Enabled	= bEnabled;
			menuDeleteLocation.Enabled	= bEnabled;

			if (curItem != null)
			{
				menuItemMarine.Enabled		= curItem.MarineAvailable;
				menuItemRadar.Enabled		= curItem.RadarImageAvailable;
				if (curItem.LocType == LocationItem.LocationTypeEnum.GPS)
				{
					if (!menuItemViewContents.MenuItems.Contains(menuItemMarine))
					{
						this.menuItemViewContents.MenuItems.Add(menuItemMarine);
					}
				}
				else if (menuItemViewContents.MenuItems.Contains(menuItemMarine))
				{
					this.menuItemViewContents.MenuItems.Remove(menuItemMarine);
				}
			}
		}


		/// <summary>
		/// Starts a ski-locations request for item with a progress control docked at the bottom.
		/// The current view is redrawn around it, and ProxyControl_ProxyRequestCompleted_ResortList
		/// handles the result.
		/// </summary>
		private		void		GetSkiResortList(LocationItem item)
		{
			WeatherProxyServer proxyServer		= new WeatherProxyServer(WeatherProxyServer.RequestEnum.SkiLocations);
			if (proxyServer != null)
			{
				proxyServer.Item					= item;
				HideAll();
				ProxyControl						= new ProxyServerProgressControl(this, proxyServer);
				if (ProxyControl != null)
				{
					ProxyControl.ProxyRequestCompleted			+= new PEXShared.Server.ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_ResortList);
					ProxyControl.Dock							= DockStyle.Bottom;
					this.Controls.Add(ProxyControl);
				}
				SetViewType(ViewType);
			}
		}

		/// <summary>
		/// Shows the radar image modally; Activate after the dialog returns focus to this form.
		/// </summary>
		private		void		ShowRadarImage(Image image)
		{
			PEXShared.Forms.ImageViewerForm imageForm				= new PEXShared.Forms.ImageViewerForm(this);
			imageForm.Image											= image;
			imageForm.ShowDialog();
			this.Activate();
		}

		/// <summary>
		/// Refreshes one location, or with null every location that WeatherCache.UpdateAll queues.
		/// It does nothing while a request runs or when nothing was queued; in those cases the view
		/// and processActionOnComplete stay as they were.
		/// </summary>
		private		void		HandleUpdate(LocationItem item)
		{
            if (ProxyControl != null) {
                return;
            }
			SupercallProxyServer proxyServer		= new SupercallProxyServer();
			if (proxyServer != null)
			{
				if (item != null)
				{
					proxyServer.Items.Add(new SupercallWeather(item));
				}
				else
				{
					WeatherCache.Instance.UpdateAll(proxyServer);
				}
				if (proxyServer.Items.Count > 0)
				{
					HideAll();
					ProxyControl							= new ProxyServerProgressControl(this, proxyServer);
					if (ProxyControl != null)
					{
						ProxyControl.ProxyRequestCompleted		+= new PEXShared.Server.ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted);
						ProxyControl.Dock						= DockStyle.Bottom;
						this.Controls.Add(ProxyControl);
					}
					// The view is redrawn after the progress control is added, so the screen shows
					// the current view with the progress bar at the bottom.
					SetViewType(ViewType);
				}
			}
		}

		/// <summary>
		/// The progress control is removed and ProxyControl cleared before anything else. Without
		/// that, LocationsList_ListItemSelected, which returns early while ProxyControl is set,
		/// could not open the pending view. A failed ProcessResponse cancels any pending open.
		/// </summary>
		private		void		ProxyControl_ProxyRequestCompleted(object sender)
		{
			SupercallProxyServer proxyServer	= (SupercallProxyServer)ProxyControl.ProxyServer;
			HideAll();
			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl						= null;

			bool processResponseRet		= proxyServer.ProcessResponse();
			if (!processResponseRet)
			{
				processActionOnComplete		= false;
			}
			// HideAll has just hidden the ticker, so this reloads its messages with visibility
			// false; SetViewType later shows it again for the list view.
			UpdateAdBanner(AdsBanner.Visible);
			if (processActionOnComplete)
			{
				processActionOnComplete			= false;
				// For this error, LastError carries candidate cities one per line. The chosen
				// entry is split on commas into city, state and country, e.g. "Springfield, IL,
				// US". An entry with fewer than three parts, or no choice, leaves curItem as it
				// was.
				if (ProxyServerBase.LastError.StartsWith("CITY NOT FOUND"))
				{

                    CityMismatchForm mismatchForm = new CityMismatchForm(this);
					string[] cities			= ProxyServerBase.LastError.Split('\n');
					mismatchForm.CityList	= cities;
					mismatchForm.ShowDialog();
					try
					{
						string[] newCity		= mismatchForm.SelectedCity.Split(',');
						if (curItem != null && newCity.Length > 2)
						{
							curItem.City			= newCity[0].Trim();
							curItem.State			= newCity[1].Trim();
							curItem.Country			= newCity[2].Trim();
						}
					}
					catch
					{

					}
					// After the dialog the current view is redrawn; no new request is started
					// here.
					SetViewType(ViewType);
					this.Activate();
					return;
				}
				// Passing null makes the handler reuse curItem instead of reading a list event.
				LocationsList_ListItemSelected(this, null);
				Utility.AddMenuHack(this);
				return;
			}
			// With no pending open, the view that was showing before the request is drawn again.
			SetViewType(ViewType);
			Utility.AddMenuHack(this);
			this.Activate();
		}

		/// <summary>
		/// Redraws the view before showing the image so the dialog opens over a complete screen;
		/// when no image came back, only the redraw happens.
		/// </summary>
		private		void		ProxyControl_ProxyRequestCompleted_RadarImage(object sender)
		{
			WeatherProxyServer proxyServer				= (WeatherProxyServer)ProxyControl.ProxyServer;
			HideAll();
			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl						= null;

			proxyServer.ProcessResponse();
			SetViewType(ViewType);

			if (proxyServer.Item.RadarImage != null)
			{
				ShowRadarImage(proxyServer.Item.RadarImage);
			}
		}

		/// <summary>
		/// The picker opens only with more than one resort, and through vType so MainForm_Closing
		/// returns to this view and applies the choice. With zero or one resort the current view is
		/// simply redrawn.
		/// </summary>
		private		void		ProxyControl_ProxyRequestCompleted_ResortList(object sender)
		{
			WeatherProxyServer proxyServer	= (WeatherProxyServer)ProxyControl.ProxyServer;
			HideAll();
			Controls.Remove(ProxyControl);
			ProxyControl.Dispose();
			ProxyControl						= null;

			proxyServer.ProcessResponse();
			if (proxyServer.ResortList.Count > 1)
			{
				resortListHdlr.InitializeItems(proxyServer.ResortList);
				this.vType							= ViewTypes.SkiResortList;
				Utility.AddMenuHack(this);
			}
			else
			{
				SetViewType(ViewType);
			}
		}

		/// <summary>
		/// IDs given to TuxedoCommandBarItem; CommandBar_CommandBarItemClicked sends each ID to the
		/// matching menu handler.
		/// </summary>
		private const int		CMDBAR_PAGEONE		= 1;
		private const int		CMDBAR_UPDATE		= 2;
		private const int		CMDBAR_NEWLOCATION	= 3;
		private const int		CMDBAR_SETTINGS		= 4;
		private const int		CMDBAR_BACK			= 5;
		private const int		CMDBAR_RADAR		= 6;
		private const int		CMDBAR_MARINE		= 7;

		/// <summary>
		/// Focus moves to the command bar first so key navigation continues from the bar after the
		/// action.
		/// </summary>
		private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
		{
			if (this.ActiveControl != this.CommandBar)
			{
				this.ActiveControl	= this.CommandBar;
			}
			switch (e.Item.ID)
			{
				case CMDBAR_PAGEONE: menuPageOne_Click(this, null); break;
				case CMDBAR_UPDATE: menuUpdate_Click(this, null); break;
				case CMDBAR_NEWLOCATION: menuNewLocation_Click(this, null); break;
				case CMDBAR_SETTINGS: menuExpressSettings_Click(this, null); break;
				case CMDBAR_RADAR: menuItemRadar_Click(this, null); break;
				case CMDBAR_MARINE: menuItemMarine_Click(this, null); break;
				case CMDBAR_BACK: menuItemBack_Click(this, null); break;
			}
		}

		/// <summary>
		/// The popup opens only when the hold landed on an item and no request is running.
		/// </summary>
		private void LocationsList_ListItemTapNHold(object sender, RenderedListEventArgs e)
		{
			if (ProxyControl != null) 
			{
				return;
			}
			if (e.Item != null)
			{
				ShowMenu(e.pt);
			}
		}

		/// <summary>
		/// A click outside the list's items closes the popup.
		/// </summary>
		void LocationsList_CustomFormClickedNC(object sender)
		{
			CloseMenu();
		}

		/// <summary>
		/// Opens a location; a null event reuses curItem. Without cached data it asks to fetch: ski
		/// locations fetch their resort list, others refresh with a pending open. With data, ski
		/// locations show their report and others the forecast.
		/// </summary>
		private		void		LocationsList_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			if (ProxyControl != null)
			{
				return;
			}
			if (e != null)
			{
				curItem					= e.Item as LocationItem;
			}
			if (curItem == null)
			{
				this.Activate();
				return;
			}

			if (!curItem.CacheAvailable)
			{
				string message				= Strings.NoData1;
				message						+= curItem.LocationDesc;
				message						+= Strings.NoData2;
				DialogResult result			= MessageBox.Show(message, string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Yes)
				{
					if (curItem.LocType == LocationItem.LocationTypeEnum.Ski)
					{
						GetSkiResortList(curItem);
					}
					else
					{
						processActionOnComplete	= true;
						HandleUpdate(curItem);
					}
				}
				return;
			}

			if (curItem.LocType == LocationItem.LocationTypeEnum.Ski)
			{
				SkiReportDetailControl.LocationItem	= curItem;
				this.vType								= ViewTypes.SkiReportDetail;
			}
			else
			{
				// Each opening starts the forecast in seven-day mode with the marine menu text
				// reset.
				menuItemMarine.Text 					= Strings.MarineForecast;
				ForecastControl.DisplayMarineForecast	= false;
				ForecastControl.LocationItem			= curItem;
				this.vType								= ViewTypes.LocationForecast;
			}
		}

		/// <summary>
		/// Chooses the next view from the type of the selected forecast entry; each is entered
		/// through vType so Back returns to the forecast.
		/// </summary>
		private		void		ForecastControl_ForecastItemSelected(object sender, ForecastEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			if (e.Item is WeaCurrentLocation)
			{
				airportListHdlr.Location		= curItem;
				AirportLocationList.Reset();
				this.vType						= ViewTypes.Current;
			}
			else if (e.Item is WeaForecastItem)
			{
				ItemDetailControl.Item			= e.Item;
				// The entry's Date text is parsed as "MM/dd/yy". If curItem has detailed periods
				// for that day, the two-day list opens at that weekday; otherwise the single-entry
				// detail view opens.
				DateTime forecastDate			= Utility.ParseDateTime((e.Item as WeaForecastItem).Date, "MM/dd/yy");
				if (curItem.HasForecastDetails(forecastDate))
				{
					twodayListHdlr.Location			= curItem;
					TwoDayDetailedList.Reset();
					twodayListHdlr.SetDayOfWeekIndex((e.Item as WeaForecastItem).DayOfWeek);
					this.vType						= ViewTypes.Location2Day;
				}
				else
				{
					ItemDetailControl.Item = e.Item;
					this.vType = ViewTypes.ForecastDetail;
				}
			}
			else if (e.Item is WeaMarineForecastItem)
			{
				ItemDetailControl.Item = e.Item;
				this.vType = ViewTypes.MarineDetail;
			}
			else if (e.SelectedIndex == -1)
			{
				this.vType						= ViewTypes.AlertDetail;
				WeatherAlertList.LocationItem	= curItem;
			}
		}

		/// <summary>
		/// Same effect as the radar menu item.
		/// </summary>
		private		void		ForecastControl_RadarSelected(object sender)
		{
			menuItemRadar_Click(this, null);
		}

		/// <summary>
		/// Shows curItem's alerts, as the forecast control's index -1 selection does.
		/// </summary>
		private		void		ForecastControlP_AlertSelected(object sender)
		{
			this.vType						= ViewTypes.AlertDetail;
			WeatherAlertList.LocationItem	= curItem;
		}

		/// <summary>
		/// Picking a resort closes, which MainForm_Closing turns into a return to the previous view
		/// with the resort applied.
		/// </summary>
		private		void		SkiResortList_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			this.Close();
		}

		private		void		menuAbout_Click(object sender, System.EventArgs e)
		{
			Helper.ShowPexAboutForm(this);
		}

		/// <summary>
		/// The settings dialog is modal. Units are compared before and after, and a change
		/// refreshes every location; toolbar visibility applies at once.
		/// </summary>
		private		void		menuExpressSettings_Click(object sender, System.EventArgs e)
		{
			string currentUnits			= ExpressSettings.DefaultUnits;
			PEXShared.Forms.Helper.ShowPexSettingsForm(this);
			this.CommandBar.Visible				= ExpressSettings.ShowToolbar;
			if (!ExpressSettings.DefaultUnits.Equals(currentUnits))
			{
				HandleUpdate(null);
			}
		}

		/// <summary>
		/// Setting ViewType directly, not through vType, makes MainForm_Closing take the exit
		/// branch and ReturnType report PageOne. It is ignored during a request.
		/// </summary>
		private		void		menuPageOne_Click(object sender, System.EventArgs e)
		{
			if (ProxyControl != null) 
			{
				return;
			}
			ViewType	= ViewTypes.PageOne;
			Close();
		}

		/// <summary>
		/// Back is just Close; MainForm_Closing decides whether to pop a view or really close.
		/// </summary>
		private		void		menuItemBack_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// In a location view only that location is refreshed; in the list every location is.
		/// </summary>
		private		void		menuUpdate_Click(object sender, System.EventArgs e)
		{
			if (ViewType != ViewTypes.Locations)
			{
				menuUpdateLocation_Click(this, null);
			}
			else
			{
				HandleUpdate(null);
			}
		}

		/// <summary>
		/// In the list view, or with no current location, the selected row is refreshed; otherwise
		/// curItem, the location on screen. No pending open is set, so the same view is redrawn
		/// afterwards.
		/// </summary>
		private		void		menuUpdateLocation_Click(object sender, System.EventArgs e)
		{
			if (curItem == null || ViewType == ViewTypes.Locations)
			{
				curItem					= locationsListHdlr.GetSelectedItem() as LocationItem;
			}
			if (curItem != null)
			{
				HandleUpdate(curItem);
			}
		}

		private		void		menuNewLocation_Click(object sender, System.EventArgs e)
		{
			if (ProxyControl != null) 
			{
				return;
			}
			NewLocationForm newLocationForm			= new NewLocationForm(this, null);
			// Real locations exclude the ad row; the first location added is prefilled with the
			// settings' postal code.
			int numItems							= locationsListHdlr.GetNumItems() - ((locationsListHdlr.ShowAd()) ? 1 : 0);
			if (numItems == 0)
			{
				newLocationForm.Item.PostalCode			= ExpressSettings.ZIP;
			}
			if (newLocationForm.ShowDialog() == DialogResult.OK)
			{
				// AddItem returns the cache index; the list row is one higher when an ad row
				// leads, so cache index 2 becomes row 3.
				int selectedLocation					= WeatherCache.Instance.AddItem(newLocationForm.Item);
				if (locationsListHdlr.ShowAd())
				{
					selectedLocation++;
				}
				locationsListHdlr.SetSelectedIndex(selectedLocation);
				LocationsList.EnsureSelectedItemVisible();
				UpdateMenuItemsState();
				UpdateAdBanner(AdsBanner.Visible);
				// A new ski location fetches its resort list at once, which may open the picker.
				if (newLocationForm.Item.LocType == LocationItem.LocationTypeEnum.Ski)
				{
					GetSkiResortList(newLocationForm.Item);
				}
			}
			this.Activate();
		}


		private		void		menuEditLocation_Click(object sender, System.EventArgs e)
		{
			if (ProxyControl != null) 
			{
				return;
			}
			// Editing always targets the selected list row, replacing curItem with it.
			curItem						= locationsListHdlr.GetSelectedItem() as LocationItem;
			if (curItem != null)
			{
				NewLocationForm					newLocationForm			= new NewLocationForm(this, curItem);
				if (newLocationForm.ShowDialog() == DialogResult.OK)
				{
					// The edited values are copied into the existing item, so list and cache keep
					// the same object; SetDirty flags the cache as changed.
					curItem.Copy(newLocationForm.Item);
					WeatherCache.Instance.SetDirty();
					LocationsList.Invalidate();

					// A ski location then refetches its resort list, as GetSkiResortList does.
					if (curItem.LocType == LocationItem.LocationTypeEnum.Ski)
					{
						WeatherProxyServer proxyServer		= new WeatherProxyServer(WeatherProxyServer.RequestEnum.SkiLocations);
						if (proxyServer != null)
						{
							proxyServer.Item					= curItem;
							HideAll();
							ProxyControl						= new ProxyServerProgressControl(this, proxyServer);
							if (ProxyControl != null)
							{
								ProxyControl.ProxyRequestCompleted			+= new PEXShared.Server.ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_ResortList);
								ProxyControl.Dock							= DockStyle.Bottom;
								this.Controls.Add(ProxyControl);
							}
							SetViewType(ViewType);
						}
					}
				}
				this.Activate();
			}
		}


		private		void		menuDeleteLocation_Click(object sender, System.EventArgs e)
		{
			// Deletes only after Yes; the list and menu state are refreshed only when the handler
			// reports a deletion.
			DialogResult result		= MessageBox.Show(Strings.ConfirmDelete, string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (result != DialogResult.Yes)
			{
				return;
			}

			if (locationsListHdlr.DeleteSelectedItem())
			{
				LocationsList.EnsureSelectedItemVisible();
				UpdateMenuItemsState();
			}
		}

		/// <summary>
		/// Wired to double-click and to the picker's OK item; both close, which returns to the
		/// previous view with the resort applied.
		/// </summary>
		private		void		SkiResortList_DoubleClick(object sender, System.EventArgs e)
		{
			this.Close();
		}


		/// <summary>
		/// Uses the selected location when no location is current; the image appears after the
		/// request completes.
		/// </summary>
		private		void		menuItemRadar_Click(object sender, System.EventArgs e)
		{
			if (ProxyControl != null) 
			{
				return;
			}
			if (curItem == null)
			{
				curItem						= locationsListHdlr.GetSelectedItem() as LocationItem;
			}
			if (curItem == null)
			{
				return;
			}

			WeatherProxyServer proxyServer		= new WeatherProxyServer(WeatherProxyServer.RequestEnum.Radar);
			if (proxyServer != null)
			{
				proxyServer.Item					= curItem;
				HideAll();
				ProxyControl						= new ProxyServerProgressControl(this, proxyServer);
				if (ProxyControl != null)
				{
					ProxyControl.ProxyRequestCompleted			+= new PEXShared.Server.ProxyRequestCompleted(ProxyControl_ProxyRequestCompleted_RadarImage);
					ProxyControl.Dock							= DockStyle.Bottom;
					this.Controls.Add(ProxyControl);
				}
				SetViewType(ViewType);
			}
		}

		/// <summary>
		/// Shares what the current view shows through the common service; without the service it
		/// does nothing.
		/// </summary>
		private		void		menuShare_Click(object sender, System.EventArgs e)
		{
			IProvideCommonService svc		= Utility.CommonService;
			if (svc != null)
			{
				// Defaults are a single forecast item with no content. Alerts share as a list, the
				// ski report shares its report, list views share their selected row, and the
				// forecast shares its selected object or alerts when the alert row (-1) is
				// selected.
				LocationItem.CacheTypeEnum	cacheType			= LocationItem.CacheTypeEnum.FORECAST;
				ShareContext			context				= ShareContext.Item;
				object					content				= null;

				switch (ViewType)
				{
					case ViewTypes.AlertDetail:
						cacheType							= LocationItem.CacheTypeEnum.ALERT;
						context								= ShareContext.List;
						break;

					case ViewTypes.SkiReportDetail:
						cacheType							= LocationItem.CacheTypeEnum.SKI_RPT;
						break;

					case ViewTypes.Current:
						content								= airportListHdlr.GetSelectedItem();
						break;

					case ViewTypes.Location2Day:
						content								= twodayListHdlr.GetSelectedItem();
						break;

					case ViewTypes.ForecastDetail:
					case ViewTypes.MarineDetail:
						content								= ItemDetailControl.Item;
						break;
						
					case ViewTypes.LocationForecast:
						if (ForecastControl.GetSelectedIndex() == -1)
						{
							cacheType							= LocationItem.CacheTypeEnum.ALERT;
						}
						else
						{
							content								= ForecastControl.GetSelectedObject();
						}
						break;
				}
				// When no specific content was chosen but a non-forecast cache type was, the first
				// entry of curItem's cache of that type is shared. The forecast default passes
				// content as it is, possibly null.
				if (content == null && cacheType != LocationItem.CacheTypeEnum.FORECAST)
				{
					System.Collections.IEnumerator enm	= curItem.GetEnumerator(cacheType);
					enm.MoveNext();
					content								= enm.Current;
				}
				svc.ShareContent(this, context, content);
			}
		}

		private		void		menuHelp_Click(object sender, System.EventArgs e)
		{
			// Opens the same help page set as HelpURL in the constructor.
			Utility.ShowHelp("weather.htm");
		}

		private		void		menuWeatherAlerts_Click(object sender, System.EventArgs e)
		{
			// Falls back to the selected location; the alerts view opens only when alerts exist,
			// otherwise a message is shown.
			if (curItem == null)
			{
				curItem						= locationsListHdlr.GetSelectedItem() as LocationItem;
			}
			if (curItem != null)
			{
				if (curItem.AlertsAvailable)
				{
					this.vType						= ViewTypes.AlertDetail;
					WeatherAlertList.LocationItem	= curItem;
				}
				else
				{
					MessageBox.Show(Strings.NoAlerts, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
			}
		}

		private		void		menuItemMarine_Click(object sender, System.EventArgs e)
		{
			// Flips the mode and passes the item again so the control reloads. The label always
			// names the other mode, so it reads seven-day while marine is shown.
			ForecastControl.DisplayMarineForecast			= !ForecastControl.DisplayMarineForecast;
			ForecastControl.LocationItem					= curItem;
			if (ForecastControl.DisplayMarineForecast)
			{
				menuItemMarine.Text								= Strings.SevenDay;
			}
			else
			{
				menuItemMarine.Text								= Strings.Marine;
			}
			// handle command bar marine button
			for (int index = 0; index < CommandBar.Count; index++)
			{
				TuxedoCommandBarItem item				= CommandBar.GetItem(index);
				if (item.ID == CMDBAR_MARINE) 
				{
					item.Text								= menuItemMarine.Text;
					ForecastControl.Invalidate();
					CommandBar.Invalidate();
					break;
				}
			}
		}


		/// <summary>
		/// Each arrow first goes to ActiveControl; only when it cannot move further does focus hop
		/// among the content control, AdsBanner and CommandBar. Up from content goes to the ticker
		/// if visible, else the command bar; from the ticker to the command bar or content; from
		/// the command bar back to content.
		/// </summary>
		private void HandleKeys(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up)
			{
				bool bRet = ActiveControl.MoveUp();
				if (bRet == false) 
				{
					if (ActiveControl == CommandBar) 
					{
						if (ForecastControl.Visible) 
						{
							this.ActiveControl						= ForecastControl;
							ForecastControl.SetSelectedIndexToEnd();
						}
						else
						{
							SetActiveControlByViewType(false);
						}
					}
					else if (this.ActiveControl == AdsBanner) 
					{
						if (this.CommandBar.Visible) 
						{
							this.ActiveControl					= this.CommandBar;
						}
						else 
						{
							SetActiveControlByViewType(false);
						}
					}
					else 
					{
						if (AdsBanner.Visible) 
						{
							this.ActiveControl					= AdsBanner;
						}
						else 
						{
							this.ActiveControl					= this.CommandBar;
						}
					}
				}
			}
			else if (e.KeyCode == Keys.Down)
			{
				// Down runs the other way: ticker to content, command bar to ticker or content,
				// content to command bar, then the ticker; with neither visible, focus stays.
				bool bRet = ActiveControl.MoveDown();
				if (bRet == false) 
				{
					if (ActiveControl == AdsBanner) 
					{
						if (ForecastControl.Visible) 
						{
							this.ActiveControl				= ForecastControl;
							ForecastControl.SetSelectedIndexToStart();
						}
						else
						{
							SetActiveControlByViewType(true);
						}
					}
					else if (this.ActiveControl == CommandBar) 
					{
						if (this.AdsBanner.Visible) 
						{
							this.ActiveControl					= AdsBanner;
						}
						else 
						{
							SetActiveControlByViewType(true);
						}
					}
					else 
					{
						if (this.CommandBar.Visible) 
						{
							this.ActiveControl					= this.CommandBar;
						}
						else 
						{
							if (AdsBanner.Visible) 
							{
								this.ActiveControl					= AdsBanner;
							}
						}
					}
				}
			}
			else if (e.KeyCode == Keys.Left)
			{
				// Left and Right wrap between content and the command bar, landing at its end or
				// start. In the popup menu they close it, and Left on the ticker goes nowhere.
				bool bRet = ActiveControl.MoveLeft(false);
				if (bRet == false) 
				{
					if (ActiveControl == CommandBar) 
					{
						if (ForecastControl.Visible) 
						{
							this.ActiveControl						= ForecastControl;
							ForecastControl.SetSelectedIndexToEnd();
						}
						else
						{
							SetActiveControlByViewType(false);
						}
					}
					else if (this.ActiveControl == rlMenu)
					{
						CloseMenu();
					}
					else if (this.ActiveControl != AdsBanner) 
					{
						if (this.CommandBar.Visible) 
						{
							this.ActiveControl					= this.CommandBar;
							CommandBar.SetSelectedIndexToEnd();
						}
						else
						{
							if (ForecastControl.Visible)
							{
								this.ActiveControl						= ForecastControl;
								ForecastControl.SetSelectedIndexToEnd();
							}
							else
							{
								SetActiveControlByViewType(false);
							}
						}
					}
				}
			}
			else if (e.KeyCode == Keys.Right)
			{
				bool bRet = ActiveControl.MoveRight(false);
				if (bRet == false) 
				{
					if (ActiveControl == CommandBar) 
					{
						if (ForecastControl.Visible) 
						{
							this.ActiveControl						= ForecastControl;
							ForecastControl.SetSelectedIndexToStart();
						}
						else
						{
							SetActiveControlByViewType(true);
						}
					}
					else if (this.ActiveControl == rlMenu)
					{
						CloseMenu();
					}
					else 
					{
						if (CommandBar.Visible)
						{
							this.ActiveControl						= CommandBar;
							CommandBar.SetSelectedIndexToStart();
						}
						else 
						{
							if (ForecastControl.Visible) 
							{
								this.ActiveControl						= ForecastControl;
								ForecastControl.SetSelectedIndexToStart();
							}
							else
							{
								SetActiveControlByViewType(true);
							}
						}
					}

				}
			}
			else if (e.KeyCode == Keys.Return)
			{
				// Return triggers the focused control's action; any other key goes to its
				// HandleKey.
				ActiveControl.Action();
			}
			else 
			{
				ActiveControl.HandleKey(e);
			}
		}
 
		/// <summary>
		/// Same fallback as Left and Right in HandleKeys but calls MoveLeft and MoveRight with
		/// true, with no special case for the popup or the ticker.
		/// </summary>
		private void HandleRockerKeys(Keys KeyCode)
		{
			if (KeyCode == Keys.Left)
			{
				bool bRet = ActiveControl.MoveLeft(true);
				if (bRet == false) 
				{
					if (ActiveControl == CommandBar) 
					{
						if (ForecastControl.Visible) 
						{
							this.ActiveControl						= ForecastControl;
							ForecastControl.SetSelectedIndexToEnd();
						}
						else
						{
							SetActiveControlByViewType(false);
						}
					}
					else 
					{
						if (this.CommandBar.Visible) 
						{
							this.ActiveControl					= this.CommandBar;
							CommandBar.SetSelectedIndexToEnd();
						}
						else
						{
							if (ForecastControl.Visible)
							{
								this.ActiveControl						= ForecastControl;
								ForecastControl.SetSelectedIndexToEnd();
							}
							else
							{
								SetActiveControlByViewType(false);
							}
						}
					}
				}
			}
			else if (KeyCode == Keys.Right)
			{
				bool bRet = ActiveControl.MoveRight(true);
				if (bRet == false)
				{
					if (ActiveControl == CommandBar)
					{
						if (ForecastControl.Visible)
						{
							this.ActiveControl = ForecastControl;
							ForecastControl.SetSelectedIndexToStart();
						}
						else
						{
							SetActiveControlByViewType(true);
						}
					}
					else
					{
						if (CommandBar.Visible)
						{
							this.ActiveControl = CommandBar;
							CommandBar.SetSelectedIndexToStart();
						}
						else
						{
							if (ForecastControl.Visible)
							{
								this.ActiveControl = ForecastControl;
								ForecastControl.SetSelectedIndexToStart();
							}
							else
							{
								SetActiveControlByViewType(true);
							}
						}
					}

				}
			}
		}

		/// <summary>
		/// Repaints every visible control after the focus change so each draws with the new focus.
		/// </summary>
		private		void		OnCustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
		{
			this.ActiveControl		= e.Item;
			InvalidateAll();
		}

		/// <summary>
		/// Rebuilds the ticker list with a status line first, then banner ads; it does nothing when
		/// banner ads are turned off in settings.
		/// </summary>
		private void UpdateAdBanner(bool bShow)
		{
			if (!ExpressSettings.ShowBannerAds)
			{
				return;
			}
			List<ISupportGetTickerText> adList				= new List<ISupportGetTickerText>();
			AdvertisingItem adItem							= new AdvertisingItem();
            AdvertisingCache.ResetBannerAds();
			// No real location, an empty list or only the ad row, gives the add-location prompt.
			// Never updated (MinValue) gives the update prompt. Otherwise the last update shows as
			// month/day and zero-padded 12-hour time with AM or PM.
			if (locationsListHdlr.GetNumItems() == 0 || (locationsListHdlr.ShowAd() && locationsListHdlr.GetNumItems() == 1))
			{
				adItem.adText	= Strings.ClickAdText;
			}
			else
			{
				DateTime lastUpdateTime					= WeatherCache.Instance.DateLastUpdated;
				if (lastUpdateTime.Equals(DateTime.MinValue))
				{
					adItem.adText							= Strings.UpdateToGetLastest;
				}
				else
				{
					adItem.adText							= string.Format(Strings.WeatherUpdatedFormat, WeatherCache.Instance.DateLastUpdated.ToString("M/d, hh:mm tt"));
				}
			}
			adList.Add(adItem);
			// ResetBannerAds above restarts the sequence, so every banner ad is appended once
			// until GetNextBannerAd returns null.
			while ((adItem = AdvertisingCache.GetNextBannerAd()) != null)
			{
				adList.Add(adItem);
			}
			// The ticker is used only when there is at least one banner ad besides the status
			// line; bShow then decides whether it is visible.
			if (adList.Count > 1)
			{
				AdsBanner.LoadMessageList(adList, true);
				AdsBanner.Start();
				this.AdsBanner.Visible						= bShow;
			}
            else
            {
                this.AdsBanner.Visible = false;
            }
		}

		/// <summary>
		/// An item asking for more closes the form with ViewType Extras, so ReturnType sends the
		/// caller to Extras; otherwise focus returns here.
		/// </summary>
		private		void		AdsBanner_EventTickerClicked(object sender, object key)
		{
			AdvertisingItem advItem					= key as AdvertisingItem;
			if (advItem != null)
			{
				bool	viewMore				= false;
				advItem.Action(out viewMore);
				if (viewMore)
				{
					this.ViewType						= ViewTypes.Extras;
					this.Close();
				}
				else
				{
					this.Activate();
				}
			}
		}

		/// <summary>
		/// Counts an impression each time the ticker shows an ad.
		/// </summary>
		private		void		AdsBanner_EventTickerChanged(object sender, object key)
		{
			AdvertisingItem advItem					= key as AdvertisingItem;
			if (advItem != null)
			{
				advItem.Impression();
			}
		}

		/// <summary>
		/// Places the three-item popup next to the tap point, clamped to the client area and above
		/// the command bar.
		/// </summary>
		private void ShowMenu(Point pt)
		{
			PopupMenuHandler handler				= new PopupMenuHandler();
			int width								= 0;
			// The temporary control only supplies Graphics for measuring; the width is the update
			// text's width plus 10 pixels.
			using (Control dummyControl 			= new Control())
			{
				Graphics g							= dummyControl.CreateGraphics();
				SizeF sizef							= g.MeasureString(Strings.UpdateLocation, Constants.FontNormal);
				width								= (int)sizef.Width + 10;
				handler.AddItem(Strings.EditLocation);
				handler.AddItem(Strings.UpdateLocation);
				handler.AddItem(Strings.DeleteLocation);
				g.Dispose();
			}
			int height							= handler.GetTotalHeight() + 2;
			int nTop 							= LocationsList.Location.Y + pt.Y;
			// With CommandBar.Top 260, height 62, the list at Y 0 and a tap at Y 230, 292 exceeds
			// 260, so nTop becomes 196; negative results are raised to 0.
			if (nTop + height > this.CommandBar.Top)
			{
				nTop							= this.CommandBar.Top - height - 2;
			}
			if (nTop < 0)
			{
				nTop							= 0;
			}

			int nLeft							= pt.X;
			if (nLeft < ClientRectangle.X)
			{
				nLeft							= ClientRectangle.X;
			}
			// A menu that would overflow on the right is moved left so it ends 4 pixels before the
			// right edge.
			if (nLeft + width > ClientRectangle.Width)
			{
				nLeft							= ClientRectangle.Right - width - 4;
			}
			// Separators and scrolling are switched off for this small fixed menu.
			bool autoScroll						= false;
			handler.DrawItemSeparators			= autoScroll;
			rlMenu.Location						= new Point(nLeft, nTop);
			rlMenu.SupportRenderedListHandler	= handler;
			rlMenu.Size							= new Size(width, height);
			rlMenu.AutoScroll					= autoScroll;
			rlMenu.SupportScrolling				= autoScroll;
			this.ActiveControl					= rlMenu;
			rlMenu.Show();
			this.Invalidate();
		}

		/// <summary>
		/// Focus returns to the locations list so keys reach it again.
		/// </summary>
		private void CloseMenu()
		{
			this.ActiveControl					= LocationsList;
			rlMenu.Visible						= false;

		}
		/// <summary>
		/// Indices follow the AddItem order in ShowMenu: 0 edit, 1 update, 2 delete. The menu
		/// closes first so focus is back on the list before any dialog.
		/// </summary>
		private void rlMenu_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			CloseMenu();
			if (e.Item != null)
			{
				switch (e.SelectedIndex)
				{
					case 0:
						menuEditLocation_Click(this, null);
						break;
					case 1:
						menuUpdateLocation_Click(this, null);
						break;
					case 2:
						menuDeleteLocation_Click(this, null);
						break;
				}
			}
		}

        	/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Four main menus: mainMenuWeather for the list, viewMenu for the forecast, two-day, ski
        /// and alert views, viewMenu2 for the current and detail views, resortListMenu for the
        /// picker; SetViewType switches among them.
        /// </summary>
        private MainMenu mainMenuWeather;
        private MenuItem menuUpdate;
        private MenuItem menuMainPageOne;
        private MenuItem menuNewLocation;
        private MenuItem menuItem3;
        private MenuItem menuUpdateLocation;
        private MenuItem menuEditLocation;
        private MenuItem menuDeleteLocation;
        private MenuItem menuItem7;
        private MenuItem menuPageOne;
        private MenuItem menuExpressSettings;
        private MenuItem menuAbout;
        private MenuItem menuHelp;
        private TuxedoCommandBar CommandBar;
        private RenderedListControl LocationsList;
        private RenderedListControl TwoDayDetailedList;
        private MainMenu viewMenu;
        private MenuItem menuItemBack2;
        private MenuItem menuItemViewContents;
        private MenuItem menuItemRadar;
        private MenuItem menuWeatherAlerts;
        private MenuItem menuItem8;
        private MenuItem menuItemPageOne;
        private RenderedListControl AirportLocationList;
        private MainMenu viewMenu2;
        private MenuItem menuItem2PageOne;
        private RenderedListControl SkiResortList;
        private Weather.Controls.WeatherWatchControl WeatherAlertList;
        private Weather.Controls.SkiReportControl SkiReportDetailControl;
        private Weather.Controls.WeaItemDetailControl ItemDetailControl;
        private MainMenu resortListMenu;
        private MenuItem menuItemOK;
        private MenuItem menuItemBack;
        /// <summary>
        /// The ticker docked at the top that UpdateAdBanner loads with the status line and banner
        /// ads.
        /// </summary>
        private VerticalTickerControl AdsBanner;
		private RenderedListControl rlAd;
        private Weather.Controls.ForecastControl ForecastControl;
        private MenuItem menuItemMarine;
        /// <summary>
        /// The popup menu for a held location; ShowMenu positions it and supplies its handler.
        /// </summary>
        private RenderedListControl rlMenu;
        private MenuItem menuItemUpdate;
        private MenuItem menuItem2;
        /// <summary>
        /// menuShare sits in viewMenu's submenu and menuShare2 in viewMenu2; both call
        /// menuShare_Click.
        /// </summary>
        private MenuItem menuShare;
        private MenuItem menuShare2;

		/// <summary>
		/// Every content control is docked Fill and starts hidden, so SetViewType decides which one
		/// shows. KeyPreview lets the form's key handlers run first. Both Back items share
		/// menuItemBack_Click, the three Page One items share menuPageOne_Click, and the picker's
		/// OK reuses SkiResortList_DoubleClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenuWeather = new System.Windows.Forms.MainMenu();
			this.menuUpdate = new System.Windows.Forms.MenuItem();
			this.menuMainPageOne = new System.Windows.Forms.MenuItem();
			this.menuNewLocation = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuUpdateLocation = new System.Windows.Forms.MenuItem();
			this.menuEditLocation = new System.Windows.Forms.MenuItem();
			this.menuDeleteLocation = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuPageOne = new System.Windows.Forms.MenuItem();
			this.menuExpressSettings = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.CommandBar = new PEXShared.Controls.TuxedoCommandBar();
			this.rlMenu = new PEXShared.Controls.RenderedListControl();
			this.ForecastControl = new Weather.Controls.ForecastControl();
			this.SkiReportDetailControl = new Weather.Controls.SkiReportControl();
			this.WeatherAlertList = new Weather.Controls.WeatherWatchControl();
			this.SkiResortList = new PEXShared.Controls.RenderedListControl();
			this.AirportLocationList = new PEXShared.Controls.RenderedListControl();
			this.TwoDayDetailedList = new PEXShared.Controls.RenderedListControl();
			this.LocationsList = new PEXShared.Controls.RenderedListControl();
			this.ItemDetailControl = new Weather.Controls.WeaItemDetailControl();
			this.AdsBanner = new PEXShared.Controls.VerticalTickerControl();
			this.rlAd = new PEXShared.Controls.RenderedListControl();
			this.viewMenu = new System.Windows.Forms.MainMenu();
			this.menuItemBack2 = new System.Windows.Forms.MenuItem();
			this.menuItemViewContents = new System.Windows.Forms.MenuItem();
			this.menuItemRadar = new System.Windows.Forms.MenuItem();
			this.menuItemMarine = new System.Windows.Forms.MenuItem();
			this.menuWeatherAlerts = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemPageOne = new System.Windows.Forms.MenuItem();
			this.viewMenu2 = new System.Windows.Forms.MainMenu();
			this.menuItemBack = new System.Windows.Forms.MenuItem();
			this.menuItem2PageOne = new System.Windows.Forms.MenuItem();
			this.resortListMenu = new System.Windows.Forms.MainMenu();
			this.menuItemOK = new System.Windows.Forms.MenuItem();
			this.menuItemUpdate = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuShare = new System.Windows.Forms.MenuItem();
			this.menuShare2 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenuWeather
			// 
			this.mainMenuWeather.MenuItems.Add(this.menuUpdate);
			this.mainMenuWeather.MenuItems.Add(this.menuMainPageOne);
			// 
			// menuUpdate
			// 
			this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
			// 
			// menuMainPageOne
			// 
			this.menuMainPageOne.MenuItems.Add(this.menuNewLocation);
			this.menuMainPageOne.MenuItems.Add(this.menuItem3);
			this.menuMainPageOne.MenuItems.Add(this.menuUpdateLocation);
			this.menuMainPageOne.MenuItems.Add(this.menuEditLocation);
			this.menuMainPageOne.MenuItems.Add(this.menuDeleteLocation);
			this.menuMainPageOne.MenuItems.Add(this.menuItem7);
			this.menuMainPageOne.MenuItems.Add(this.menuPageOne);
			this.menuMainPageOne.MenuItems.Add(this.menuExpressSettings);
			this.menuMainPageOne.MenuItems.Add(this.menuAbout);
			this.menuMainPageOne.MenuItems.Add(this.menuHelp);
			// 
			// menuNewLocation
			// 
			this.menuNewLocation.Click += new System.EventHandler(this.menuNewLocation_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// menuUpdateLocation
			// 
			this.menuUpdateLocation.Click += new System.EventHandler(this.menuUpdateLocation_Click);
			// 
			// menuEditLocation
			// 
			this.menuEditLocation.Click += new System.EventHandler(this.menuEditLocation_Click);
			// 
			// menuDeleteLocation
			// 
			this.menuDeleteLocation.Click += new System.EventHandler(this.menuDeleteLocation_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuPageOne
			// 
			this.menuPageOne.Click += new System.EventHandler(this.menuPageOne_Click);
			// 
			// menuExpressSettings
			// 
			this.menuExpressSettings.Click += new System.EventHandler(this.menuExpressSettings_Click);
			// 
			// menuAbout
			// 
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
			// 
			// CommandBar
			// 
			this.CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CommandBar.Name = "CommandBar";
			this.CommandBar.TabIndex = 3;
			this.Controls.Add(this.rlMenu);
			this.Controls.Add(this.ForecastControl);
			this.Controls.Add(this.SkiReportDetailControl);
			this.Controls.Add(this.WeatherAlertList);
			this.Controls.Add(this.SkiResortList);
			this.Controls.Add(this.AirportLocationList);
			this.Controls.Add(this.TwoDayDetailedList);
			this.Controls.Add(this.LocationsList);
			this.Controls.Add(this.ItemDetailControl);
			this.Controls.Add(this.rlAd);
			this.Controls.Add(this.AdsBanner);
			// 
			// rlMenu
			// 
			this.rlMenu.Visible = false;
			this.rlMenu.Name = "rlMenu";
			this.rlMenu.TabIndex = 14;
			// 
			// ForecastControl
			// 
			this.ForecastControl.Visible = false;
			this.ForecastControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ForecastControl.Name = "ForecastControl";
			this.ForecastControl.TabIndex = 13;
			// 
			// SkiReportDetailControl
			// 
			this.SkiReportDetailControl.Visible = false;
			this.SkiReportDetailControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SkiReportDetailControl.Name = "SkiReportDetailControl";
			this.SkiReportDetailControl.TabIndex = 11;
			// 
			// WeatherAlertList
			// 
			this.WeatherAlertList.Visible = false;
			this.WeatherAlertList.AutoScroll = true;
			this.WeatherAlertList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.WeatherAlertList.Name = "WeatherAlertList";
			this.WeatherAlertList.TabIndex = 10;
			// 
			// SkiResortList
			// 
			this.SkiResortList.Visible = false;
			this.SkiResortList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SkiResortList.Name = "SkiResortList";
			this.SkiResortList.TabIndex = 9;
			this.SkiResortList.DoubleClick += new System.EventHandler(this.SkiResortList_DoubleClick);
			// 
			// AirportLocationList
			// 
			this.AirportLocationList.Visible = false;
			this.AirportLocationList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.AirportLocationList.Name = "AirportLocationList";
			this.AirportLocationList.TabIndex = 6;
			// 
			// TwoDayDetailedList
			// 
			this.TwoDayDetailedList.Visible = false;
			this.TwoDayDetailedList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TwoDayDetailedList.Name = "TwoDayDetailedList";
			this.TwoDayDetailedList.TabIndex = 3;
			// 
			// LocationsList
			// 
			this.LocationsList.Visible = false;
			this.LocationsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LocationsList.Name = "LocationsList";
			this.LocationsList.TabIndex = 1;
			// 
			// ItemDetailControl
			// 
			this.ItemDetailControl.Visible = false;
			this.ItemDetailControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ItemDetailControl.Name = "ItemDetailControl";
			this.ItemDetailControl.TabIndex = 12;
			// 
			// rlAd
			// 
			this.rlAd.Visible = false;
			this.rlAd.Dock = System.Windows.Forms.DockStyle.Top;
			this.rlAd.Name = "rlAd";
			this.rlAd.TabIndex = 1;
			// 
			// AdsBanner
			// 
			this.AdsBanner.Visible = false;
			this.AdsBanner.Dock = System.Windows.Forms.DockStyle.Top;
			this.AdsBanner.Name = "AdsBanner";
			this.AdsBanner.TabIndex = 0;
			// 
			// viewMenu
			// 
			this.viewMenu.MenuItems.Add(this.menuItemBack2);
			this.viewMenu.MenuItems.Add(this.menuItemViewContents);
			// 
			// menuItemBack2
			// 
			this.menuItemBack2.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItemViewContents
			// 
			this.menuItemViewContents.MenuItems.Add(this.menuItemUpdate);
			this.menuItemViewContents.MenuItems.Add(this.menuItem2);
			this.menuItemViewContents.MenuItems.Add(this.menuItemRadar);
			this.menuItemViewContents.MenuItems.Add(this.menuItemMarine);
			this.menuItemViewContents.MenuItems.Add(this.menuWeatherAlerts);
			this.menuItemViewContents.MenuItems.Add(this.menuShare);
			this.menuItemViewContents.MenuItems.Add(this.menuItem8);
			this.menuItemViewContents.MenuItems.Add(this.menuItemPageOne);
			// 
			// menuItemRadar
			// 
			this.menuItemRadar.Click += new System.EventHandler(this.menuItemRadar_Click);
			// 
			// menuItemMarine
			// 
			this.menuItemMarine.Click += new System.EventHandler(this.menuItemMarine_Click);
			// 
			// menuWeatherAlerts
			// 
			this.menuWeatherAlerts.Click += new System.EventHandler(this.menuWeatherAlerts_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "-";
			// 
			// menuItemPageOne
			// 
			this.menuItemPageOne.Click += new System.EventHandler(this.menuPageOne_Click);
			// 
			// viewMenu2
			// 
			this.viewMenu2.MenuItems.Add(this.menuItemBack);
			this.viewMenu2.MenuItems.Add(this.menuItem2PageOne);
			this.viewMenu2.MenuItems.Add(this.menuShare2);
			// 
			// menuItemBack
			// 
			this.menuItemBack.Click += new System.EventHandler(this.menuItemBack_Click);
			// 
			// menuItem2PageOne
			// 
			this.menuItem2PageOne.Click += new System.EventHandler(this.menuPageOne_Click);
			// 
			// resortListMenu
			// 
			this.resortListMenu.MenuItems.Add(this.menuItemOK);
			// 
			// menuItemOK
			// 
			this.menuItemOK.Click += new System.EventHandler(this.SkiResortList_DoubleClick);
			// 
			// menuItemUpdate
			// 
			this.menuItemUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// menuShare, menuShare2
			// 
			this.menuShare.Text = "Share";
			this.menuShare.Click += new System.EventHandler(this.menuShare_Click);
			this.menuShare2.Text = "Share";
			this.menuShare2.Click += new System.EventHandler(this.menuShare_Click);
			// 
			// MainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.CommandBar);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.ResumeLayout(false);

		}



		#endregion Windows Form Designer generated code

        

	}
}
