/*
 * Builds the application-selector pane. It shows a grid of up to eighteen application buttons read
 * from the cached menu table, and each button raises a pane-change request tagged with the current
 * full-pane or current-pane mode. The same form also supplies the handler lists for the system
 * setup tree, the software version dialog and the chart image progress dialog. Many setup actions
 * follow one pattern: a handler stores a pending value in a field and shows an OK/Cancel message,
 * and the response callback then applies the value, often followed by a restart, or restores the
 * control. The chart image copy runs on a thread-pool thread and marshals progress and messages
 * back to the UI thread through the active pane, using an interlocked counter to detect a copy
 * that is already running.
 */
using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Configuration;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using Microsoft.Win32;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Toolkit;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.DataCommon;
using Torrimex.Navsuite.Data.LocalData;
using Torrimex.Navsuite.Data.GlobalData;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Applications.Entertainment;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.Applications.Dialog.SetUp.CMapImageUpdater;
using Torrimex.Navsuite.Common.DateTimeProvider;
using Torrimex.Navsuite.HardwareServiceInterface;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.ServerStatusTracking;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.DatabaseServer;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.EventMediatorInterface;
using Torrimex.Navsuite.CMapHelper;
using Torrimex.Navsuite.MSIMetaData;
using Torrimex.Navsuite.OfflineHandling;
using Torrimex.Navsuite.LogicalDiskHelpers;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.SharedLocalModules.AIS;
using Torrimex.Navsuite.ChannelManager;
using Torrimex.Navsuite.SimNetInterface;
using Torrimex.Cip.RemotingInterfaces;
using Torrimex.Navsuite.Northstar6000iImport;
using Torrimex.Navsuite.DeviceManagement;
using ButtonState = Torrimex.Navsuite.Common.UI.ButtonState;

namespace Torrimex.Navsuite.Applications.Dialog
{
	/// <summary>
	/// Sealed pane form built on ButtonMatrixPaneForm, from which it inherits _buttonLayout,
	/// _currentTheme, pnlPane, the dialog open/close calls and the ShowMessage family used
	/// throughout. The constructor subscribes to the event mediator, and Dispose unsubscribes, so
	/// the attributed handler below only runs between those two points.
	/// </summary>
	public sealed class AppSelectorPaneForm : ButtonMatrixPaneForm
    {
		#region Fields And Propeties

        /// <summary>
        /// Path to images for menu icons
        /// </summary>
        private const string MENU_ICON_LOCATION = ".ApplicationIcons.120X120_";        
        /// <summary>
        /// Raised only by _devDataButton_StateChanged, with this form as sender and null EventArgs,
        /// and only when at least one subscriber is attached.
        /// </summary>
        public event System.EventHandler ShowDevelopmentData;
        /// <summary>
        /// Number of application buttons
        /// </summary>
        const int NUM_APPLICATIONS = 18;

	    /// <summary>
		/// The maximum number of application buttons in a column
		/// </summary>
        const int MAX_NUM_IN_COLUMN = 6;

        /// <summary>
        /// The DialogPanel containing the button menu.
        /// </summary>
        private DialogPanel pnlButtons = new DialogPanel();
        /// <summary>
        /// The DialogPanel containing the background of the window.
        /// </summary>
        private DialogPanel pnlBackground = new DialogPanel();
        /// <summary>
        /// The MultiButtons in the window.
        /// </summary>
        private MultiButton[] _buttons = new MultiButton[NUM_APPLICATIONS];
        /// <summary>
        /// The size of the application buttons.
        /// </summary>
		private Size _applicationButtonSize = Size.Empty;
        /// <summary>
        /// The vertical spacing between the application buttons.
        /// </summary>
        private int _applicationButtonVerticalSpacing = -1;

        /// <summary>
        /// A string containing the base path to images for icons
        /// </summary>
        private string _iconPathBase;

        /// <summary>
        /// The alarm button (laptop demo only)
        /// </summary>
        private MultiButton _alarmButton;

        /// <summary>
        /// The volume slider (laptop demo only)
        /// </summary>
        private NavSlider _volumeSlider;

        public NavTextBoxGrid2Dialog _dialogEntertainmentStorageLocation;

        /// <summary>
        /// This form never creates the busy dialog; it only disposes it. InstallMsi and
        /// InstallSpecialUpgrade dispose it and clear the field in their finally blocks when it is
        /// set and not yet disposed.
        /// </summary>
        public NavBusyDialog _dialogBusy;

        /// <summary>
        /// Shared data-source manager singleton, captured in the constructor. Every data-source
        /// handler in the setup tree forwards the selected value to it, as do the automatic, local
        /// and global reset actions.
        /// </summary>
        private SimnetKeypadManager _dataSources;

        /// <summary>
        /// Installer package path chosen by DoUpgradeSoftware and read by PatchSoftware once the
        /// user confirms. It keeps its value between upgrade attempts.
        /// </summary>
        private string _MsiPath;
        /// <summary>
        /// Path of the standalone upgrade executable, set only when no installer package is found
        /// in the drive root. PatchSoftware runs it only when no file exists at _MsiPath.
        /// </summary>
        private string _SpecialUpgradePath;

        private string _PortableDriveMusic = string.Empty;
        private string _PortableDriveVideo = string.Empty;
        private string _PortableDriveRoot = string.Empty;
        private MusicLibrary _dsPortable = new MusicLibrary();
        private MusicLibrary _dsMusicLibrary = new MusicLibrary();
        private MusicLibrary _dsVideoLibrary = new MusicLibrary();

        private System.ComponentModel.Container components;

        /// <summary>
        /// Top menu state
        /// </summary>
        private string _topMenuState = string.Empty;

        /// <summary>
        /// Holds either "FullPane" or "CurrentPane". ToggleChangePaneMode switches it,
        /// button_StateChanged appends it to every pane-change request, and
        /// SetApplicationAvailability restricts buttons only in "CurrentPane" mode.
        /// </summary>
        private string _changePaneMode = "FullPane";
        public string ChangePaneMode
        {
            get { return _changePaneMode; }
            set { _changePaneMode = value; }
        }

        /// <summary>
        /// Panes currently on screen, set through the write-only CurrentPanes property.
        /// SetApplicationAvailability iterates this array in current-pane mode, so it must be
        /// assigned before that mode is used.
        /// </summary>
        private PaneBaseControl[] _currentPanes;
        public PaneBaseControl[] CurrentPanes
        {
            set { _currentPanes = value; }
        }

        /// <summary>
        /// The pane that currently has focus, set through the write-only ActivePane property.
        /// SetApplicationAvailability leaves it out of the conflict check, and every chart-copy
        /// display method uses it to marshal calls onto the UI thread, so it must be set before
        /// either runs.
        /// </summary>
        private PaneBaseControl _activePane;
        public PaneBaseControl ActivePane
        {
            set { _activePane = value; }
        }

        /// <summary>
        /// The ButtonGrid layout array
        /// </summary>
        private HybridDictionary _buttonApplications = new HybridDictionary(NUM_APPLICATIONS);

        /// <summary>
        /// True only while the topmost dialog is a SystemSetupDialog. CloseSystemSetupDialog checks
        /// this so that its CloseDialog call never closes some other dialog.
        /// </summary>
        public bool SystemSetupDialogOpen
        {
            get { return (this.TopDialog is SystemSetupDialog); }
        }

        /// <summary>
        /// Created on first access through editMediaController, which also routes the controller's
        /// message and busy-pane events to this form. _remoteHardware_ShowCopyPercentage reads this
        /// backing field directly, so it depends on that property having run at least once.
        /// </summary>
        private EditLibraryController _EditLibraryController;
        public EditLibraryController editMediaController
        {
            get
            {
                if (_EditLibraryController == null)
                {
                    _EditLibraryController = new EditLibraryController(this);
                    _EditLibraryController.ShowMessage += new ShowMessageDelegate(_EditLibraryController_ShowMessage);
                    _EditLibraryController.ShowBusyPane += new ShowBusyPaneDelegate(_EditLibraryController_ShowBusyPane);
                }
                return _EditLibraryController;
            }
        }

        /// <summary>
        /// The setup helpers from here on share one pattern. The getter builds the helper once,
        /// wires its DialogClosed event to DialogClosed, which closes the top dialog, hooks any
        /// message or busy-pane events to this form, and then returns the cached instance.
        /// </summary>
        private TimeZoneSetup _timeZoneSetup;
        public TimeZoneSetup timeZoneSetup
        {
            get
            {
                if (_timeZoneSetup == null)
                {
                    _timeZoneSetup = new TimeZoneSetup();
                    _timeZoneSetup.ShowMessage += new ShowMessageDelegate(_EditLibraryController_ShowMessage);
                    _timeZoneSetup.DialogClosed += new DialogClosedDelegate(DialogClosed);
                }
                return _timeZoneSetup;
            }
        }
        
        private KeypadControllerSetup _keypadControllerSetup;
        public KeypadControllerSetup KeypadControllerSetup
        {
            get
            {
                if (_keypadControllerSetup == null)
                {
                    _keypadControllerSetup = new KeypadControllerSetup();
                    _keypadControllerSetup.DialogClosed += new DialogClosedDelegate(DialogClosed);
                }
                return _keypadControllerSetup;
            }
        }

        /// <summary>
        /// This setter, like those on the helpers below, replaces the cached instance without
        /// subscribing to its events. Only an instance built by the getter is wired to this form.
        /// </summary>
        private EntertainmentSetup _entertainmentSetup;
        public EntertainmentSetup entertainmentSetup
        {
            get
            {
                if (_entertainmentSetup == null)
                {
                    _entertainmentSetup = new EntertainmentSetup();
                    _entertainmentSetup.DialogClosed += new DialogClosedDelegate(DialogClosed);
                }
                return _entertainmentSetup;
            }
            set { _entertainmentSetup = value; }
        }

        
        private RadarSetup _radarSetup;
        public RadarSetup radarSetup
        {
            get
            {
                if (_radarSetup == null)
                {
                    _radarSetup = new RadarSetup();
                    _radarSetup.DialogClosed += new DialogClosedDelegate(DialogClosed);
                }
                return _radarSetup;
            }
            set { _radarSetup = value; }
        }

        /// <summary>
        /// Besides close and message events, this helper reports busy-pane requests and copy
        /// percentages. The percentages are written onto the library controller's busy dialog.
        /// </summary>
        private RemoteHardwareUpgrade _remoteHardware;
        public RemoteHardwareUpgrade remoteHardware
        {
            get
            {
                if (_remoteHardware == null)
                {
                    _remoteHardware = new RemoteHardwareUpgrade();
                    _remoteHardware.ShowMessage += new ShowMessageDelegate(_EditLibraryController_ShowMessage);
                    _remoteHardware.DialogClosed += new DialogClosedDelegate(DialogClosed);
                    _remoteHardware.ShowBusyPane += new ShowBusyPaneDelegate(_EditLibraryController_ShowBusyPane);
                    _remoteHardware.ShowCopyPercentage += new ShowCopyPercentageDelegate(_remoteHardware_ShowCopyPercentage);
                 }
                return _remoteHardware;
            }
            set { _remoteHardware = value; }
        }
        
        private NMEASetup _NmeaSetup;
        public NMEASetup NmeaSetup
        {
            get
            {
                if (_NmeaSetup == null)
                {
                    _NmeaSetup = new NMEASetup();
                    _NmeaSetup.DialogClosed += new DialogClosedDelegate(DialogClosed);
                }
                return _NmeaSetup;
            }
            set { _NmeaSetup = value; }
        }

        /// <summary>
        /// Backing field for _setupDelegates. Its getter also turns the helper's DialogOpen
        /// requests into OpenDialog calls and shows a warning when the safe depth is set below the
        /// draft. Most setup-tree handlers are methods on this object, so GetTreeDelegates creates
        /// it if it does not yet exist.
        /// </summary>
        Setup setupDelegates;
        public Setup _setupDelegates
        {
            get
            {
                if (setupDelegates == null)
                {    
                    setupDelegates = new Setup();
                    setupDelegates.DialogClosed += new DialogClosedDelegate(DialogClosed);
                    setupDelegates.DialogOpen += setupDelegates_DialogOpen;
                    setupDelegates.SafeDepthLessThanDraft += setupDelegates_SafeDepthLessThanDraft;
                }
                return setupDelegates;
            }

            set { setupDelegates = value; }
        }

        /// <summary>
        /// Forwards the setup helper's request to open a dialog to this form's OpenDialog, using
        /// the key the helper supplies.
        /// </summary>
        void setupDelegates_DialogOpen(object sender, DialogOpenEventArgs e)
        {
            this.OpenDialog(e.DialogKey);
        }

        /// <summary>
        /// dialog object
        /// </summary>
        private Torrimex.Navsuite.Common.UI.NavScrollingGridDialog _dialogSoftwareVersion;
        
        /// <summary>
        /// dialog object
        /// </summary>
        public Torrimex.Navsuite.Common.UI.NavScrollingGridDialog DialogSoftwareVersion
        {
            // Built once, with a fixed key text and a translated title. RefreshTheme reapplies the
            // theme and grid font to it, and the software version methods clear and refill its
            // grid before each display.
            get
            {
                if (_dialogSoftwareVersion == null)
                {
                    _dialogSoftwareVersion = new NavScrollingGridDialog("Software Version Information");
                    _dialogSoftwareVersion.DialogTitle = LT.Get("Software Version Information");
                }
                
                return _dialogSoftwareVersion;
            }
        }

        #endregion

        #region Constructors

		/// <summary>
		/// Parametrless constructor to support designer integration.
		/// </summary>
        public AppSelectorPaneForm()
		{
            // Required designer variable.
            InitializeComponent();

            // the imagebase where we pick up our images
            _iconPathBase = AppSettingsHelper.ImageResourceBasePath;

            // User painting, painting only inside WM_PAINT and double buffering together reduce
            // flicker while the button grid and its background are redrawn.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            // The background panel fills the pane and carries the themed image that RefreshTheme
            // sets. The button panel is docked inside it.
            pnlBackground.BackColor = Color.SteelBlue;
            pnlBackground.Dock = DockStyle.Fill;
            pnlPane.Controls.Add(pnlBackground);

            // The button panel is transparent so the background image shows between the buttons.
            // Its Resize handler is hooked before any buttons exist, so every later size change
            // re-runs the layout.
            pnlButtons.BackColor = Color.Transparent;
            pnlButtons.Dock = DockStyle.Fill;
            pnlButtons.Resize += new EventHandler(pnlButtons_Resize);

            // Three columns of six rows give exactly NUM_APPLICATIONS cells. The array must exist
            // before SetControlSizesAndLocations writes into it, whether that call comes from the
            // constructor or from the Resize handler.
            _buttonLayout = new MultiButton[3, MAX_NUM_IN_COLUMN];

            // Buttons must exist before the layout call below reads them. In USB mode this call
            // also creates the alarm button and the volume slider that the layout positions.
            SetUpApplicationButtons();

            pnlBackground.Controls.Add(pnlButtons);
            // Lays out the grid once using the panel's current size. Later sizes arrive through
            // pnlButtons_Resize.
            SetControlSizesAndLocations();

            _dataSources = SimnetKeypadManager.Instance;

            SetLayoutArrayIndices();

            // The event mediator requires an explicit subscribe
            // call to enable event handling in this class.
            EventMediatorFacade.Subscribe(this);

            // Reading _setupDelegates here creates the Setup helper if needed. Language choices
            // made in the setup tree then reach OnLanguageSelectionChanged, which asks for
            // confirmation before restarting.
            _setupDelegates.LanguageChangedEventHandler += new Setup.LanguageChangedDelegate(OnLanguageSelectionChanged);
        }
        
        #endregion
        
        #region Button Configuration/Event Methods
        
        /// <summary>
		/// Configure application buttons appearance and text
		/// </summary>
        private void SetUpApplicationButtons()
        {

            string bmpFile = null;
            // The returned bitmaps are keyed by their full image paths built from _iconPathBase
            // and MENU_ICON_LOCATION. The per-row ImageFile lookup below builds the same kind of
            // key.
            HybridDictionary icons = GetMenuIcons();

            // Get Button details from database
            MenuData menu = DataCache.Instance.GetDataSet(typeof(MenuData)) as MenuData;
            // Holds the lock on the shared cached MenuData instance while its rows are read, so
            // other code that locks the same instance cannot interleave with this loop.
            lock (menu)
            {
                DataRowCollection rows = menu.Menu.Rows;
                string name;
                // Row i always fills button slot i, so the table needs at least NUM_APPLICATIONS
                // rows. A skipped row leaves a null slot, which keeps its grid cell empty instead
                // of shifting later buttons up.
                for (int i = 0; i < NUM_APPLICATIONS; i++)
                {
                    name = rows[i]["MenuName"].ToString();
                    // Rows whose name starts with "Dummy" are placeholders and produce no button.
                    if (name.StartsWith("Dummy"))
                    {
                        _buttons[i] = null;
                        continue;
                    }

                    // The Weather and Help menu entries never get a button, whatever their Enabled
                    // value.
                    if (name == "_WeatherApplicationName" || name == "_HelpApplicationName")
                    {
                        _buttons[i] = null;
                        continue;
                    }

                    // If we're in USB mode, don't put the USB Video app in the buttons.
                    if (ProductCode.USB == AppSettingsHelper.Product
                        && name == "_USBVideoApplicationName")
                    {
                        _buttons[i] = null;
                        continue;
                    }

                    // Worked example: a Function value of "Xyz|1" gives the caption key
                    // "ApplicationTypeXyz" and the DomainData "ChangePane|Xyz|1". If the row is
                    // enabled, it also gives the dictionary key ApplicationType.Xyz, because the
                    // last two characters are dropped before parsing.
                    string function = rows[i]["Function"].ToString();
                    _buttons[i] = new MultiButton(LT.Get("ApplicationType" + function.Split('|')[0]));

                    // name the buttons for the Name Validation method
                    _buttons[i].Name = "btnApplication" + i.ToString();

                    // assign the button graphics
                    _buttons[i].KeyNormalBackgroundImage = "SelectDialogBtnDefaultActiveUp";
                    _buttons[i].KeyMouseDownBackgroundImage = "SelectDialogBtnDefaultActiveDown";
                    _buttons[i].KeyMouseHoverBackgroundImage = "SelectDialogBtnDefaultSelected";
                    _buttons[i].KeyTextColorEnabled = "BtnTextColorDefaultActive";
                    _buttons[i].KeyTextColorDisabled = "BtnTextColorDefaultInactive";
                    _buttons[i].KeyFontMain = "BtnTextFontMainDefault";
                    _buttons[i].KeyFontValue = "BtnTextFontValueDefault";

                    // Assign DomainData and enable/disable button as necessary
                    _buttons[i].DomainData = "ChangePane|" + function;
                    // Only enabled rows enter _buttonApplications, the map from application type
                    // to button that SetApplicationAvailability toggles. Enum.Parse throws if the
                    // trimmed text is not an ApplicationType name, and HybridDictionary.Add throws
                    // if two enabled rows map to the same type.
                    if (rows[i]["Enabled"].ToString() == "Enabled")
                    {
                        _buttons[i].State = ButtonState.Active;
                        _buttonApplications.Add(Enum.Parse(typeof(ApplicationType), function.Substring(0, function.Length - 2)), _buttons[i]);
                    }
                    else
                    {
                        // A disabled row still gets a visible button, shown inactive. It is never
                        // added to the map, so availability changes never reactivate it.
                        _buttons[i].State = ButtonState.Inactive;
                    }                        

                    // Builds the same path format used as keys by GetMenuIcons. If that file was
                    // not loaded, the HybridDictionary indexer returns null and the button gets no
                    // additional image.
                    bmpFile = _iconPathBase + MENU_ICON_LOCATION + rows[i]["ImageFile"].ToString();
                    if (bmpFile.Length > 0)
                    {
                        _buttons[i].AdditionalImage = (Image)icons[bmpFile];
                    }

                    //trap other button events
                    _buttons[i].StateChanged += new MultiChangedEventHandler(button_StateChanged);
                    // Every application button reports its clicks through button_StateChanged, and
                    // highlight expiry goes to ButtonHighlightExpired.
                    _buttons[i].HighlightExpired += new EventHandler(ButtonHighlightExpired);

                    //add the button to the panel
                    pnlButtons.Controls.Add(_buttons[i]);
                }
            }

            // Everything after this point exists only for the USB product. That product adds an
            // alarm button and a volume slider to the same button panel.
            if (ProductCode.USB != AppSettingsHelper.Product)
            {
                return;
            }

            // Only need for demo of system on laptop
            _alarmButton = new MultiButton(LT.Get("Alarms"));

            // assign the button graphics
            _alarmButton.KeyNormalBackgroundImage = "SelectDialogBtnDefaultActiveUp";
            _alarmButton.KeyMouseDownBackgroundImage = "SelectDialogBtnDefaultActiveDown";
            _alarmButton.KeyMouseHoverBackgroundImage = "SelectDialogBtnDefaultSelected";
            _alarmButton.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            _alarmButton.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            _alarmButton.KeyFontMain = "BtnTextFontMainDefault";
            _alarmButton.KeyFontValue = "BtnTextFontValueDefault";

            // The alarm button publishes an alarm admin event through the mediator instead of
            // requesting a pane change. Its Tag is an empty string.
            _alarmButton.StateChanged += new MultiChangedEventHandler(_alarmButton_StateChanged);
            _alarmButton.Tag = string.Empty;

            pnlButtons.Controls.Add(_alarmButton);

            // The slider starts at the current system volume, over a range of 0.0 to 100.0, and
            // uses the current theme.
            _volumeSlider = new NavSlider(SystemAudio.VolumePercent,
                                            0.0f,
                                            100.0f,
                                            0,
                                            10.0f,
                                            1.0f,
                                            10.0f,
                                            string.Empty,
                                            _currentTheme,
                                            true,
                                            false);

            _volumeSlider.Title = LT.Get("Volume");
            _volumeSlider.UseThemeSize = false;
            // Every slide movement writes the new value straight back to
            // SystemAudio.VolumePercent, with no confirmation step.
            _volumeSlider.ValueChangedSlide += new ValueChangedEventHandler(_volumeSlider_ValueChangedSlide);
            pnlButtons.Controls.Add(_volumeSlider);

        }

        void _volumeSlider_ValueChangedSlide(object sender, ValueChangedEventArgs e)
        {
            SystemAudio.VolumePercent = e.NewValue;
        }
        
        void _minimiseButton_StateChanged(object sender, MultiChangedEventArgs e)
        {
            // A minimise button takes the same path as the setup tree's Minimise entry: close
            // setup, reset the menu, then send "Setup|Minimise".
            MinimiseNavsuite(sender, null);
        }

        void _devDataButton_StateChanged(object sender, MultiChangedEventArgs e)
        {
            // The event is raised only when someone has subscribed, and null is passed as its
            // arguments.
            if (ShowDevelopmentData != null)
            {
                ShowDevelopmentData(this, null);
            }
        }

        /// <summary>
        /// Open the Device spy app
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        void _deviceSpyButton_StateChanged(object sender, MultiChangedEventArgs e)
        {
            // only start app if path is valid
            if (File.Exists(AppSettingsHelper.DeviceSpyPath))
            {
                // The program starts only when the configured executable exists, so a missing or
                // empty path does nothing.
                System.Diagnostics.Process.Start(AppSettingsHelper.DeviceSpyPath);
            }
        }
        
        void _alarmButton_StateChanged(object sender, MultiChangedEventArgs e)
        {
            // Published through the event mediator, so whichever component subscribes to
            // AlarmAdminEventArgs handles the request.
            EventMediatorFacade.Publish(new AlarmAdminEventArgs());
        }

        /// <summary>
		/// Change the theme imagery in succession
		/// </summary>
		protected override void RefreshTheme()
        {
            // The base refresh runs first; then every control this form owns is given the same
            // _currentTheme.
            base.RefreshTheme();

            // change the background
            pnlBackground.BackgroundImage = _currentTheme.GetImage("DialogBkgDefault");

            // change the button imagery
            for (int i = 0; i < _buttons.Length; i++)
            {
                // Null slots left by skipped menu rows are passed over.
                if (_buttons[i] != null)
                {
                    _buttons[i].CurrentTheme = _currentTheme;
                }
            }

            // Only needed for demo on laptop                    
            if (ProductCode.USB == AppSettingsHelper.Product)
            {
                // These two controls exist only in USB mode, which matches where
                // SetUpApplicationButtons creates them.
                _alarmButton.CurrentTheme = _currentTheme;
                _volumeSlider.CurrentTheme = _currentTheme;
            }

            // Reading DialogSoftwareVersion creates the dialog on first use, so it receives the
            // theme and font before it is ever opened.
            DialogSoftwareVersion.CurrentTheme = _currentTheme;
            DialogSoftwareVersion.GridOverrideFont = _currentTheme.GetFont("DialogFieldTitleFont");
        }
        
        /// <summary>
		/// Update the button location and size as the pnlButton container is resized
		/// </summary>
        void pnlButtons_Resize(object sender, EventArgs e)
        {
            // Every resize recomputes all sizes and positions from the new panel size, so the grid
            // always scales with the panel.
            SetControlSizesAndLocations();
        }

        /// <summary>
		/// Get the grid with the size we want
		/// </summary>
        private void SetControlSizesAndLocations()
        {
            // Worked example for an 800x600 panel: buttons are 200x60, the origin is (50,30), the
            // horizontal gap is 50, the vertical gap is 18, and each icon is 48x48 at (6,6) inside
            // its button. Button i sits in column i/6 and row i%6, so button 7 lands at Left
            // 50+1*(200+50)=300 and Top 30+1*(60+18)=108.
            _applicationButtonSize = new Size((int)(pnlButtons.Width * 0.25f), (int)(pnlButtons.Height * 0.1f));
            Point buttonMenuOrigin = new Point((int)(pnlButtons.Width * 0.0625f), (int)(pnlButtons.Height * 0.05f));
            int horizSpacing = (int)(pnlButtons.Width * 0.0625f);
            _applicationButtonVerticalSpacing = (int)(pnlButtons.Height * 0.03f);
            Size buttonImageSize = new Size((int)(_applicationButtonSize.Height * 0.8f), (int)(_applicationButtonSize.Height * 0.8f));
            Point buttonImageTopLeft = new Point((int)(_applicationButtonSize.Height * 0.1f), (int)(_applicationButtonSize.Height * 0.1f));
            float menuTextProportion = 0.7f;

            // mrow runs from 0 to 5 and then wraps into the next column, so the columns fill top
            // to bottom, left to right.
            int mrow = 0, mcol = 0;
            for (int i = 0; i < NUM_APPLICATIONS; i++)
            {
                // Null slots are stored as well, so _buttonLayout keeps an empty cell wherever a
                // row was skipped.
                _buttonLayout[mcol, mrow] = _buttons[i];

                if (_buttons[i] != null)
                {
				_buttons[i].Size = _applicationButtonSize;
                    _buttons[i].ButtonTextPosition = new Point(-1, -1);
                _buttons[i].ButtonTextOverrideProportion = menuTextProportion;
                    _buttons[i].ButtonTextOverrideSector = ButtonSector.Bottom;
                    _buttons[i].AdditionalImageSize = buttonImageSize;
                    _buttons[i].AdditionalImageTopLeft = buttonImageTopLeft;

				_buttons[i].Left = buttonMenuOrigin.X + mcol * (_applicationButtonSize.Width + horizSpacing);
				_buttons[i].Top = buttonMenuOrigin.Y + mrow * (_applicationButtonSize.Height + _applicationButtonVerticalSpacing);
                }

                mrow++;
                if (mrow == MAX_NUM_IN_COLUMN)
                {
                    mrow = 0;
                    mcol++;
                }
            }

            // Only needed for demo on laptop
            if (ProductCode.USB != AppSettingsHelper.Product)
                {
                return;
            }

            // USB layout: buttons 12 and 13 move under button 4 in the first column, and button 14
            // moves under button 8 in the second. In the 800x600 example, button 4 spans Top 342
            // to 402, so button 12 goes to Top 420 and button 13 to Top 498. These indices must
            // hold buttons in this mode.
            _buttons[12].Left = _buttons[0].Left;
            _buttons[13].Left = _buttons[0].Left;
            _buttons[14].Left = _buttons[6].Left;
            _buttons[12].Top = _buttons[4].Bottom + _applicationButtonVerticalSpacing;
            _buttons[13].Top = _buttons[12].Bottom + _applicationButtonVerticalSpacing;
            _buttons[14].Top = _buttons[8].Bottom + _applicationButtonVerticalSpacing;

            // The alarm button goes right of button 6, at the top of the third column, and the
            // slider goes right of button 7. In the 800x600 example the alarm lands at (550,30) at
            // full button size, and the slider lands at (550,108), 130 wide and 558-108=450 high,
            // spanning from button 1's top to button 13's bottom.
            _alarmButton.Location = new Point(_buttons[6].Right + horizSpacing, _buttons[6].Top);
            _volumeSlider.Location = new Point(_buttons[7].Right + horizSpacing, _buttons[7].Top);
            _alarmButton.Size = _buttons[0].Size;
            _volumeSlider.Height = _buttons[13].Bottom - _buttons[1].Top;
            _volumeSlider.Width = (int)(_buttons[0].Width * 0.65f);
        }

		/// <summary>
		/// Function to return a collection of images to the button overrides.
		/// </summary>
		/// <returns>Collection of images to offer to button overrides.</returns>
		private HybridDictionary GetMenuIcons()
		{
		    // Returns every bitmap under the icon path prefix, keyed by full path.
		    // SetUpApplicationButtons indexes the result with the same prefix plus each row's
		    // ImageFile.
		    return ImageLoader.IL.GetBitmapsAt(_iconPathBase + MENU_ICON_LOCATION);
		}

        /// <summary>
		/// Send a message to the pane to change the displayed pane based on the button that was activated
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The args defining the event</param>
		private void button_StateChanged(object sender, MultiChangedEventArgs e)
		{
            // A fresh template carries only the DomainData, extended with the pane mode. For
            // example, "ChangePane|Xyz|1" in full-pane mode is forwarded as
            // "ChangePane|Xyz|1|FullPane". QuitNavsuite and MinimiseNavsuite reuse this path with
            // "Setup|Quit" and "Setup|Minimise".
            MultiChangedEventArgs buttonArgs = new MultiChangedEventArgs(new MultiButtonTemplate());
            buttonArgs.EventTemplate.DomainData = e.EventTemplate.DomainData + "|" + _changePaneMode;
            this.FireButtonStateChanged(buttonArgs);
		}

        /// <summary>
        /// Override of the dispose method. Much required as this control has some
        /// non-standard housekeeping requirements.
        /// </summary>
        /// <param name="disposing">State of param on method call.</param>
        protected override void Dispose(bool disposing)
        {
            // The event mediator requires an explicit unsubscribe
            // call to disable event handling in this class.
            EventMediatorFacade.Unsubscribe(this);
            
            // The mediator unsubscribe above runs on both the disposing and the finalizer paths.
            // Designer components are released only when disposing, and the base dispose always
            // runs last.
            if (disposing)
            {
                if ( ( components != null ) )
                {
                    components.Dispose();
                }
            }
            
            base.Dispose( disposing );
        }

			/// <summary>
		/// Required method for Designer support. Must not be modified.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlPane.SuspendLayout();
            this.pnlMenus.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPane
            // 
            this.pnlPane.Name = "pnlPane";
            this.pnlPane.Size = new System.Drawing.Size(800, 600);
            // 
            // pnlMenus
            // 
            this.pnlMenus.Name = "pnlMenus";
            // 
            // AppSelectorPaneForm
            // 
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Name = "ChangePaneDialogPaneForm";
            this._HelpProvider.SetShowHelp(this, false);
            this.Text = "";
            this.pnlPane.ResumeLayout(false);
            this.pnlMenus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    
        /// <summary>
        /// Gets the list of delegates that will be used to handle the menu buttons
        /// </summary>
        public override ArrayList GetApplicationMenuDelegates()
        {
            // The entries are untyped delegates, so only their position identifies them: index 0
            // handles application buttons, index 1 opens system setup and index 2 toggles the pane
            // mode.
            ArrayList buttonDelegates = new ArrayList();
            buttonDelegates.Add(new MultiChangedEventHandler(button_StateChanged));
            buttonDelegates.Add(new MultiChangedEventHandler(GoToSystemSetupPanel));
            buttonDelegates.Add(new MultiChangedEventHandler(ToggleChangePaneMode));
            return buttonDelegates;
    	}

        // Handler for GoToOptions opening.
        private void GoToSystemSetupPanel(object sender, MultiChangedEventArgs e)
        {
            // Each open builds a new setup dialog with the full tree handler list and the current
            // theme, registers it, and then opens it by its key.
            SystemSetupDialog ssd = new SystemSetupDialog(GetTreeDelegates(), this.DialogLocation, _currentTheme);
            this.RegisterDialog(ssd);
            OpenDialog(ssd.Key);
        }

        private void ToggleChangePaneMode(object sender, MultiChangedEventArgs e)
        {
            // Menu events whose DomainData is "OFF" are ignored, so the mode and the buttons stay
            // as they are.
            if (e.EventTemplate.DomainData == "OFF") {return;}
            MultiButton selectButton = (MultiButton)sender;
            MultiButton otherButton;
            // The pressed button's name decides the mode: "btnFullPane" selects full-pane, and any
            // other sender selects current-pane. The partner button is then fetched from the main
            // panel.
            if (selectButton.Name == "btnFullPane")
            {
                otherButton = ApplicationMenu.GetButton("MainPanel", "btnCurrentPane");
                _changePaneMode = "FullPane";
            }
            else
            {
                otherButton = ApplicationMenu.GetButton("MainPanel", "btnFullPane");
                _changePaneMode = "CurrentPane";
            }

            // Availability is recalculated right after the mode changes, so the grid immediately
            // reflects the new restriction or its removal.
            SetApplicationAvailability();

            // Child index 0 marks the pressed button and index 1 marks its partner. Both are
            // redrawn so the pair shows the change at once.
            selectButton.CurrentSelectedChildIndex = 0;
            otherButton.CurrentSelectedChildIndex = 1;            
            selectButton.Refresh();
            otherButton.Refresh();
        }

        public void SetApplicationAvailability()
        {
            // Current-pane mode disables applications that conflict with the other panes still on
            // screen. Full-pane mode simply reactivates every enabled button.
            if (_changePaneMode == "CurrentPane")
            {
                // Check to see if inactive button should be active.
                List<ApplicationType?> paneApps = new List<ApplicationType?>();
                // The loop stops at the first null entry, so panes after a null slot are not
                // considered. The active pane's own application is left out of the list passed on.
                foreach (PaneBaseControl pane in _currentPanes)
                {
                    if (pane == null) { break; }
                    if (pane.PanePosition != _activePane.PanePosition)
                    {
                        paneApps.Add(pane.ApplicationType);
                    }
                }
                // AppLimitController receives the other panes' application types and the enabled
                // types, and returns the types that must not be offered, or null when none are
                // returned.
                ApplicationType[] invalidApps = AppLimitController.GetInvalidApplications(paneApps.ToArray(), _buttonApplications.Keys);
                // Every enabled button is first reset to Active, so no state from an earlier check
                // remains before the invalid ones are switched off.
                foreach (MultiButton button in _buttonApplications.Values)
                {
                    button.State = ButtonState.Active;
                }
                if (invalidApps != null)
                {
                    foreach (ApplicationType app in invalidApps)
                    {
                        MultiButton button = (MultiButton)_buttonApplications[app];
                        // Only buttons that are not already inactive have their state set, so
                        // repeated checks do not rewrite unchanged states.
                        if (button.State != ButtonState.Inactive)
                        {
                            button.State = ButtonState.Inactive;
                        }
                    }
                    return;
                }
            }
            else
            {
                // Ensure that inactive buttons are active again.
                foreach (MultiButton button in _buttonApplications.Values)
                {
                    button.State = ButtonState.Active;
                }
                return;
            }
        }

        private void _setupDelegates_DialogClosed(object sender, DialogClosedEventArgs e)
        {
            CloseDialog();
        }

        /// <summary>
        /// Closes the system setup dialog if it is currently open.
        /// </summary>
        public void CloseSystemSetupDialog()
        {
            // Closes the top dialog only when it is the system setup dialog; otherwise nothing
            // happens.
            if (SystemSetupDialogOpen)
            {
                CloseDialog();
            }
        }

        #endregion
        
        #region Global Setup Event Handling

        // Handler for Quit
        private void QuitNavsuite(object sender, EventArgs e)
        {
            // Quit is sent as an application-menu event with DomainData "Setup|Quit". It travels
            // the same path as a pane change, so the pane-mode suffix is appended to it as well.
            MultiButtonTemplate buttonTemplate = new MultiButtonTemplate();
            buttonTemplate.DomainData = "Setup|Quit";
            MultiChangedEventArgs args = new MultiChangedEventArgs(buttonTemplate);
            button_StateChanged(this, args);
        }

        // Handler for Minimise
        private void MinimiseNavsuite(object sender, EventArgs e)
        {
            // Minimise closes the setup dialog if it is on top and returns the application menu to
            // MainPanel before sending "Setup|Minimise".
            CloseSystemSetupDialog();
            this.ApplicationMenu.SetCurrentPanel("MainPanel");
            MultiButtonTemplate buttonTemplate = new MultiButtonTemplate();
            buttonTemplate.DomainData = "Setup|Minimise";
            MultiChangedEventArgs args = new MultiChangedEventArgs(buttonTemplate);
            button_StateChanged(this, args);
        }

        private ArrayList GetTreeDelegates()
        {
            // Positional list: each entry belongs to one setup tree item in a fixed order, and
            // null marks an item with no handler in this form. Adding or removing an entry shifts
            // every later item, so a change must keep this order. Reading _setupDelegates in the
            // entries below creates the Setup helper if needed.
            ArrayList treeDelegates = new ArrayList();

            //Quit
            treeDelegates.Add(new EventHandler(QuitNavsuite));
            //Minimise
            treeDelegates.Add(new EventHandler(MinimiseNavsuite));
            //Distance (Large)
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.DistanceUnitsLarge_ItemSelected));
            //Distance (Small)
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.DistanceUnitsSmall_ItemSelected));
            //Temperature
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.TemperatureUnits_ItemSelected));
            //Depth
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.DepthUnits_ItemSelected));
            //Speed
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.SpeedUnits_ItemSelected));
            //Liquid Volume
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.LiquidVolumeUnits_ItemSelected));
            //Barometric Pressure
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.PressureUnits_ItemSelected));
            //Simulate
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.SimulateMode_ItemSelected));
            //Simulate Speed
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.SimulateSpeed_Changed));
            //Bearing
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.BearingMode_ItemSelected));
            //Autopilot
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.AutopilotMode_ItemSelected));
            //Manual Variation
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.ManualVariation_Changed));
            // Geodetic Datum
            treeDelegates.Add(null);
            //Waypoint Prompting
            treeDelegates.Add(null);
            //Autopilot Datum
            treeDelegates.Add(null);
            //Synchronise Map with Autopilot
            treeDelegates.Add(null);
            //Clear Route and Mail Report from Autopilot
            treeDelegates.Add(null);
            //Configure Geodetic Datums
            treeDelegates.Add(new EventHandler(LaunchGeodeticDatumList));
            //Populate with New CMap Data
            treeDelegates.Add(null);
            //Update Chart with New Software
            treeDelegates.Add(null);
            //Export Navigation Database
            treeDelegates.Add(null);
            //Import Navigation Database
            treeDelegates.Add(null);
            //Position Format
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.PositionFormat_ItemSelected));
            //Predictor Length
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.PredictorLength_Changed));
            //Look Ahead Distance
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.LookAheadDistance_Changed));
            //Circle Distance
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.CentreCircle_Changed));
            //Angle Delay
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.AngleDelay_Changed));
            //Waypoint Arrival Distance
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.WaypointArrivalDistance_Changed));
            //ERC AutoSmooth
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.EndOfRoute_StateChanged));
            //Launch the C-Map Licenses screen
            treeDelegates.Add(new EventHandler(LaunchCMapLicenses));
            //C-Map Data
            treeDelegates.Add(null);
            //Launch the C-Map DVD Image screen
            treeDelegates.Add(new EventHandler(LaunchCMapDVDImage));
            //Use default Event symbol for marked waypoints
            treeDelegates.Add(new ImageSelectedDelegate(_setupDelegates.DefaultEventMarkIcon_ItemSelected));
            //Use default waypoint symbol for magenta waypoints
            treeDelegates.Add(new ImageSelectedDelegate(_setupDelegates.DefaultWaypointIcon_ItemSelected));
            //Launch Export Data dialog
            treeDelegates.Add(new EventHandler(LaunchExport));
            //Launch Import Data dialog
            treeDelegates.Add(new EventHandler(LaunchImport));
            //Guard Zone Sound Warning Enabled
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.GuardZoneSoundWarning_StateChanged));
            //Guard Zone Highlight Dangers Checkbox
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.GuardZoneHighlightDanger_StateChanged));
            //Guard Zone Angular Width
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.GuardZoneAngle_ItemSelected));
            //Guard Zone Prediction Time
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.GuardZonePredictionTime_Changed));
            //Simulation Mode
            treeDelegates.Add(null);
            //Chart Deep Contour
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.ChartDeepContour_Changed));
            //Restore Alarm Settings
            treeDelegates.Add(null);
            //Restore Vessel Settings
            treeDelegates.Add(null);
            //Record Vessel Tracks
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.RecordVesselTracks_StateChanged));
            //Cross Track Change
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.CrossTrackChange_Changed));
            //Distance to Create Track Point
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.DistanceToCreateTrackPoint_Changed));
            //Maximum Number of Track Points
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.MaxTrackPoints_Changed));
            //Gimballed Antenna
            treeDelegates.Add(null);
            //Heading Line Offset
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.RadarAntennaHeight_Changed));
            //Align Bearing Alignment
            treeDelegates.Add(new EventHandler(LaunchRadarBearingAlignment));
            //Radar range offset
            treeDelegates.Add(new OfflineHandlingNavTextboxContentChangedEventHandler(_setupDelegates.RadarRangeOffset_Changed).EventHandler);
            //Radar open array parking
            treeDelegates.Add(new OfflineHandlingNavTextboxContentChangedEventHandler(_setupDelegates.RadarOpenArrayParking_Changed).EventHandler);
            //Power on action
            treeDelegates.Add(new OfflineHandlingNavListboxItemSelectedEventHandler(_setupDelegates.RadarPowerOnAction_ItemSelected).EventHandler);
            //InstrumentsBarConfiguration
            treeDelegates.Add(null);
            //Calibrate ERC
            treeDelegates.Add(null);
            //Calibrate Tank
            treeDelegates.Add(null);
            //Revert Tank to factory
            treeDelegates.Add(null);
            //Zero Trim
            treeDelegates.Add(null);
            //Bring Trim to Neutral
            treeDelegates.Add(null);
            //Steering Angle
            treeDelegates.Add(null);
            //Reset Steering
            treeDelegates.Add(null);
            //Reset SALK
            treeDelegates.Add(null);
            //Keel Offset
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.KeelOffset_Changed));
            //Water Temperature Offset
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.WaterTemperatureOffset_Changed));
            //Water Temperature Filter
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.WaterTemperatureFilter_Changed));
            //Sounder Speed Offset
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.SounderSpeedOffset_Changed));
            //Sounder Speed Filter
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.SounderSpeedFilter_Changed));
            //Extended chart range
            treeDelegates.Add(null);
            //Independent trends
            treeDelegates.Add(null);
            //Magenta Route for Sailing
            treeDelegates.Add(null);
            //Filter Velocity
            treeDelegates.Add(null);
            //Filter Compass
            treeDelegates.Add(null);
            //Flux Gain
            treeDelegates.Add(null);
            //Depth Minimum Level Indicator
            treeDelegates.Add(null);
            //Depth Maximum Level Indicator 
            treeDelegates.Add(null);
            //Keep Screen Awake while using older TFT screen
            treeDelegates.Add(null);
            //Launch the Application Volume Leveling screen
            treeDelegates.Add(new EventHandler(LaunchApplicationVolumeLeveling));
            //Auto Play CD
            treeDelegates.Add(null);
            //Recording quality
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.RecordCDQuality_ItemSelected));
            //Eject CD when recording finished
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.EjectCD_StateChanged));
            //Launch the Music Library screen
            treeDelegates.Add(new EventHandler(LaunchMusicLibrary));
            //Launch the Video Library screen
            treeDelegates.Add(new EventHandler(LaunchVideoLibrary));
            //Rename Camera
            treeDelegates.Add(new EventHandler(LaunchRenameCamera));
            //Remove Camera
            treeDelegates.Add(new EventHandler(LaunchRemoveCamera));
            //Launch the NMEA output screen
            treeDelegates.Add(new EventHandler(LaunchConfigureNMEAOutput));
            //NMEA Baud Rate
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.NMEABaudRate_ValueChanged));
            //Diagnostics
            treeDelegates.Add(null);
            //Admin PIN
            treeDelegates.Add(null);
            //Installer PIN
            treeDelegates.Add(null);
            //Restore from Backup
            treeDelegates.Add(null);
            //Edit existing pages
            treeDelegates.Add(null);
            //Import Page Layouts
            treeDelegates.Add(new EventHandler(LaunchImportPageLayouts));
            //Export Page Layouts
            treeDelegates.Add(new EventHandler(LaunchExportPageLayouts));
            //Delete Page Layouts
            treeDelegates.Add(new EventHandler(LaunchDeletePageLayouts));
            //Load System Settings
            treeDelegates.Add(new EventHandler(LaunchLoadSystemSettings));
            //Save System Settings
            treeDelegates.Add(new EventHandler(LaunchSaveSystemsettings));
            //Change Master
            treeDelegates.Add(new EventHandler(LaunchChangeMaster));
            //Change Media Storage Location
            treeDelegates.Add(new EventHandler(LaunchChangeMediaStorageLocation));
            //InstallationDisplayControlBar
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(DisplayTopControlBar_StateChanged));
            //Cruising Speed
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.CruisingSpeed_Changed));
            //Vessel Draft
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.Draft_Changed));
            //Chart Safety Contour
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.ChartSafetyContour_Changed));
            //Enabled Sounder Warning
            treeDelegates.Add(null);
            //Language
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.Language_ItemSelected));
            //TimeZone
            treeDelegates.Add(new EventHandler(LaunchTimeZone));
            //Time Format
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.TimeFormat_ItemSelected));
            //KeypadBeeps
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.KeyboardBeeps_StateChanged));
            //Launch the Calibrate Touch Screen screen
            treeDelegates.Add(new EventHandler(LaunchCalibrateTouchScreen));
            //Screen Resolution
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(ScreenResolution_ItemSelected));
            //System Device Name
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(SystemDeviceName_ContentChanged));
            
            //Custom Date
            treeDelegates.Add(null);
            //Decimal Separator
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DecimalSeparator_ItemSelected));
            // A run of null entries keeps the later handlers at their positions. Each one stands
            // for a tree item that has no handler here.
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            treeDelegates.Add(null);
            //Restore Navigation Data
            treeDelegates.Add(new EventHandler(RestoreNavigationData));
            //Restore Local Settings
            treeDelegates.Add(new EventHandler(RestoreLocalSettings));
            //Restore Global Settings
            treeDelegates.Add(new EventHandler(RestoreGlobalSettings));
            //Software Version
            treeDelegates.Add(new EventHandler(ShowSoftwareVersion));
            //Restart Software
            treeDelegates.Add(new EventHandler(DoSoftwareRestart));
            //Upgrade Software
            treeDelegates.Add(new EventHandler(DoUpgradeSoftware));
            //Network Diagnostics
            treeDelegates.Add(new EventHandler(ShowNetworkDiagnostics));
            //Keypad Backlight Level
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.KeypadBacklight_LevelChanged));
            //System Date Format
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.SystemDateFormat_ItemSelected));
            //Radar Information
            treeDelegates.Add(new EventHandler(ShowRadarInformation));
            //Software Version
            treeDelegates.Add(new EventHandler(ShowSoftwareVersion));
            //Launch the Network Module Upgrade User Interface
            treeDelegates.Add(new EventHandler(ShowNetworkModuleUpgradeUI));
            // Another null placeholder that keeps the following Heading Priority handler in its
            // slot.
            treeDelegates.Add(null);
            //Heading Priority
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.HeadingPriority_ItemSelected));
            //Chart Diagnostics
            treeDelegates.Add(new EventHandler(ShowCMapDiagnostics));
            // Synchronise System Time screen
            treeDelegates.Add(new EventHandler(SynchroniseSystemTime));
            // Phantom Loran
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.PhantomLoran_StateChanged));
            // Launch GRI screen
            treeDelegates.Add(new EventHandler(LaunchGroupRepetitionInterval));
            // Time difference setting for Loran C
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.TDs_ItemSelected));
            // Launch Import data dialog
            treeDelegates.Add(new EventHandler(ImportNorthstar));
            // Group Repetition Interval for Loran C
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.gri_ItemSelected));
            // Restore Navigation Data to factory defaults
            treeDelegates.Add(new EventHandler(RestoreNavigationDataFactoryDefaults));
            // Restore Local Data to factory defaults
            treeDelegates.Add(new EventHandler(RestoreLocalDataFactoryDefaults));
            // Restore Global Data to factory defaults
            treeDelegates.Add(new EventHandler(RestoreGlobalDataFactoryDefaults));

            // UX:DIALOG-SETUP-SYSTEM-SENSORS-AIS 
            
            // AIS Enabled
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.AIS_EnabledChanged));
            // AIS Filter By Type
            treeDelegates.Add(new EventHandler(LaunchAISFilterByType));
            // AIS Filter By Distance
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.AIS_FilterByDistanceSelected));
            // AIS Filter By Speed
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.AIS_FilterBySpeedSelected));
            // AIS Show Dangerous Only
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.AIS_ShowDangerousOnlyChanged));
            // AIS Dangerous Vessel Alarm
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.AIS_DangerousVesselAlarmChanged));
            // AIS TCPA Limit
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.AIS_TCPALimitSelected));
            // AIS CPALimit
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.AIS_CPALimitSelected));
            // AIS Range Rings (NavListboxItemSelectedEventHandler)
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.AIS_RangeRingsChanged));
            // AIS ProximityAlarmChanged
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.AIS_ProximityAlarmChanged));
            // AIS Time Based 
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.AIS_ProjectedCourseChanged));
            // AIS Proximity Radius 
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.AIS_ProximityRadiusChanged));
            // AIS Projected Time
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.AIS_ProjectedTimeSelected));
            // AIS Restore to Factory Defaults
            treeDelegates.Add(new EventHandler(_setupDelegates.AIS_RestoreToFactoryDefaults));
            // AIS Simulate Enabled
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.AIS_SimulateEnabledChanged));
            // AIS Vessel last seen
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(_setupDelegates.AIS_IconScreenPersistenceChanged));
            // AIS Lost Vessel alarm 
            treeDelegates.Add(new NavCheckBoxStateChangedEventHandler(_setupDelegates.AIS_LostVesselAlarmChanged));
            
            // Network Keypad Controller Status screen
            treeDelegates.Add(new EventHandler(LaunchKeypadControllerStatus));
            // AIS List Screen
            treeDelegates.Add(new EventHandler(LaunchAISList));
            // AIS Message List Screen
            treeDelegates.Add(new EventHandler(LaunchAISMsgsList));

            // Restart SimNet with Automatic Data Source Selection
            treeDelegates.Add(new EventHandler(DoAutomaticDataSourceSelection));
            
            // Data Source Select Compass
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectCompass));
            // Data Source Select WaterSpeed
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectWaterSpeed));
            // Data Source Select Position
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectPosition));
            // Data Source Select Wind Apparent
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectWindApparent));
            // Data Source Select Wind Calculated
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectWindCalculated));
            // Data Source Select Depth
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectDepth));
            // Data Source Select Temperature
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectTemperature));
            // Data Source Select Environment
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectEnvironment));
            // Data Source Select Distance Log
            treeDelegates.Add(new NavListboxItemSelectedEventHandler(DataSourceSelectDistanceLog));
            // Displau Backlight Level
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.DisplayOneBacklight_LevelChanged));
            // Display2 Backlight Level
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.DisplayTwoBacklight_LevelChanged));
            // AIS OwnVessel MMSI Selected
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(_setupDelegates.AIS_MMSISelected));

            //Launch the Channel Diagnositcs dialog
            treeDelegates.Add(new EventHandler(ShowChannelDiagnostics));

            // Reset Data Sources (Global)
            treeDelegates.Add(new EventHandler(DoGlobalResetDataSourceSelection));
            // Device instance ID is now set in Hardware --> Sensors --> SimNet
            treeDelegates.Add(new NavTextboxContentChangedEventHandler(DoSetSimNetDeviceInstanceID));
            // Reset Data Sources
            treeDelegates.Add(new EventHandler(DoLocalResetDataSourceSelection));
            // Launch the Delete Radar Log File dialog
            treeDelegates.Add(new EventHandler(LaunchRadarDeleteLogFile));

            // The finished list is passed to every new SystemSetupDialog by GoToSystemSetupPanel.
            return treeDelegates;
        }
        #endregion
        private void RestoreNavigationDataFactoryDefaults(object sender, EventArgs args)
        {
            // Navigation and global factory resets run only on the master node. Other nodes get a
            // message whose format receives the formatted data type name and the master node's
            // name.
            if (NodeConfigHelper.Instance.IsMaster)
            {
                RestoreBackupForm.RestoreFactoryDefaults(this, DataType.NavigationData, DialogLocation);
            }
            else
            {
                string notificationMessage = string.Format(LT.Get("ResetFactoryDefaultsMustBePerformedOnMasterNotificationMessageFormatString"),
                                                            RestoreBackupForm.FormatDataType(DataType.NavigationData),
                                                            NodeConfigHelper.Instance.MasterNode);
                string notificationTitle = LT.Get("ResetFactoryDefaultsMustBePerformedOnMasterNotificationTitleFormatString");
                ShowMessageReturn(notificationMessage, notificationTitle);
            }
        }

        private void RestoreLocalDataFactoryDefaults(object sender, EventArgs args)
        {
            // The local data factory reset has no master check and runs on whichever node it is
            // invoked from.
            RestoreBackupForm.RestoreFactoryDefaults(this, DataType.LocalData, DialogLocation);
        }
        private void RestoreGlobalDataFactoryDefaults(object sender, EventArgs args)
        {
            if (NodeConfigHelper.Instance.IsMaster)
            {
                RestoreBackupForm.RestoreFactoryDefaults(this, DataType.GlobalData, DialogLocation);
            }
            else
            {
                string notificationMessage = string.Format(LT.Get("ResetFactoryDefaultsMustBePerformedOnMasterNotificationMessageFormatString"),
                                                            RestoreBackupForm.FormatDataType(DataType.GlobalData),
                                                            NodeConfigHelper.Instance.MasterNode);
                string notificationTitle = LT.Get("ResetFactoryDefaultsMustBePerformedOnMasterNotificationTitleFormatString");
                ShowMessageReturn(notificationMessage, notificationTitle);
            }
        }
        /// <summary>
        /// Drive list captured by ImportNorthstar and read by ConfirmStartImport after the user
        /// answers. Every exit path sets it back to null, so each import starts from a fresh drive
        /// scan.
        /// </summary>
        IList _disks;
        private void ImportNorthstar(object sender, EventArgs args)
        {
            // find any valid 6000i route.
            _disks = RemovableDriveHelper.Instance.RemovableDrives;
            if (_disks.Count == 0)
            {
                ShowMessageReturn(LT.Get("_noRemovableMedia"), LT.Get("Import"));
                _disks = null;
                return;
            }
            // check there is enough space
            long freeSpace = RemovableDriveHelper.Instance.AvailableFreeSpace((string)_disks[0]);
            // Only the first removable drive's free space is compared with the configured low-disk
            // threshold; any other drives are not checked.
            if (freeSpace < AppSettingsHelper.LowDiskSpace)
            {
                ShowMessageReturn(LT.Get("_lowDisk"), LT.Get("Import"));
                _disks = null;
                return;
            }
            // construct discs message
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Joins the drive names with ", " and then removes the final separator. For example,
            // drives "E:\" and "F:\" give "E:\, F:\". The list is non-empty here, so there is
            // always a trailing separator to remove.
            foreach (string disk in _disks)
            {
                sb.Append(disk).Append(", ");
            }
            sb.Length -= 2;
            ShowMessage(string.Format(LT.Get("_importConfirm"), sb),
                        LT.Get("Confirm"),
                        LT.Get("Ok"),
                        LT.Get("Cancel"),
                        new NavMessageResponseDelegate(ConfirmStartImport));
        }
        void ConfirmStartImport(object sender, NavMessageResponseEventArgs args)
        {
            // On confirmation, every valid route or waypoint file found on the saved drives is
            // imported. Each import appends to one shared report, which is shown once at the end.
            if (args.Confirmed)
            {
                // start import
                IList importFiles = ImportWaypointRouteFile.FindValid6000iRouteWaypointFiles(_disks);
                StringBuilder resultReport = new StringBuilder();
                foreach (string importFile in importFiles)
                {
                    ImportWaypointRouteFile.ImportFile(importFile, resultReport);
                }
                string resultString = resultReport.ToString();
                // display report
                ShowReport(resultString, LT.Get("Import Report"));
            }
            _disks = null;
        }
        
        void SynchroniseSystemTime(object sender, EventArgs args)
        {
            // A non-zero UtcError offers the sync prompt, and zero reports that the time is
            // already correct. In the translated prompt each '|' becomes a blank line.
            if (NSDateTime.Instance.UtcError != 0)
            {
                ShowMessageOkCancel(LT.Get("_SystemTimeConfirmation").Replace("|", "\r\n\r\n"), LT.Get("Synchronize System Time"), new NavMessageResponseDelegate(SynchroniseSystemTimeMessage));
            }
            else
            {
                ShowMessageReturn(LT.Get("_SystemTimeCorrectMsg"), LT.Get("Synchronize System Time"));
            }
        }
        void SynchroniseSystemTimeMessage(object sender, NavMessageResponseEventArgs e)
        {
            // After a confirmed sync, the software restarts directly with no second prompt.
            if (e.Confirmed)
            {
                // Adjust the time
                NSDateTime.Instance.Sync();
                // restart GUI
                DoSoftwareRestart();
            }
        }

        /// <summary>
        /// Row key counter for the version grid. ResetSoftwareVersionGrid sets it to 0, and each
        /// added row uses its current value and then increments it, so the keys run "0", "1", "2"
        /// and so on.
        /// </summary>
        int _softwareVersionRowcode = 0;

        /// <summary>
        /// Gets the list of delegates that will be used to handle the software version controls
        /// </summary>
        public ArrayList GetSoftwareVersionDelegates()
        {
            // As with the other delegate lists, only the order identifies each entry: close the
            // dialog, show more detail, return to basic info.
            ArrayList softwareVersionDelegates = new ArrayList();
            softwareVersionDelegates.Add(new MultiChangedEventHandler(DoReturnFromSoftwareVersion));
            softwareVersionDelegates.Add(new MultiChangedEventHandler(DoShowMoreDetail));
            softwareVersionDelegates.Add(new MultiChangedEventHandler(DoReturnFromMoreDetails));
            return softwareVersionDelegates;
        }
        private void DoShowMoreDetail(object sender, MultiChangedEventArgs e)
        {
            // The grid is refilled before MoreInfoPanel is shown, so the detail rows are read
            // fresh on every visit.
            DisplaySoftwareMoreInfo();
            this.DialogSoftwareVersion.DialogMenu.SetCurrentPanel("MoreInfoPanel");
        }
        
        private void DoReturnFromSoftwareVersion(object sender, MultiChangedEventArgs e)
        {
            this.CloseDialog();
        }
        private void DoReturnFromMoreDetails(object sender, MultiChangedEventArgs e)
        {
            // Going back rebuilds the basic rows, because the grid only ever holds one view at a
            // time.
            DisplaySoftwareBasicInfo();
            this.DialogSoftwareVersion.DialogMenu.SetCurrentPanel("MainPanel");
        }

        private void DisplaySoftwareBasicInfo()
        {
            // Rows appear in a fixed order: software version, a FIRMWARE heading, display
            // processor, keypads, the USB I/O versions, and finally the chart database version.
            ResetSoftwareVersionGrid();
           
            // Get Software Version
            string softwareVersion = Environment.GetEnvironmentVariable("RUNTIMEOEMREV", EnvironmentVariableTarget.Machine);
            // The version comes from the machine-level environment variable. If it is missing, the
            // null value is shown as LT.NoValue.
            AddSoftwareVersionRow("SOFTWARE VERSION:", softwareVersion);

            // Set output strings to default text            
            AddSoftwareVersionRow("FIRMWARE:", " ");

            // Get any available CipProxy
            KeypadDescriptor[] keypadDescriptors;
            // These defaults stay LT.NoValue when no hardware controller proxy is available.
            string pcFirmwareVersion = LT.NoValue;
            string pcBootversion = LT.NoValue;
            List<string> keypadVersions = new List<string>();
            CipProxy CipController = HardwareServiceHelper.CipController;
            if (CipController != null)
            {
                CipController.GetPCFirmwareVersion(out pcBootversion, out pcFirmwareVersion);
                keypadDescriptors = CipController.GetKeypads();
                foreach (KeypadDescriptor keypadDescriptor in keypadDescriptors)
                {
                    keypadVersions.Add(keypadDescriptor.FirmwareVersion);
                }
            }
            
            AddSoftwareVersionRow("DISPLAY PROCESSOR:", pcBootversion);

            // Each keypad gets its own row. When there are none, or no controller, one KEYPAD row
            // shows LT.NoValue.
            if (keypadVersions.Count == 0)
            {
                AddSoftwareVersionRow("KEYPAD:", LT.NoValue);
            }
            else
            {
                foreach (string keypadVersion in keypadVersions)
                {
                    AddSoftwareVersionRow("KEYPAD:", keypadVersion);
                }
            }

            // These values stay null if the USB I/O interface throws, and AddSoftwareVersionRow
            // then shows LT.NoValue for each of them.
            string majorVersion = null;
            string dllVersion = null;
            string goldBootVersion = null;
            string bootVersion = null;
            // Both the interface's own exception type and a TypeInitializationException from its
            // singleton's static initialiser are swallowed. Any other exception propagates to the
            // caller.
            try
            {
                // USB I/O Computer
                majorVersion = (new Version((int)Welmelio.Pegasus.PegasusInterface.Instance.Descriptor.version.major, (int)Welmelio.Pegasus.PegasusInterface.Instance.Descriptor.version.minor)).ToString();
                // USB I/O Computer Driver
                dllVersion = Welmelio.Pegasus.PegasusInterface.Instance.DllVersion.ToString();
                // Gold Bootloader
                goldBootVersion = Welmelio.Pegasus.PegasusInterface.Instance.GoldBootloaderVersion.ToString();
                // Bootloader
                bootVersion = Welmelio.Pegasus.PegasusInterface.Instance.BootloaderVersion.ToString();
            }
            catch (Welmelio.Pegasus.PegasusException)
            {
                // Don't care if one is sent
            }
            catch (TypeInitializationException)
            {
            }

            AddSoftwareVersionRow("USB I/O COMPUTER:", majorVersion);
            AddSoftwareVersionRow("USB I/O COMPUTER DRIVER:", dllVersion);
            AddSoftwareVersionRow("GOLD BOOTLOADER:", goldBootVersion);
            AddSoftwareVersionRow("BOOTLOADER:", bootVersion);


            // Chart Database Version
            softwareVersion = CMAPDatabaseHelper.GetDataBaseVersion();
            // The chart database version is read last, so it is the final row of the basic view.
            AddSoftwareVersionRow("CMAP DATABASE:", softwareVersion);
        }

        private void DisplaySoftwareMoreInfo()
        {
            // Detail view: application version, device identity number, the hardware service and
            // every DLL in its folder, then one row per connected module.
            ResetSoftwareVersionGrid();
            
            // Get the main app version
            AddSoftwareVersionRow("APPLICATION:", SoftwareVersionHelper.SoftwareVersion);

            // Device ID
            AddSoftwareVersionRow("UNIQUE ID:", SimNetDllImport.ulGetSimNetIdentityNumber().ToString());

            // get the HardwareService version
            // get the service path from registry
            RegistryKey registryKey;
            // CreateSubKey opens the key if it exists and creates it otherwise, and it needs write
            // access to HKLM. The service name depends on the product code.
            if (ProductCode.USB == AppSettingsHelper.Product)
            {
                registryKey = Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Services\\P38 Hardware Service");
            }
            else
            {
                registryKey =
                    Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Services\\Torrimex Hardware Service");
            }

            string hardwareService = null;
            List<string> hardwareServiceDlls = new List<string>();
            List<string> hardwareServiceDllVer = new List<string>();

            if (registryKey != null)
            {
                // The service executable path comes from ImagePath. Quotes are stripped before the
                // directory is extracted.
                string value = registryKey.GetValue("ImagePath") as string;
                if (!String.IsNullOrEmpty(value))
                {
                    value = value.Replace("\"", "");  // remove any quotes that may be in there from registry entry
                    string path = Path.GetDirectoryName(value);

                    string[] dllpaths = Directory.GetFiles(path, "*.dll");

                    hardwareService = System.Diagnostics.FileVersionInfo.GetVersionInfo(value).FileVersion;

                    foreach (string dll in dllpaths)
                    {
                        string absdll = Path.Combine(path, dll);
                        if (File.Exists(absdll))
                        {
                            System.Diagnostics.FileVersionInfo hardwareServiceDll = System.Diagnostics.FileVersionInfo.GetVersionInfo(absdll);
                            string hardwareServiceDllVerNumber = hardwareServiceDll.FileVersion.Replace(", ", ".");
                            hardwareServiceDlls.Add(Path.GetFileNameWithoutExtension(absdll));
                            hardwareServiceDllVer.Add(hardwareServiceDllVerNumber);
                        }
                    }
                }
                registryKey.Close();
            }
            // Hardware Service
            AddSoftwareVersionRow("HARDWARE SERVICE:", hardwareService);
            for (int i = 0; i < hardwareServiceDlls.Count; i++)
            {
                // DLL names are shown untranslated, through the overload that skips the LT lookup.
                AddSoftwareVersionRow(hardwareServiceDlls[i], hardwareServiceDllVer[i], false);
            }

            // Reading remoteHardware creates the helper if needed. Module rows appear only once
            // its upgrade dialog exists: column 1 supplies the upper-cased title and column 4 the
            // version.
            if (remoteHardware.RemoteUpgradeDialog != null)
            {
                // Get version for all connected modules
                foreach (NavGridRow row in remoteHardware.RemoteUpgradeDialog.GridRows())
                {
                    AddSoftwareVersionRow(row.Cells[1].Text.ToUpper() + ":", row.Cells[4].Text, false);
                }
            }
        }

        private void AddSoftwareVersionRow(string itemTitle, string itemValue)
        {
            // Convenience overload that always translates the title.
            AddSoftwareVersionRow(itemTitle, itemValue, true);
        }

        private void AddSoftwareVersionRow(string itemTitle, string itemValue, bool translateTitle)
        {
            // A null or empty value is shown as LT.NoValue.
            string valueString = string.IsNullOrEmpty(itemValue) ? LT.NoValue : itemValue;

            // A translated title falls back to the raw key when LT returns null or empty.
            // Untranslated titles are used exactly as given.
            if (translateTitle)
            {
                // get the translated key from LT
                string itemKey = LT.Get(itemTitle);
                // if its empty use the original default one
                if (String.IsNullOrEmpty(itemKey))
                {
                    itemKey = itemTitle;
                }
                DialogSoftwareVersion.GridAddRow(_softwareVersionRowcode.ToString(), new string[] { itemKey, valueString }, true);
            }
            else
            {
                DialogSoftwareVersion.GridAddRow(_softwareVersionRowcode.ToString(), new string[] { itemTitle, valueString }, true);
            }
            // The counter advances after every row, so each row gets a distinct key until the next
            // reset.
            _softwareVersionRowcode++;
        }
        /// <summary>
        /// Returns an array with the translated title and NoValue if there is no valueString
        /// </summary>
        /// <param name="leftText"></param>
        /// <param name="rightText"></param>
        /// <returns></returns>
        private string[] FormatStringForMessage(string leftTextKey, string rightText)
        {
            // get the translated key from LT
            string leftText = LT.Get(leftTextKey);

            // if its empty use the original default one
            if (leftText == string.Empty)
            {
                // Unlike AddSoftwareVersionRow, this fallback triggers only on an exact empty
                // string.
                leftText = leftTextKey;
            }

            // The value side uses the same rule as the version grid: null or empty shows
            // LT.NoValue.
            string rightTextRes = string.IsNullOrEmpty(rightText) ? LT.NoValue : rightText;

            return new string[] { leftText, rightTextRes };
        
        }

        /// <summary>
		/// Launch the Software version dialog
		/// </summary>
        private void ShowSoftwareVersion(object sender, EventArgs args)
        {
            // The grid is filled and the panel reset to MainPanel before opening, so a dialog last
            // left on the detail panel reopens on the basic view.
            DisplaySoftwareBasicInfo();
                this.DialogSoftwareVersion.DialogMenu.SetCurrentPanel("MainPanel");
            OpenDialog(DialogSoftwareVersion.Key);
        }
        
        /// <summary>
        /// Cleanup routine
        /// </summary>
        private void ResetSoftwareVersionGrid()
        {
            // Two columns, each taking half the width. The row height is the form height divided
            // by 20, for example 30 for a 600-pixel-high form.
            _softwareVersionRowcode = 0;
            DialogSoftwareVersion.GridDeleteAllRows();
            DialogSoftwareVersion.GridInitialise(2, Height / 20, new float[] { .5f, .5f });
        }
        
        /// <summary>
        /// Provide C-Map diagnostics
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void ShowCMapDiagnostics(object sender, EventArgs args)
        {
            // Each query has its own try block, so one failing property only drops its own line
            // and the rest of the report still appears.
            StringBuilder diagnostics = new StringBuilder();
            bool thisNodeIsMaster = false;

            try
            {
                string server = CMapServicePropertyHelper.LicenseServer;
                // Keeps the label before the first dot; for example "abc.def" becomes "abc". It is
                // then compared with this machine's name ignoring case. If this block throws,
                // thisNodeIsMaster stays false.
                server = server.Split('.')[0];
                thisNodeIsMaster = string.Compare(server, System.Environment.MachineName, true) == 0;
                diagnostics.AppendFormat(LT.Get("_chartServer2"), server,
                                                thisNodeIsMaster ? LT.Get("(This Node)") : string.Empty)
                                                .AppendLine();
            }
            catch
            {
            }
            try
            {
                diagnostics.AppendFormat(LT.Get("_chartServer1"), LT.Get(CMapServicePropertyHelper.IsServerAlive ? "Available" : "Unavailable"))
                                        .AppendLine();
            }
            catch
            {
            }
            try
            {
                diagnostics.AppendFormat(LT.Get("_availableLicenses"), CMapServicePropertyHelper.AvailableLicenses).AppendLine();
            }
            catch
            {
            }
            try
            {
                diagnostics.AppendFormat(LT.Get("_totalLicenses"), CMapServicePropertyHelper.TotalLicenses).AppendLine();
            }
            catch
            {
            }

            // The closing advice depends on whether this node is the license server. Each '|' in
            // the translated text becomes a newline.
            if (!thisNodeIsMaster)
            {
                diagnostics.AppendLine().Append(LT.Get("_alsoCheck1").Replace('|', '\n'));
            }
            else
            {
                diagnostics.AppendLine().Append(LT.Get("_alsoCheck2").Replace('|', '\n'));
            }
                
            ShowMessageReturn(diagnostics.ToString(), LT.Get("Chart Diagnostics"));
        }

        /// <summary>
		/// Launch the Network Module upgrade User Interface
		/// </summary>
        private void ShowNetworkModuleUpgradeUI(object sender, EventArgs args)
        {
            // The module list is refreshed before the dialog opens, so the dialog reflects the
            // modules present right now.
            remoteHardware.DoRefreshList();
            OpenDialog(remoteHardware.RemoteUpgradeDialog.Key);
        }
        
        /// <summary>
        /// Provide network diagnostics
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void ShowNetworkDiagnostics(object sender, EventArgs args)
        {
            System.Net.NetworkInformation.NetworkInterface[] allNics = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            List<string[]> netDiagnostics = new List<string[]>();
            netDiagnostics.Add(FormatStringForMessage("Machine Name:",System.Environment.MachineName));
            netDiagnostics.Add(FormatStringForMessage("Event Mediator Address:",AppSettingsHelper.EventMediatorMulticastAddress.ToString()));
            netDiagnostics.Add(FormatStringForMessage("Network Available:", LT.Get(NetworkAvailabilityHandler.Instance.IsNetworkAvailable  ? "Yes" : "No")));
            
            // Only the adapter whose name equals the configured diagnostics card adds rows. If
            // none matches, only the three general rows are shown.
            foreach (System.Net.NetworkInformation.NetworkInterface nic in allNics)
            {
                if (nic.Name == AppSettingsHelper.NetworkDiagnosticsCard)
                {
                    netDiagnostics.Add(FormatStringForMessage(nic.Name, nic.OperationalStatus.ToString()));

                    System.Net.NetworkInformation.IPInterfaceProperties ipconfig = nic.GetIPProperties();
                    System.Net.NetworkInformation.PhysicalAddress macAddr = nic.GetPhysicalAddress();

                    if (ipconfig != null)
                    {
                        string ipAddress = "";
                        string subnetMask = "";
                        string dhcpServer = "";
                        string gateway = "";
                        string macAddress = "";

                        System.Net.NetworkInformation.UnicastIPAddressInformationCollection addrs = ipconfig.UnicastAddresses;
                        System.Net.NetworkInformation.IPAddressCollection dhcpAddrs = ipconfig.DhcpServerAddresses;
                        System.Net.NetworkInformation.GatewayIPAddressInformationCollection gwAddrs = ipconfig.GatewayAddresses;

                        // Uses the first unicast address and its IPv4 mask. Fields that stay empty
                        // are shown as LT.NoValue by FormatStringForMessage.
                        if (addrs != null && addrs.Count > 0)
                        {
                            ipAddress = addrs[0].Address.ToString();
                            subnetMask = addrs[0].IPv4Mask.ToString();
                        }
                        netDiagnostics.Add(FormatStringForMessage("IP Address:",ipAddress));
                        netDiagnostics.Add(FormatStringForMessage("Subnet:",subnetMask));

                        if (dhcpAddrs != null && dhcpAddrs.Count > 0)
                        {
                            dhcpServer = dhcpAddrs[0].ToString();
                        }
                        netDiagnostics.Add(FormatStringForMessage("DHCP Server:",dhcpServer));

                        if (gwAddrs != null && gwAddrs.Count > 0)
                        {
                            gateway = gwAddrs[0].Address.ToString();
                        }
                        netDiagnostics.Add(FormatStringForMessage("Gateway:",gateway));

                        if (macAddr != null)
                        {
                            byte[] addrBytes = macAddr.GetAddressBytes();
                            // BitConverter writes hyphen-separated hex pairs; for example, bytes
                            // 0x00, 0x1A, 0x2B give "00-1A-2B".
                            macAddress = BitConverter.ToString(addrBytes);
                        }
                        netDiagnostics.Add(FormatStringForMessage("MAC Address:", macAddress));
                    }
                }
            }
            // Uses the same two-column grid geometry as the software version dialog.
            ShowMessageGrid(netDiagnostics, LT.Get("Network Diagnostics"), _currentTheme.GetFont("DialogTitleFont"), 2, Height / 20, new float[] { .5f, .5f });
        }

        /// <summary>
        /// Radar diagostics screen
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void ShowRadarInformation(object sender, EventArgs args)
        {
            // The radar handler's operation time is shown as a single row.
            int magnetronHours = SharedModuleManager.RadarHandler.OperationTime;
       
            List<string[]> netDiagnostics = new List<string[]>();
            netDiagnostics.Add(FormatStringForMessage("Radar magnetron hours:", magnetronHours.ToString()));
            
            ShowMessageGrid(netDiagnostics, LT.Get("Radar Information"), _currentTheme.GetFont("DialogTitleFont"), 2, Height / 20, new float[] { .5f, .5f });
        }
        
        /// <summary>
        /// Restore navigation data from a backup
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void RestoreNavigationData(object sender, EventArgs args)
        {
            // check if this node is master
            if (NodeConfigHelper.Instance.IsMaster)
            {
                RestoreBackupForm.OpenRestoreBackupForm(this, DataType.NavigationData, DialogLocation);
            }
            else
            {
                string notificationMessage = string.Format(LT.Get("_wrtOnlyOnMaster"), NodeConfigHelper.Instance.MasterNode);
                ShowMessageReturn(notificationMessage, LT.Get("_restoreOnMaster"));
            }
        }

        private void RestoreGlobalSettings(object sender, EventArgs args)
        {
            if (NodeConfigHelper.Instance.IsMaster)
            {
                RestoreBackupForm.OpenRestoreBackupForm(this, DataType.GlobalData, DialogLocation);
            }
            else
            {
                string notificationMessage = string.Format(LT.Get("_gsOnlyOnMaster"), NodeConfigHelper.Instance.MasterNode);
                ShowMessageReturn(notificationMessage, LT.Get("_restoreOnMaster"));
            }
        }

        private void RestoreLocalSettings(object sender, EventArgs args)
        {
            // Local settings are restored on whichever node this runs, with no master check.
            RestoreBackupForm.OpenRestoreBackupForm(this, DataType.LocalData, DialogLocation);
        }

        private void LaunchGeodeticDatumList(object sender, EventArgs e)
        {
        }

        private void LaunchCMapLicenses(object sender, EventArgs e)
        {
            // The chart license manager starts only on the master, and only when its configured
            // executable exists. The launch request is published through the mediator with this
            // machine's name.
            if (NodeConfigHelper.Instance.IsMaster)
            {
                if (File.Exists(AppSettingsHelper.ChartManagerPath))
                {
                    EventMediatorFacade.Publish(new ApplicationManagementEventArgs(AppManagementEvent.LaunchApplication, System.Environment.MachineName, "_chartDatabaseUpdate"));
                }
            }
            else
            {
                ShowMessageReturn(LT.Get("_chartMgrOnMasterOnly") + "\n" + NodeConfigHelper.Instance.MasterNode, LT.Get("C-Map Chart Manager"));
            }
        }

        /// <summary>
        /// Registered through this attribute and reached only while the constructor's mediator
        /// subscription is active. Events other than LaunchApplication are ignored.
        /// </summary>
        [Torrimex.Navsuite.EventMediatorInterface.EventHandlerAttribute(typeof(ApplicationManagementEventArgs), true)]
        private void OnApplicationManagement(AppManagementEvent ev, params object[] obj)
        {
            if (AppManagementEvent.LaunchApplication == ev)
            {
                    // close the current dialog so we can see the Dialog Box
                    CloseSystemSetupDialog();
            }
        }
		
        private void LaunchCMapData(object sender, EventArgs e)
        {
        }

        private void LaunchExport(object sender, EventArgs e)
        {

        }

        private void LaunchImport(object sender, EventArgs e)
        {

        }

        private void LaunchRadarBearingAlignment(object sender, EventArgs e)
        {

        }

        private void LaunchRadarDeleteLogFile(object sender, EventArgs e)
        {
            // The log files are listed into the dialog before it opens.
            this.radarSetup.PopulateRadarLogFiles();
            this.OpenDialog(radarSetup.DialogDeleteLogFile.Key);
        }

        private void LaunchConfigureInstrumentsBars(object sender, EventArgs e)
        {
       }

        private void LaunchERCCalibration(object sender, EventArgs e)
        {
        }

        private void LaunchTankCalibration(object sender, EventArgs e)
        {
        }

        private void LaunchTrimCalibration(object sender, EventArgs e)
        {
        }

        private void LaunchSteeringAngle(object sender, EventArgs e)
        {
        }

      

        /// <summary>
        /// Launch the Application Volume Leveling
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void LaunchApplicationVolumeLeveling(object sender, EventArgs e)
        {
            // Opening the volume dialog through entertainmentSetup creates that helper first if
            // needed.
            OpenDialog(entertainmentSetup.DialogVolume.Key);
        }

        private void LaunchTransferFromPortableDrive(object sender, EventArgs e)
        {
            // The current dialog key is set first so that the controller's following calls act on
            // the copy-from-portable dialog. This method does not open a dialog itself.
            editMediaController.CurrentDialog = editMediaController.dialogCopyFromPortable.Key;
            editMediaController.PopulateLibraryTree();
            editMediaController.LoadFromPortable(true);
        }

        /// <summary>
        /// Launch the GRI screen
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        void LaunchGroupRepetitionInterval(object sender, EventArgs e)
        {
            OpenDialog(_setupDelegates.DialogGroupRepetitionInterval.Key);
        }
       
        /// <summary>
        /// Launch the AIS filter by type screen.
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        void LaunchAISFilterByType(object sender, EventArgs e)
        {
            // Any exception is discarded, so the tree item simply does nothing if the dialog
            // cannot be opened.
            try
            {
                OpenDialog(_setupDelegates.DialogAISFilterByType.Key);
            }
            catch
            {
            }
        }

        void LaunchAISList(object sender, EventArgs e)
        {
            try
            {
                AISHandler aiss = SharedModuleManager.AISHandler;
                // The list opens only when the AIS handler is enabled. Its buttons are configured
                // before opening, and any exception is discarded.
                if (aiss.Enabled)
                {
                    _setupDelegates.SetAISListDialogButtons();
                    OpenDialog(_setupDelegates.DialogAISList.Key);
                }
            }
            catch
            {
            }
        }
        
        void LaunchAISMsgsList(object sender, EventArgs e)
        {
            try
            {
                AISHandler aiss = SharedModuleManager.AISHandler;
                // Same gate as the AIS list: enabled handler only, buttons set before opening,
                // exceptions discarded.
                if (aiss.Enabled)
                {
                    _setupDelegates.SetAISMessagesListDialogButtons();
                    OpenDialog(_setupDelegates.DialogAISMessagesList.Key);
                }
            }
            catch
            {
            }
        }
        
        private void LaunchMusicLibrary(object sender, EventArgs e)
        {
            // Music library: the image chooser is hidden, the current dialog is set, and the
            // library is populated before the dialog opens.
            editMediaController.EditMusicShowChooseImage = false;
            editMediaController.CurrentDialog = editMediaController.dialogEditMusicLibrary.Key;
            editMediaController.ModifyFileDialogPopulateLibrary();
            OpenDialog(editMediaController.dialogEditMusicLibrary.Key);
        }

        private void LaunchVideoLibrary(object sender, EventArgs e)
        {
            // Video library: the current dialog is set, the grid is filled and the dialog text is
            // reset before it opens.
            editMediaController.CurrentDialog = editMediaController.dialogEditVideoLibrary.Key;
            editMediaController.PopulateVideoGrid();
            editMediaController.ResetDialogText();
            OpenDialog(editMediaController.dialogEditVideoLibrary.Key);
        }

        private void LaunchRenameCamera(object sender, EventArgs e)
        {
        }

        private void LaunchRemoveCamera(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Launch the NMEA output Setup
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void LaunchConfigureNMEAOutput(object sender, EventArgs e)
        {
            // The dialog reference is taken before it is populated. Reading NmeaSetup creates the
            // helper if needed.
            NavDialog dialog = NmeaSetup.DialogConfigureNMEASettings;
            NmeaSetup.PopulateNMEASetupDialog();
            this.OpenDialog(dialog.Key);
        }

        private void LaunchSetAdminPIN(object sender, EventArgs e)
        {
        }

        private void LaunchSetInstallerPIN(object sender, EventArgs e)
        {
        }
        private void LaunchImportPageLayouts(object sender, EventArgs e)
        {
        }

        private void LaunchExportPageLayouts(object sender, EventArgs e)
        {
        }

        private void LaunchDeletePageLayouts(object sender, EventArgs e)
        {
        }

        private void LaunchLoadSystemSettings(object sender, EventArgs e)
        {
        }

        private void LaunchSaveSystemsettings(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the master status dialog
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void LaunchChangeMaster(object sender, EventArgs e)
        {
            // Retrieve the last master status and show the Dialog
            MasterStatusChangedEventArgs status = NodeStatusRegister.Instance.LastMasterStatusChangedEventArgs;
            // Shows the most recent master-status event held by the node status register, hosted
            // in ContentControl.
            MasterStatusDialog.ShowMasterStatusDialog(status, ContentControl);
        }

        private void LaunchTimeZone(object sender, EventArgs e)
        {
            // The time-zone grid is reset each time, so it opens in a fresh state.
            timeZoneSetup.ResetGrid();
            OpenDialog(timeZoneSetup.DialogChooseTimeZone.Key);
        }

        private void LaunchKeypadControllerStatus(object sender, EventArgs e)
        {
            // The grid is cleared and its periodic refill started before the dialog opens, so it
            // starts filling as soon as it is visible.
            KeypadControllerSetup.ResetGrid();
            KeypadControllerSetup.StartPopulateGridTimer();
            OpenDialog(KeypadControllerSetup.DialogKeypadController.Key);
        }

        void DoAutomaticDataSourceSelection(object sender, EventArgs e)
        {
            // Automatic source selection runs only after confirmation. The local reset below
            // applies immediately, without a prompt.
            ShowMessageOkCancel(LT.Get("Connected Products On"), LT.Get("Automatic Data Source Selection"), new NavMessageResponseDelegate(ConfirmAutomaticDataSources));
        }

        void ConfirmAutomaticDataSources(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                _dataSources.SetAutoDataSourceSelection();
            }
        }

        void DoLocalResetDataSourceSelection(object sender, EventArgs e)
        {
            _dataSources.SetLocalResetDataSourceSelection();
        }

        void DoGlobalResetDataSourceSelection(object sender, EventArgs e)
        {
            // A global reset affects other nodes' source choices as well, so it is confirmed
            // first; ConfirmGlobalResetDataSourceSelection applies it.
            ShowMessageOkCancel(LT.Get("_resetGlobalDataSourcesConfirmation"), LT.Get("Reset Global Data Sources"), new NavMessageResponseDelegate(ConfirmGlobalResetDataSourceSelection));
        }

        void ConfirmGlobalResetDataSourceSelection(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                _dataSources.SetGlobalResetDataSourceSelection();
            }
        }

        /// <summary>
        /// Each data-source selector passes the chosen list item's value to the matching manager
        /// setter, with no conversion.
        /// </summary>
        void DataSourceSelectCompass(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourceCompass(e.ItemValue);
        }

        void DataSourceSelectWaterSpeed(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourceWaterSpeed(e.ItemValue);
        }

        void DataSourceSelectPosition(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourcePosition(e.ItemValue);
        }

        void DataSourceSelectWindApparent(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourceWindApparent(e.ItemValue);
        }

        void DataSourceSelectWindCalculated(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourceWindCalculated(e.ItemValue);
        }

        void DataSourceSelectDepth(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourceDepth(e.ItemValue);
        }

        void DataSourceSelectTemperature(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourceTemperature(e.ItemValue);
        }

        void DataSourceSelectEnvironment(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourceEnvironment(e.ItemValue);
        }

        void DataSourceSelectDistanceLog(object sender, NavListboxItemSelectedArgs e)
        {
            _dataSources.SetSelectedSourceDistanceLog(e.ItemValue);
        }

        /// <summary>
        /// Sets the SimNet device instance ID
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void DoSetSimNetDeviceInstanceID(object sender, NavTextboxContentChangedArgs args)
        {
            // The new instance ID is passed to the manager as the raw text-box content.
            _dataSources.SetSimNetDeviceInstanceID(args.NewContent);
        }

        /// <summary>
        /// Change where media data is stored.
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void LaunchChangeMediaStorageLocation(object sender, EventArgs e)
        {
            // The network devices are listed first. The Set Location button is made inactive every
            // time the dialog opens.
            editMediaController.GetNetworkDevices();

            // Remove existing active state.
            editMediaController.dialogSetMediaLocation.DialogMenu.GetButton("MainPanel", "btnSetLocation").State = ButtonState.Inactive;
 
            OpenDialog(this.editMediaController.dialogSetMediaLocation.Key);
        }

        /// <summary>
        /// Launch the Touch Screen screen
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void LaunchCalibrateTouchScreen(object sender, EventArgs e)
        {
            // The touch calibration tool is looked up in the Windows system directory, and nothing
            // happens if it is absent. Otherwise setup is closed, the tool is started, and once it
            // is idle its main window is made topmost without moving or resizing it.
            string systemFolder = Environment.SystemDirectory;
            string appPath = Path.Combine(systemFolder, "EloVA.exe");
            CipProxy CipController = HardwareServiceHelper.CipController;
            if (File.Exists(appPath))
            {
                this.CloseSystemSetupDialog();
                System.Diagnostics.Process newProcess = System.Diagnostics.Process.Start(appPath);
                newProcess.WaitForInputIdle();
                IntPtr hWnd = newProcess.MainWindowHandle;
                if (hWnd != IntPtr.Zero)
                {
                    WindowOperations.SetWindowPos(hWnd, WindowOperations.HWND_TOPMOST, 0, 0, 0, 0, WindowOperations.SWP_NOMOVE | WindowOperations.SWP_NOSIZE);
                }
            }
        }


        /// <summary>
        /// Changes the system device name after confirmation
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        void SystemDeviceName_ContentChanged(object sender, NavTextboxContentChangedArgs e)
        {
            _OldDeviceName = System.Environment.MachineName;
            // The name is cut to 15 characters, the NetBIOS length limit, and upper-cased; for
            // example "bridge-station-01" becomes "BRIDGE-STATION-". Both names are held until
            // DoDeviceNameChange receives the answer.
            _NewDeviceName = e.NewContent.Length > 15 ? e.NewContent.Substring(0, 15).ToUpper() : e.NewContent.ToUpper();

            ShowMessageOkCancel(LT.Get("_DeviceNameConfirmation").Replace("|", "\r\n\r\n"), LT.Get("Restart Confirmation"), new NavMessageResponseDelegate(DoDeviceNameChange));
        }
        
        /// <summary>
        /// Sets the system decimal separator
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        public void DecimalSeparator_ItemSelected(object sender, NavListboxItemSelectedArgs e)
        {
            // The separator is saved immediately and the prompt asks only about restarting, so
            // cancelling leaves the new value stored.
            LocalSetupProperties.Instance.SystemDecimalSeparator = e.ItemValue;
            ShowMessageOkCancel(LT.Get("_decimalSeparatorRestart").Replace("|", System.Environment.NewLine), LT.Get("Restart Confirmation"), new NavMessageResponseDelegate(ConfirmSoftwareRestart));
        }

        /// <summary>
        /// Pending rename pair, shared between SystemDeviceName_ContentChanged and the OK/Cancel
        /// paths. Both are cleared when the rename fails or is cancelled.
        /// </summary>
        private string _OldDeviceName = string.Empty;
        private string _NewDeviceName = string.Empty;

        void DoDeviceNameChange(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                DoChangeDeviceNameOKClicked();
            }
            else
            {
                DoChangeDeviceNameCancelClicked();
            }
        }

        private void DoChangeDeviceNameOKClicked()
        {
            // Renaming goes ahead only when the machine reports no domain. Otherwise the domain
            // name is shown and nothing changes.
            string domainName = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
            if (String.IsNullOrEmpty(domainName) || domainName == "(none)") // "(none)": no domain, as Mono reads it on Linux
            {
                // On success the MachineName marker file is recreated with the new name, library
                // paths are updated, and the system restarts.
                bool result = SystemName.SetBIOSNAME(_NewDeviceName);
                if (result)
                {
                    MarkerFile marker = new MarkerFile("MachineName");
                    if (marker.Exists)
                    {
                        marker.Delete();
                    }

                    marker.Create(_NewDeviceName);
                    // update the global properties
                    if( GlobalProperties.Instance.EntertainmentMusicLibraryLocation.Contains(_OldDeviceName))
                    {
                        // Both library locations are rewritten whenever the music location
                        // contains the old name; the video location is not checked on its own.
                        GlobalProperties.Instance.EntertainmentMusicLibraryLocation = GlobalProperties.Instance.EntertainmentMusicLibraryLocation.Replace(_OldDeviceName, _NewDeviceName);
                        GlobalProperties.Instance.EntertainmentVideoLibraryLocation = GlobalProperties.Instance.EntertainmentVideoLibraryLocation.Replace(_OldDeviceName, _NewDeviceName);
                    }
                    ShutdownHelper.Restart();
                }
                else
                {
                    // When the name is rejected, the text box shows the old name again and the
                    // pending pair is cleared.
                    NavTextBox deviceNameTextBox = (NavTextBox)GetControl("DeviceName");
                    if (deviceNameTextBox != null)
                        deviceNameTextBox.Content = _OldDeviceName;
                    _OldDeviceName = string.Empty;
                    _NewDeviceName = string.Empty;
                    ShowMessageReturn(LT.Get("Name Change Failed. Invalid name entered"), LT.Get("Information"));
                }
            
            }
            else
            {
                ShowMessageReturn(LT.Get("_DomainMsg") + " " + domainName, LT.Get("Information"));
            }
        }

        private void DoChangeDeviceNameCancelClicked()
        {
            NavTextBox deviceNameTextBox = (NavTextBox)GetControl("DeviceName");
            if (deviceNameTextBox != null)
                deviceNameTextBox.Content = _OldDeviceName;
            _OldDeviceName = string.Empty;
            _NewDeviceName = string.Empty;
        }

        private string _screenResolution = string.Empty;
        public void ScreenResolution_ItemSelected(object sender, NavListboxItemSelectedArgs e)
        {
            // Stores the display text, such as "1024x768", until the restart prompt is answered.
            _screenResolution = e.ItemText;
            ShowMessageOkCancel(LT.Get("_SystemTimeConfirmation").Replace("|", "\r\n\r\n"), LT.Get("Restart Confirmation"), new NavMessageResponseDelegate(DoScreenResolutionChange));
        }

        private void DoScreenResolutionChange(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                ScreenResolutionChangeOK();
            }
            else
            {
                ScreenResolutionChangeCancel();
            }
        }

        private void ScreenResolutionChangeOK()
        {
            if (_screenResolution != string.Empty)
            {
                // "1024x768" splits into 1024 and 768. Text that does not split into exactly two
                // parts does nothing, and Convert.ToInt32 throws on a part that is not a number.
                string[] res = _screenResolution.Split('x');

                if (res.Length == 2)
                {
                    int width = Convert.ToInt32(res[0]);
                    int height = Convert.ToInt32(res[1]);
                    CResolution resolution = new CResolution(width, height);

                    // The resolution object is built from the two numbers, and then the software
                    // restarts without a further prompt.
                    DoSoftwareRestart();
                }
            }
        }

        private void ScreenResolutionChangeCancel()
        {
            _screenResolution = string.Empty;
            Screen scr = System.Windows.Forms.Screen.PrimaryScreen;
            int screenWidth = scr.Bounds.Width;
            int screenHeight = scr.Bounds.Height;

            string currentResolution;
            // Only exactly 1024x768 maps to that list entry; every other primary-screen size is
            // shown as "800x600".
            if (screenWidth == 1024 && screenHeight == 768)
            {
                currentResolution = "1024x768";
            }
            else
            {
                currentResolution = "800x600";
            }

            NavListBox resolutionlistBox = (NavListBox)GetControl("ScreenResolution");
            resolutionlistBox.Content = currentResolution;
        }

        public void DisplayTopControlBar_StateChanged(object sender, NavCheckBoxStateChangedArgs e)
        {
            // Kept as "1" or "0" until the prompt is answered. An empty value means nothing is
            // pending.
            _topMenuState = e.NewState ? "1" : "0";

            // Check whether there is a HardwareService available.
            bool hardwareServiceAvailable = false;
            try
            {
                // The hardware service counts as available only when the controller returns at
                // least one keypad. An exception leaves it counted as unavailable.
                CipProxy CipController = HardwareServiceHelper.CipController;
                if (CipController != null)
                {
                    KeypadDescriptor[] keypadDescriptors = CipController.GetKeypads();
                    if (keypadDescriptors != null && keypadDescriptors.Length > 0)
                    {
                        hardwareServiceAvailable = true;
                    }
                }
                else
                {
                    // With no controller, the message offers only Cancel, and its response still
                    // goes to TopControlBarChange, which reverts the checkbox.
                    ShowMessage(LT.Get("_topMenuHWService"), LT.Get("Function Disabled"), null, LT.Get("Cancel"), new NavMessageResponseDelegate(TopControlBarChange));
                    return;
                }
            }
            catch
            { }

            if (hardwareServiceAvailable)
            {
                ShowMessageOkCancel(LT.Get("_SystemTimeConfirmation").Replace("|", "\r\n\r\n"), LT.Get("Restart Confirmation"), new NavMessageResponseDelegate(TopControlBarChange));
            }
            else
            {
                ShowMessage(LT.Get("_topMenuHWService"), LT.Get("Function Disabled"), null, LT.Get("Cancel"), new NavMessageResponseDelegate(TopControlBarChange));
            }
        }

        private void TopControlBarChange(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                TopControlBarChangeOk();
            }
            else 
            {
                TopControlBarChangeCancel();
            }
        }

        private void TopControlBarChangeOk()
        {
            // Saved only when a value is pending, but the restart happens either way.
            if (_topMenuState != string.Empty)
            {
                GUIUserSettingsController.Instance.SaveSetting("TopMenu", _topMenuState);
            }

            DoSoftwareRestart(); 
        }

        private void TopControlBarChangeCancel()
        {
            _topMenuState = string.Empty;
            NavCheckBox topControlBarValue = (NavCheckBox)GetControl("InstallationDisplayControlBar");
            // Flips the checkbox back without raising its event, so the handler above does not run
            // again.
            topControlBarValue.CheckedNoEvent = !topControlBarValue.Checked;
        }      

        /// <summary>
        /// Ask for confirmation, then restart the software
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        void DoSoftwareRestart(object sender, EventArgs e)
        {
            // The tree's Restart item always asks first. ConfirmSoftwareRestart performs the
            // restart only on OK.
            ShowMessageOkCancel(LT.Get("_SystemTimeConfirmation").Replace("|", "\r\n\r\n"), LT.Get("Restart Confirmation"), new NavMessageResponseDelegate(ConfirmSoftwareRestart));
        }

        void ConfirmSoftwareRestart(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                DoSoftwareRestart();
            }
        }

        /// <summary>
        /// Restarts immediately with no prompt. Used after other confirmations have already been
        /// given.
        /// </summary>
        void DoSoftwareRestart()
        {
            AppRestarter.Instance.RequestApplicationRestart(true);
        }

        /// <summary>
        /// Do software upgrade
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        void DoUpgradeSoftware(object sender, EventArgs e)
        {
            // find any valid 8000i image or upgrade installer.
            if (!RemovableDriveAttached())
            {
                return;
            }
            // RemovableDriveAttached has ensured exactly one drive. Only its root is searched, for
            // three fixed file names.
            string drive = RemovableDriveHelper.Instance.RemovableDrivesAsArray[0];
            FileInfo imageFile = new FileInfo(Path.Combine(drive, "NSImage.msi"));
            FileInfo upgradeFile = new FileInfo(Path.Combine(drive, "NSUpgrade.msi"));
            FileInfo specialUpgradeFile = new FileInfo(Path.Combine(drive, "Upgrade.exe"));

            int uMajor;
            int uMinor;
            int uBuild;
            int iMajor;
            int iMinor;
            int iBuild;

            // Placeholder prompt text. Every path that reaches the final prompt overwrites it
            // first.
            string sDropDown = "test";
            string sSoftwareVersion = System.Environment.GetEnvironmentVariable("RUNTIMEOEMREV");
            string sVersionToInstall;

            // Priority order: when both packages exist, the newer by version is chosen; then the
            // image package alone; then the upgrade package alone; then the standalone executable;
            // otherwise a "no upgrade" message is shown.
            if (imageFile.Exists && upgradeFile.Exists)
            {
                MSIVersionRetriever.GetMsiVersionFromSubjectSummaryInfo(upgradeFile.FullName, out uMajor, out uMinor, out uBuild);
                MSIVersionRetriever.GetMsiVersionFromSubjectSummaryInfo(imageFile.FullName, out iMajor, out iMinor, out iBuild);
                
                if (InstallHelper.IsNSUpgradeNewerThanNSImage(uMajor, uMinor, uBuild, iMajor, iMinor, iBuild))
                {
                    // Formats the version; for example 5, 2 and 110 give "v5.2.110".
                    sVersionToInstall = string.Format("v{0}.{1}.{2}", uMajor, uMinor, uBuild);
                    // Each candidate version is checked against what is installed. A refusal shows
                    // both the candidate and the current software version, and nothing is
                    // installed.
                    if (InstallHelper.CanInstallNSUpgradeMsi(uMajor, uMinor, uBuild))
                    {
                        _MsiPath = upgradeFile.FullName;
                        sDropDown = string.Format(LT.Get("Are you sure you want to install {0} {1} on this machine?"),
                                                        LT.Get("8000i Upgrade Installer"), 
                                                        sVersionToInstall);
                    }
                    else
                    {
                        string sError = string.Format(LT.Get("Cannot install 8000i Upgrade Installer {0} over v{1}"),
                                                       sVersionToInstall, sSoftwareVersion);
                        ShowMessageReturn(sError, LT.Get("Cannot install older version"));
                        return;
                    }
                }
                else
                {
                    sVersionToInstall = string.Format("v{0}.{1}.{2}", iMajor, iMinor, iBuild);
                    if (InstallHelper.CanInstallNSImageMsi(iMajor, iMinor, iBuild))
                    {
                        _MsiPath = imageFile.FullName;
                        sDropDown = string.Format(LT.Get("Are you sure you want to install {0} {1} on this machine?"), 
                                                    LT.Get("8000i Image Installer"),
                                                    sVersionToInstall);
                    }
                    else
                    {
                        string sError = string.Format(LT.Get("Cannot install 8000i Image Installer {0} over v{1}"),
                                                        sVersionToInstall, sSoftwareVersion);
                        ShowMessageReturn(sError, LT.Get("Cannot install older version"));
                        return;
                    }
                }
            }
            else if (imageFile.Exists)
            {
                MSIVersionRetriever.GetMsiVersionFromSubjectSummaryInfo(imageFile.FullName, out iMajor, out iMinor, out iBuild);
                sVersionToInstall = string.Format("v{0}.{1}.{2}", iMajor, iMinor, iBuild);
                if (InstallHelper.CanInstallNSImageMsi(iMajor, iMinor, iBuild))
                {
                    _MsiPath = imageFile.FullName;
                    sDropDown = string.Format(LT.Get("Are you sure you want to install {0} {1} on this machine?"), 
                                                LT.Get("8000i Image Installer"), 
                                                sVersionToInstall);
                }
                else
                {
                    string sError = string.Format(LT.Get("Cannot install 8000i Image Installer {0} over v{1}"),
                                                    sVersionToInstall, sSoftwareVersion);
                    ShowMessageReturn(sError, LT.Get("Cannot install older version"));
                    return;
                }
            }
            else if (upgradeFile.Exists)
            {
                MSIVersionRetriever.GetMsiVersionFromSubjectSummaryInfo(upgradeFile.FullName, out uMajor, out uMinor, out uBuild);
                sVersionToInstall = string.Format("v{0}.{1}.{2}", uMajor, uMinor, uBuild);
                if (InstallHelper.CanInstallNSUpgradeMsi(uMajor, uMinor, uBuild))
                {
                    _MsiPath = upgradeFile.FullName;
                    sDropDown = string.Format(LT.Get("Are you sure you want to install {0} {1} on this machine?"), 
                                                LT.Get("8000i Upgrade Installer"), 
                                                sVersionToInstall);
                }
                else
                {
                    string sError = string.Format(LT.Get("Cannot install 8000i Upgrade Installer {0} over v{1}"),
                                                    sVersionToInstall, sSoftwareVersion);
                    ShowMessageReturn(sError, LT.Get("Cannot install older version"));
                    return;
                }
            }
            else if (specialUpgradeFile.Exists)
            {
                // The special executable is offered with fixed untranslated text and no version
                // check.
                sDropDown = "Special upgrade found, are you sure you want to install?";
                _SpecialUpgradePath = specialUpgradeFile.FullName;
            }
            else
            {
                ShowMessageReturn(LT.Get("No installer found in the root directory of the removable drive"), LT.Get("No upgrade found"));
                return;
            }

            // The response goes to PatchSoftware, which reads the path fields set above.
            ShowMessageOkCancel(sDropDown, LT.Get("Perform installation?"), new NavMessageResponseDelegate(PatchSoftware));
            return;
        }
        
        /// <summary>
        /// Do the software patch
        /// </summary>
        void PatchSoftware(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                // Wait until the Yes/No dialog is closed by the Message Pump, then create a Busy dialog
                System.Windows.Forms.Application.DoEvents();

                // The MSI path takes precedence. The special upgrade runs only when no file exists
                // at _MsiPath.
                if (File.Exists(_MsiPath))
                {
                    // Shows a message with no buttons while the installer is copied; the DoEvents
                    // after it lets that message paint first.
                    ShowMessage(LT.Get("Copying installer..."), string.Empty, string.Empty, string.Empty,null,false);
                    // Wait until the Yes/No dialog is closed by the Message Pump, then create a Busy dialog
                    System.Windows.Forms.Application.DoEvents();
                    InstallMsi(_MsiPath);
                    return;
                }
                if (File.Exists(_SpecialUpgradePath))
                {
                    InstallSpecialUpgrade(_SpecialUpgradePath);
                }
            }
        }

        /// <summary>
        /// Are there any removable drives attached
        /// </summary>
        bool RemovableDriveAttached()
        {
            // Exactly one drive is required. Zero or several drives show an explanatory message
            // and return false.
            string[] removableDrives = RemovableDriveHelper.Instance.RemovableDrivesAsArray;
            if (removableDrives.Length == 0)
            {
                ShowMessageReturn(LT.Get("There is no removable drive connected"), LT.Get("Insert a removable drive"));
                return false;
            }
            if (removableDrives.Length > 1)
            {
                ShowMessageReturn(LT.Get("Please ensure only one removable drive is connected"), LT.Get("Multiple removable drives attached"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Installs an MSI
        /// </summary>
        /// <param name="msiPath">Full path to an MSI file. This will also be copied and cab extracted to the internal disk so must be present</param>
        void InstallMsi(string msiPath)
        {
            if (string.IsNullOrEmpty(msiPath))
            {
                return;
            }

            try
            {
                // Example for "E:\NSUpgrade.msi": the package is copied to
                // D:\NSUpgrade\NSUpgrade.msi, "E:\NSUpgrade.cab" (if present) to
                // D:\NSUpgrade\NSUpgrade.cab, and the log is written to D:\NSUpgrade.msi.log.
                string msiFileNameWithoutExtension = Path.GetFileNameWithoutExtension(msiPath);
                string msiCabName = msiFileNameWithoutExtension + ".cab";

                string msiLog = Path.GetFileName(msiPath) + ".log";
                string msiLogFullPath = Path.Combine("D:\\", msiLog);
                string msiFullPath = Path.Combine("D:\\", msiFileNameWithoutExtension);
                string msiFullPath2 = Path.Combine(msiFullPath, Path.GetFileName(msiPath));

                // Attributes are reset to Normal so that an earlier read-only copy can be
                // overwritten. Directory.CreateDirectory does nothing if the folder already
                // exists.
                if (File.Exists(msiFullPath2))
                {
                    File.SetAttributes(msiFullPath2, FileAttributes.Normal);
                }
                Directory.CreateDirectory(msiFullPath);
                File.Copy(msiPath, msiFullPath2, true);

                // now look for its cab file and copy it over.
                string msiWithCab = Path.Combine(Path.GetDirectoryName(msiPath), msiCabName);
                string msiCabFullPath;
                if (File.Exists(msiWithCab))
                {
                    msiCabFullPath = Path.Combine(msiFullPath, msiCabName);
                    if (File.Exists(msiCabFullPath))
                    {
                        File.SetAttributes(msiCabFullPath, FileAttributes.Normal);
                    }
                    File.Copy(msiWithCab, msiCabFullPath, true);
                }

                ProcessStartInfo procStartInfo = new ProcessStartInfo();
                procStartInfo.WorkingDirectory = msiFullPath;
                procStartInfo.FileName = Path.Combine(Environment.SystemDirectory, "msiexec.exe");
                // msiexec options: /i installs the local copy, /l with its flags and "!" writes a
                // flushed log to the given path, /passive shows progress only, and /forcerestart
                // restarts the machine after installation.
                procStartInfo.Arguments = String.Format("/i \"{0}\" /lvoicewarmup! \"{1}\" /passive /forcerestart", msiFullPath2, msiLogFullPath);

                string traceMsg = string.Format("Executing {0} {1}", procStartInfo.FileName, procStartInfo.Arguments);
                TraceLogFilter.Default.WriteLine(System.Diagnostics.TraceLevel.Info, traceMsg);
                // After the installer's UI is idle, its main window is made topmost so it is not
                // hidden behind this application.
                Process newProcess = Process.Start(procStartInfo);
                newProcess.WaitForInputIdle();
                IntPtr hWnd = newProcess.MainWindowHandle;
                if (hWnd != IntPtr.Zero)
                {
                    WindowOperations.SetWindowPos(hWnd, WindowOperations.HWND_TOPMOST, 0, 0, 0, 0, WindowOperations.SWP_NOMOVE | WindowOperations.SWP_NOSIZE);
                }

            }
            finally
            {
                // Send close to the busy indicator
                if ((_dialogBusy != null) && (!_dialogBusy.IsDisposed))
                {
                    _dialogBusy.Dispose();
                    _dialogBusy = null;
                }
            }
        }

        void InstallSpecialUpgrade(string upgradePath)
        {
            if (string.IsNullOrEmpty(upgradePath))
            {
                return;
            }
            try
            {
                // The executable runs from its own directory with no arguments, so the traced
                // argument text is empty.
                ProcessStartInfo procStartInfo = new ProcessStartInfo();
                procStartInfo.WorkingDirectory = Path.GetDirectoryName(upgradePath);
                procStartInfo.FileName = Path.GetFileName(upgradePath);
                string traceMsg = string.Format("Executing {0} {1}", procStartInfo.FileName, procStartInfo.Arguments);
                TraceLogFilter.Default.WriteLine(System.Diagnostics.TraceLevel.Info, traceMsg);
                Process newProcess = Process.Start(procStartInfo);
                newProcess.WaitForInputIdle();
                IntPtr hWnd = newProcess.MainWindowHandle;
                if (hWnd != IntPtr.Zero)
                {
                    WindowOperations.SetWindowPos(hWnd, WindowOperations.HWND_TOPMOST, 0, 0, 0, 0, WindowOperations.SWP_NOMOVE | WindowOperations.SWP_NOSIZE);
                }
            }
            finally
            {
                // Send close to the busy indicator
                if ((_dialogBusy != null) && (!_dialogBusy.IsDisposed))
                {
                    _dialogBusy.Dispose();
                    _dialogBusy = null;
                }
            }
        }

        void _EditLibraryController_ShowMessage(object sender, ShowMessageEventArgs e)
        {
            // Shared by the library controller, time-zone setup and remote hardware helpers, so
            // all of them show messages through this form.
            ShowMessage(e.Message, e.Title, e.TopButtonText, e.BottomButtonText, e.Method);
        }

        void _EditLibraryController_ShowBusyPane(object sender, ShowBusyPaneEventArgs e)
        {
            // A non-empty hide key closes the current top dialog; the key's value itself is not
            // used. A non-empty show key opens that dialog, and DoEvents then lets it paint.
            if (e.HideDialogKey != null && e.HideDialogKey != String.Empty)
            {
                CloseDialog();
            }

            if (e.ShowDialogKey != null && e.ShowDialogKey != String.Empty)
            {
                OpenDialog(e.ShowDialogKey);
            }
            // So that busy pane can finish drawing.
            System.Windows.Forms.Application.DoEvents();
        }

        void _remoteHardware_ShowCopyPercentage(bool showPercentage, string percentage)
        {
            // The percentage appears on the library controller's busy dialog, which is read
            // through the backing field.
            _EditLibraryController.dialogBusy.PercentageLabelVisible = showPercentage;
            _EditLibraryController.dialogBusy.PercentageText = percentage;
        }

        void DialogClosed(object sender, DialogClosedEventArgs e)
        {
            this.CloseDialog();
        }

        private string _newLanguage = string.Empty;

        /// <summary>
        /// Language selection changed method
        /// </summary>
        /// <param name="prNewLanguage">The new language</param>
        public void OnLanguageSelectionChanged(string prNewLanguage)
        {
            // Only a language different from the current one prompts. The choice is held in
            // _newLanguage until the answer arrives.
            if (prNewLanguage != LT.CurrentLanguage)
            {
                _newLanguage = prNewLanguage;
                ShowMessageOkCancel(LT.Get("Changing Language to:") + " " + prNewLanguage + System.Environment.NewLine + LT.Get("_SystemTimeConfirmation").Replace("|", "\r\n\r\n"), LT.Get("Restart Confirmation"), new NavMessageResponseDelegate(LanguageChange));
            }
        }

        private void LanguageChange(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                LanguageChangeOK();
            }
            else
            {
                LanguageChangeCancel();
            }
        }

        private void LanguageChangeOK()
        {
            // The language is set, saved to the local properties, and the software restarts.
            LT.SetLanguage(_newLanguage);
            LocalSetupProperties.Instance.SystemLanguage = _newLanguage;
            DoSoftwareRestart(); 
        }

        private void LanguageChangeCancel()
        {
            NavListBox SystemLanguage = (NavListBox)GetControl("SystemLanguage");
            if (SystemLanguage != null)
            {
                // On cancel, the language list is set back to the current language.
                SystemLanguage.Content = LT.CurrentLanguage;
            }
        }

        void setupDelegates_SafeDepthLessThanDraft(object sender, EventArgs e)
        {
            // Raised by the Setup helper when the safe depth is less than the draft. This only
            // warns and does not block the value.
            ShowMessageReturn(LT.Get("_SafeDepthMessage"), LT.Get("Warning"));
        }

        private void ShowChannelDiagnostics(object sender, EventArgs e)
        {
            // The channel snapshot is taken only on the master, filtered by the configured pattern
            // ignoring case. An invalid pattern throws ArgumentException, which is caught and
            // logged.
            if (NodeConfigHelper.Instance.IsMaster)
            {
                try
                {
                    // use a valid filter
                    Regex regexFilter = new Regex(AppSettingsHelper.ChannelDumpFilter, RegexOptions.IgnoreCase);
                    string content = ChannelManager.ChannelManager.Instance.GetSnapshot(regexFilter);

                    TraceLogFilter.Default.WriteLine(content);
                    ShowReport(content, "Channels Snapshot");
                }
                catch (ArgumentException)
                {
                    TraceLogFilter.Default.WriteLine("Channel dump error: regex invalid `{0}`", AppSettingsHelper.ChannelDumpFilter);
                }
            }
            else
            {
                TraceLogFilter.Default.WriteLine("Channel dump error: can only dump channel info on MASTER");
            }

            // Copy the relevant files to the removable media device
            try
            {
                // Regardless of the master check, diagnostic files are copied to the first
                // removable drive if one is present. Any failure is only logged.
                string[] removableDrives = RemovableDriveHelper.Instance.RemovableDrivesAsArray;
                if (removableDrives.Length > 0)
                {
                    ShowMessage("Copying diagnostic files, please wait", "Data Channel Diagnostics", string.Empty, string.Empty);
                    System.Windows.Forms.Application.DoEvents();
                    string diagnosticsLocation = removableDrives[0];
                    // The folder name is "DiagnosticFileSave" plus a sortable timestamp
                    // (yyyy-MM-ddTHH:mm:ss) with its colons replaced by underscores. The drive
                    // text is prefixed directly, so it must end with a separator.
                    DirectoryInfo directoryInfo = Directory.CreateDirectory(diagnosticsLocation + "DiagnosticFileSave" + DateTime.Now.ToString("s").Replace(':', '_'));

                    // copy the GlobalData directory.
                    string sourceLocation;
                    string destinationLocation;

                    sourceLocation = Path.Combine(DataCache.Instance.DataFolder, "GlobalData");
                    destinationLocation = Path.Combine(directoryInfo.FullName, "GlobalData");
                    // Three data folders are copied in turn, and existing files are replaced only
                    // when the source is newer.
                    FileSystemHelper.CopyDirectory(sourceLocation, destinationLocation, new string[] { "*.*" }, OverwriteScenarios.OverwriteIfSourceIsNewer);

                    sourceLocation = Path.Combine(DataCache.Instance.DataFolder, "LocalData");
                    destinationLocation = Path.Combine(directoryInfo.FullName, "LocalData");
                    FileSystemHelper.CopyDirectory(sourceLocation, destinationLocation, new string[] { "*.*" }, OverwriteScenarios.OverwriteIfSourceIsNewer);

                    sourceLocation = Path.Combine(DataCache.Instance.DataFolder, "Trace");
                    destinationLocation = Path.Combine(directoryInfo.FullName, "Trace");
                    FileSystemHelper.CopyDirectory(sourceLocation, destinationLocation, new string[] { "*.*" }, OverwriteScenarios.OverwriteIfSourceIsNewer);

                    ShowMessage("File copy complete", "Data Channel Diagnostics", string.Empty, string.Empty);

                }
            }
            catch (Exception ex)
            {
                TraceLogFilter.Default.WriteLine("Error saving trace files to removable drive: " + System.Environment.NewLine + ex.Message);
            }
        }

        #region CMapImageUpdater
        /// <summary>
        /// Delegate types for starting the copy asynchronously and for marshalling messages and
        /// dialog calls onto the UI thread.
        /// </summary>
        delegate void DelegateAsyncCopyCMap(string targetDirName, DatabaseInfo SourceDBInfo);
        delegate void DelegateDisplayMessage(string mg);
        private delegate void ShowProgressDialog(string key);
        private delegate NavDialog HideProgressDialog();
 
   /// <summary>
   /// Progress dialog for the chart image copy. Every update and show call checks it for null
   /// first.
   /// </summary>
   public ProgressBarDialog _dialogProgessCMapUpdate;

        /// <summary>
        /// Creates the C-Map update progress dialog if needed
        /// </summary>
        public void InitialiseProgressUpdateCMapDialog()
        {
            // Created once and reused. ShowProgressUpdate does nothing until this has run.
            if (_dialogProgessCMapUpdate == null)
            {
                _dialogProgessCMapUpdate = new ProgressBarDialog("ProgressCMapUpdate");
            }
        }
        
        /// <summary>
        /// Gets the list of delegates that will be used to handle the Progress
        /// </summary>
        public ArrayList GetProgressUpdateCMapDelegates()
        {
            ArrayList args = new ArrayList();
            // A single entry, whose close button closes the top dialog.
            args.Add(new MultiChangedEventHandler(CloseProgressDialog));
            return args;
        }

        private void CloseProgressDialog(object sender, MultiChangedEventArgs e)
        {
            CloseDialog();
        }

        private void UpdateProgressDialog(string info)
        {
            // Ignored when the dialog is missing or disposed. Calls from the copy worker go
            // through Invoke onto the dialog's thread.
            if (_dialogProgessCMapUpdate == null || _dialogProgessCMapUpdate.IsDisposed)
            {
                return;
            }
            if (_dialogProgessCMapUpdate.InvokeRequired)
            {
                _dialogProgessCMapUpdate.Invoke(new UpdateInfoDel(_dialogProgessCMapUpdate.UpdateInfo), info);
            }
            else
            {
                _dialogProgessCMapUpdate.UpdateInfo(info);
            }
        }

        /// <summary>
        /// Count of running copies. Start and stop change it with Interlocked, and
        /// LaunchCMapDVDImage reads it to refuse a second copy.
        /// </summary>
        private int _UpdateInProgress = 0;  
        private void ShowProgressUpdate()
        {
            if (_dialogProgessCMapUpdate == null)
            {
                return;
            }

            // Marshalled through the active pane, because both the UI thread and the copy
            // completion callback call this.
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new ShowProgressDialog(base.OpenDialog), _dialogProgessCMapUpdate.Key);
            }
            else
            {
                base.OpenDialog(_dialogProgessCMapUpdate.Key);
            }
        }

        private void HideProgressUpdate()
        {
            if (_activePane.InvokeRequired)
            {
                // The HideProgressDialog delegate matches CloseDialog's NavDialog return, so the
                // close can be invoked across threads.
                _activePane.Invoke(new HideProgressDialog(CloseDialog));
            }
            else
            {
                CloseDialog();
            }
        }

        private void StartProgressUpdateProcess()
        {
            // The counter is raised before the dialog is shown, so a launch during the copy sees a
            // value above zero.
            Interlocked.Increment(ref _UpdateInProgress);
            ShowProgressUpdate();
        }

        private void StopProgressUpdateProcess()
        {
            // Decrement the count for the recording in progress.
            Interlocked.Decrement(ref _UpdateInProgress);
            HideProgressUpdate();
        }

        private CopyFileCallbackAction UpdateProgessInfo(
                        System.IO.FileInfo source, 
                        System.IO.FileInfo destination, 
                        object state, 
                        long totalFileSize,
                        long totalBytesTransferred)
        {
            // For example "a.dat ............... 1048576 transferred bytes", with the suffix
            // translated. Returning Continue lets the copy proceed.
            UpdateProgressDialog(string.Format("{0} ............... {1} {2}", destination.Name, totalBytesTransferred, LT.Get("transferred bytes")));
            return CopyFileCallbackAction.Continue;
        }

        private void DisplayCopyCMapImageCompleted(string mg)
        {
            // Each Display method re-invokes itself on the UI thread when called from the worker,
            // then shows its message through the active pane.
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new DelegateDisplayMessage(DisplayCopyCMapImageCompleted), string.Empty);
            }
            else
            {
                _activePane.ShowMessage(LT.Get("Copy CMap Image Completed"), LT.Get("Completed"), LT.Get("Close"), string.Empty);
            }
        }

        private void DisplayFailedToCopyCMapImage(string mg)
        {
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new DelegateDisplayMessage(DisplayFailedToCopyCMapImage), mg);
            }
            else
            {
                _activePane.ShowMessage(LT.Get("Failed To Copy CMap Image") + " " + mg, LT.Get("Failed To Copy CMap Image"), LT.Get("Close"), string.Empty);
            }
        }
        
        private void DisplayDriveAccessError(string DriveName)
        {
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new DelegateDisplayMessage(DisplayDriveAccessError), DriveName);
            }
            else
            {
                _activePane.ShowMessage(DriveName + " " + LT.Get("Drive Access Error"), LT.Get("Drive Access Error"), LT.Get("Close"), string.Empty);
            }
        }
        
        private void DisplayNoTargetDirectoryInConfig(string msg)
        {
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new DelegateDisplayMessage(DisplayNoTargetDirectoryInConfig), string.Empty);
            }
            else
            {
                _activePane.ShowMessage(LT.Get("NoCMapDirectoryInConfig"), LT.Get("NoCMapDirectoryInConfig"), LT.Get("Close"), string.Empty);
            }
        }

        private void DisplayCMapDVDDiskRequired(string mg)
        {
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new DelegateDisplayMessage(DisplayCMapDVDDiskRequired), string.Empty);
            }
            else
            {
                // Offers Retry and Cancel. RetryToLoadCMapImage restarts the whole check on Retry.
                _activePane.ShowMessage(LT.Get("Please insert NT Link DVD ROM disk into disk drive"), LT.Get("NT Link DVD ROM Disk Required"), LT.Get("Retry"), LT.Get("Cancel"), new NavMessageResponseDelegate(RetryToLoadCMapImage));
            }
        }
        
        private void DisplayCMapDiskError(string mg)
        {
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new DelegateDisplayMessage(DisplayCMapDiskError), string.Empty);
            }
            else
            {
                _activePane.ShowMessage(LT.Get("C Map Disk Error") + " " + mg, LT.Get("C Map Disk Error"), LT.Get("Close"), string.Empty);
            }
        }
        
        private void DisplayNoDVDDevice(string ms)
        {
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new DelegateDisplayMessage(DisplayNoDVDDevice), string.Empty);
            }
            else
            {
                _activePane.ShowMessage(LT.Get("DVD ROM drive is required"), LT.Get("DVD ROM drive is required"), LT.Get("Close"), string.Empty);
            }
        }

        private void DisplayNotEnoughSpaceForCMapImage(string mg)
        {
            if (_activePane.InvokeRequired)
            {
                _activePane.Invoke(new DelegateDisplayMessage(DisplayNotEnoughSpaceForCMapImage), string.Empty);
            }
            else
            {
                _activePane.ShowMessage(LT.Get("Insufficient disk space - verbose"), LT.Get("Insufficient disk space"), LT.Get("Close"), string.Empty);
            }
        }
        
        /// <summary>
        /// Get the target drive from configuration, including the volume separator
        /// </summary>
        /// <returns>target drive in configuration</returns>
        private string GetTargetDrive()
        {
            // "D:\" or "D\" both become "D:". The setting must exist, because Replace is called on
            // its value.
            string drive = ConfigurationManager.AppSettings["CMapImageUpdaterTargetDrive"].Replace("\\", "");
            if (!drive.Contains(System.IO.Path.VolumeSeparatorChar.ToString()))
            {
                drive += System.IO.Path.VolumeSeparatorChar;
            }
            return drive;
        }

        /// <summary>
        /// Get the target directory from configuration
        /// </summary>
        /// <returns>NT Link service directory configured on the platform</returns>
        private string GetTargetDirectoryFromConfig()
        {
            try
            {
                // get the value from configuration
                string directoryPath = ConfigurationManager.AppSettings["CMapImageUpdaterTargetDirectory"];
                // The drive plus a separator must be readable, or an access error is shown. A
                // missing directory setting returns empty. For example, "D:" and "Charts" give
                // "D:\Charts\". Any exception returns empty.
                string drive = GetTargetDrive();
                string EZSPLUSDIR = drive + System.IO.Path.DirectorySeparatorChar;
                DriveInfoSystem info = DriveInfoHelper.GetInfo(EZSPLUSDIR);
                if (info.Result == 0)
                {
                    DisplayDriveAccessError(drive);
                    return string.Empty;
                }
                bool validTarget = !string.IsNullOrEmpty(directoryPath);
                if (!validTarget)
                {
                    return string.Empty;
                }
                if (!directoryPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    directoryPath += System.IO.Path.DirectorySeparatorChar;
                }
                return EZSPLUSDIR + directoryPath;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the directory path of the chart image on the given drive, blank if not found.
        /// </summary>
        /// <returns>NT Link service directory configured on the platform</returns>
        private string GetSourceDirectory(string DriveName)
        {
            try
            {
                // get the value from configuration
                string searcherPathMatch = ConfigurationManager.AppSettings["CMapImageUpdaterSearcherDirectoryMatch"];
                string searcherFileMatch = ConfigurationManager.AppSettings["CMapImageUpdaterSearcherFileMatch"];
                DriveInfoSystem info = DriveInfoHelper.GetInfo(DriveName);
                if (info.Result == 0)
                {
                    DisplayDriveAccessError(DriveName);
                    return string.Empty;
                }

                // either one or both should be valid
                bool hasPathMatch = !string.IsNullOrEmpty(searcherPathMatch);
                bool hasFileMatch = !string.IsNullOrEmpty(searcherFileMatch);
                if (!hasPathMatch && !hasFileMatch)
                {
                    return string.Empty;
                }

                // find the directories that match
                if (hasPathMatch)
                {
                    // find first directory
                    string[] directoryPaths = Directory.GetDirectories(DriveName, searcherPathMatch, SearchOption.TopDirectoryOnly);

                    // if any found, one must only be found, otherwise return empty string
                    if (directoryPaths == null)
                    {
                        return string.Empty;
                    }
                    if (directoryPaths.Length == 1)
                    {
                        DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(directoryPaths[0]);
                        String result = sourceDirectoryInfo.FullName;
                        if (hasFileMatch)      
                        {
                            FileInfo[] files = sourceDirectoryInfo.GetFiles(searcherFileMatch);
                            return files != null && files.Length > 0 ? result : string.Empty;
                        }
                        return result;
                    }
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        private void CopyCMapImage()
        {
            try
            {
                // find target directory path (from the config file)
                string targetDirName = GetTargetDirectoryFromConfig();
                // Empty means a configuration or drive failure, reported to the user as a missing
                // target directory.
                if (string.IsNullOrEmpty(targetDirName))
                {
                    DisplayNoTargetDirectoryInConfig(string.Empty);
                    return;
                }
                if (!targetDirName.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    targetDirName += System.IO.Path.DirectorySeparatorChar;
                }

                // Attributes are cleared first so that read-only copied files can be deleted. The
                // folder is then deleted recursively and recreated empty.
                if (System.IO.Directory.Exists(targetDirName))
                {
                    DirectoryInfo filesToDelete= new DirectoryInfo(targetDirName);

                    FileInfo[] files = filesToDelete.GetFiles("*", SearchOption.AllDirectories);
                    foreach (FileInfo thefile in files)
                    {
                        thefile.Attributes = FileAttributes.Normal;
                    }

                    filesToDelete.Attributes = FileAttributes.Normal;
                    filesToDelete.Delete(true);
                }
                System.IO.Directory.CreateDirectory(targetDirName);


                // start copying
                DelegateAsyncCopyCMap delegateCopyCMap = new DelegateAsyncCopyCMap(AsyncCopyCMap);
                // BeginInvoke runs AsyncCopyCMap on a thread-pool thread, using the source info
                // filled by IsCMapDiskInserted. The delegate itself is the async state, so the
                // completion callback can call EndInvoke on it.
                delegateCopyCMap.BeginInvoke(targetDirName, _SourceDBInfo, new AsyncCallback(CopyCMapImageCompleted), delegateCopyCMap);

                // show progress 
                StartProgressUpdateProcess();
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                DisplayFailedToCopyCMapImage(ex.Message);
            }
        }

        private void CopyCMapImageCompleted(IAsyncResult result)
        {
            // Runs on the worker thread. EndInvoke rethrows any copy exception, and both paths
            // lower the counter and hide progress before the message is shown.
            DelegateAsyncCopyCMap theDelegate = result.AsyncState as DelegateAsyncCopyCMap;
            try
            {
                theDelegate.EndInvoke(result);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
                StopProgressUpdateProcess();
                DisplayFailedToCopyCMapImage(ex.Message);
                return;
            }

            // remove progress panel
            StopProgressUpdateProcess();

            // inform user has completed if no exception is thrown
            DisplayCopyCMapImageCompleted(string.Empty);
        }

        void AsyncCopyCMap(string fullNameTargetDir, DatabaseInfo SourceDBInfo)
        {
            // The source folder is found on the volume by name. Only the first match's top-level
            // files are copied, and subfolders are skipped.
            string driveName = SourceDBInfo.VolumeName;
            string[] fullNameSorceDirs = System.IO.Directory.GetDirectories(driveName + System.IO.Path.DirectorySeparatorChar, SourceDBInfo.GetDirectoryNameWithoutVolume(), System.IO.SearchOption.TopDirectoryOnly);
            if (fullNameSorceDirs != null && fullNameSorceDirs.Length > 0)
            {
                DirectoryInfo sourceInfo = new DirectoryInfo(fullNameSorceDirs[0]);
                FileInfo[] files = sourceInfo.GetFiles();
                if (!System.IO.Directory.Exists(fullNameTargetDir))
                {
                    System.IO.Directory.CreateDirectory(fullNameTargetDir);
                }

                DirectoryInfo targetInfo = new DirectoryInfo(fullNameTargetDir);
                targetInfo.Attributes = FileAttributes.Normal;
                foreach (FileInfo file in files)
                {
                    string name = file.Name;
                    string newFullNameTarget = System.IO.Path.Combine(fullNameTargetDir, name);
                    
                    // Each file replaces any existing target, and progress is reported through
                    // UpdateProgessInfo.
                    FileRoutines.CopyFile(
                                    file, 
                                    new FileInfo(newFullNameTarget), 
                                    CopyFileOptions.ReplaceExisting 
                                    | CopyFileOptions.AllowDecryptedDestination, 
                                    new CopyFileCallback(UpdateProgessInfo), 
                                    null);
                }
            }
        }
        
        private bool IsEnoughSpaceForCMapImage()
        {
            try
            {
                DriveInfoSystem sourceInfo = DriveInfoHelper.GetInfo(_SourceDBInfo.VolumeName);
                if (sourceInfo.Result == 0)
                {
                    DisplayDriveAccessError(_SourceDBInfo.VolumeName);
                    return false;
                }

                string Drive = GetTargetDrive();
                DriveInfoSystem targetInfo = DriveInfoHelper.GetInfo(Drive);
                if (targetInfo.Result == 0)
                {
                    DisplayDriveAccessError(Drive);
                    return false;
                }

                string targetDirPath = GetTargetDirectoryFromConfig();
                string sourceDirPath = GetSourceDirectory(sourceInfo.Drive);
                long targetDirSize = DriveInfoHelper.GetDirectorySize(targetDirPath);
                long sourceDirSize = DriveInfoHelper.GetDirectorySize(sourceDirPath);
                // Trace: free 8,000, target 1,000 and source 6,000 give 7,000, which is not below
                // 6,000, so the result is true. Any exception returns false.
                long remainSpaceAfterDeleteDirSize = targetInfo.Free - targetDirSize;
                if (remainSpaceAfterDeleteDirSize < sourceDirSize)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private bool IsCMapDiskInserted(string DriveName)
        {
            // The disk counts as inserted only when GetSourceDirectory finds the matching folder.
            // _SourceDBInfo is then loaded from it, and an error name is shown with underscores
            // turned into spaces.
            string diskName = GetSourceDirectory(DriveName);
            if (string.IsNullOrEmpty(diskName))
            {
                DisplayCMapDVDDiskRequired(string.Empty);
                return false;
            }

            _SourceDBInfo.SetDatabaseInfo(diskName);
            if (_SourceDBInfo.Error != DatabaseInfoErrorEnum.No_Error)
            {
                DisplayCMapDiskError(_SourceDBInfo.Error.ToString().Replace("_", " "));
                return false;
            }
            return true;
        }

        private void TryToUpdateCMapDVDImage(string DriveName)
        {
            bool cmapInserted = IsCMapDiskInserted(DriveName);
            if (!cmapInserted)
            {
                return;
            }

            CopyCMapImage();
        }
        
        /// <summary>
        /// Shared between the disk check and the copy it starts, so those two steps must run in
        /// that order.
        /// </summary>
        DatabaseInfo _SourceDBInfo = new DatabaseInfo();

        private void LaunchCMapDVDImage(object sender, EventArgs e)
        {
            // check if a Copy is already in progress
            bool copyInProgress = false;
            // Incrementing and then testing for a value above one detects a running copy without a
            // lock. The probe increment is undone right after. If a copy is running, the existing
            // progress dialog is shown and the method returns.
            if (Interlocked.Increment(ref _UpdateInProgress) > 1 && _dialogProgessCMapUpdate != null)
            {
                copyInProgress = true;
                _dialogProgessCMapUpdate.Show();
            }
            Interlocked.Decrement(ref _UpdateInProgress);
            if (copyInProgress)
            {
                return;
            }

            using (WMIHelper helper = new WMIHelper())
            {
                string usbCdromDrivePath = string.Empty;
                bool cdromDiskInserted = false;
                // Only a running USB optical drive with a disk in it proceeds. Any other drive
                // state shows the no-DVD message.
                CDRomDriveAvailabilityEnum isUSBCDROMDriveAvailable = helper.IsUSBCDROMDriveAvailable(out usbCdromDrivePath, out cdromDiskInserted);
                switch (isUSBCDROMDriveAvailable)
                {
                    case CDRomDriveAvailabilityEnum.Running:
                        // check if the cdrom drive contains the anticipated disk
                        if (!cdromDiskInserted)
                        {
                            DisplayCMapDVDDiskRequired(string.Empty);
                        }
                        else
                        {
                            TryToUpdateCMapDVDImage(usbCdromDrivePath);
                        }
                        break;
                    default:
                        DisplayNoDVDDevice(string.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Retry to load a C-Map image
        /// </summary>
        /// <param name="sender">The relevant sender.</param>
        /// <param name="e">The routed event arguments.</param>
        private void RetryToLoadCMapImage(object sender, NavMessageResponseEventArgs e)
        {
            // The response is compared with the translated Retry caption. A match runs the whole
            // launch check again from the start.
            if (e.Response.Equals(LT.Get("Retry")))
            {
                LaunchCMapDVDImage(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
