/*
 * Builds the system setup dialog: a soft-key menu with one return button, a navigation tree, and a
 * set of data source list boxes kept in step with SimnetKeypadManager. The constructor stores the
 * theme, sets up the menu, fetches unit conversion info and calls SetUpTree. It subscribes to the
 * keypad manager's events only when _dataSourceListBoxes is non-null afterwards. Each per-category
 * change event goes through SingletonApplicationContext.Invoke to an OnGUI method that reloads
 * that category's key/value list and shown text. Auto-selection and reset events clear or reload
 * every box at once. SetNavListContent and SetSelectedText turn a selected key and a fallback tag
 * into the text a box shows.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Resources;
using System.Diagnostics;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.UI;
using Function = Torrimex.Navsuite.MenuController.Function;
using Torrimex.Navsuite.DeviceManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite;

namespace Torrimex.Navsuite.Applications.Dialog
{
	public partial class SystemSetupDialog : NavDialog
	{
        #region Constants definition

        /// <summary>
        /// Fixed row count reported through NumberVisibleRows, whatever the tree currently holds.
        /// </summary>
        public const int NUM_VISIBLE_ROWS = 12;

        #endregion

        private System.ComponentModel.Container components = null;

		private Control[] _navigationControls;
		private int _navigationControlsIndex = 0;

		/// <summary>
		/// Shared formatter instance; the constructor asks it for one unit info per measurement
		/// kind by a fixed name, such as "Depth" or "TimeLocal".
		/// </summary>
		private NauticalFormatProvider fmt = NauticalFormatProvider.Instance;
		private IUnitConversionInformation cInfoSmallDistance;
		private IUnitConversionInformation cInfoLargeDistance;
		private IUnitConversionInformation cInfoTemperature;
		private IUnitConversionInformation cInfoSpeed;
		private IUnitConversionInformation cInfoPressure;
		private IUnitConversionInformation cInfoDepth;
		private IUnitConversionInformation cInfoLiquidVolume;
		private IUnitConversionInformation cInfoBearing;
		private IUnitConversionInformation cInfoPosition;
		private IUnitConversionInformation cInfoTimeFormat;

		private NavTree _tree = new NavTree();
		private NavScrollButtons _scroll = new NavScrollButtons();
		private ArrayList _branches = new ArrayList();

		private ArrayList _delegates;
		private int _branchHeight = 0;

		private Point _dialogLocation = Point.Empty;
		public Point DialogLocation
		{
			set
			{
				_dialogLocation = value;
			}
			get
			{
				return _dialogLocation;
			}
		}

		/// <summary>
		/// Always returns the constant 12, unlike TreeBranches, which reads the tree's current
		/// visible item count each time it is called.
		/// </summary>
		public int NumberVisibleRows
		{
			get
			{
				return NUM_VISIBLE_ROWS;
			}
		}

		/// <summary>
		/// Live value from the tree, so it can change as branches are shown or hidden.
		/// </summary>
		public int TreeBranches
		{
			get
			{
				return _tree.NumItemsVisible;
			}
		}

		/// <summary>
		/// Holds the data source list boxes. Each _indexListBox* field below is a position in this
		/// array, and every handler casts the element there to NavListBox. Each index must
		/// therefore be in range and point at a NavListBox, or the lookup or cast throws.
		/// </summary>
		private Control[] _dataSourceListBoxes;
		private int _indexListBoxCompass;
		private int _indexListBoxWaterSpeed;
		private int _indexListBoxPosition;
		private int _indexListBoxWindApparent;
		private int _indexListBoxWindCalculated;
		private int _indexListBoxDepth;
		private int _indexListBoxTemperature;
		private int _indexListBoxEnvironment;
		private int _indexListBoxDistanceLog;

        /// <summary>
        /// Receives the message of any exception caught in RefreshAllNavListBoxes, at Error level.
        /// </summary>
        private TraceLogFilter _traceLogFilterDataSources = TraceLoggingFilters.TraceLogFilters.SimNetDataSources;

		/// <summary>
		/// The theme is stored before InitializeComponent and the button setup because the return
		/// button takes its location and size from it. Unit infos, delegates and location are all
		/// assigned before SetUpTree is called. Event hookup comes last and runs only if
		/// _dataSourceListBoxes is non-null by then, so a dialog without data source boxes never
		/// subscribes to keypad manager events.
		/// </summary>
		public SystemSetupDialog(ArrayList delegates, Point dialogLocation, Theme currentTheme) : 
			base("SystemSetup")
		{
			_currentTheme = currentTheme;
			InitializeComponent();
			DialogMenu = new SoftKeyMenu();
			// The panel name must match the one passed to AddButton below, or the return button
			// has no panel to join.
			DialogMenu.AddPanel("MainPanel");

            MultiButton btnReturn = new MultiButton(LT.Get("Return"));
            btnReturn.Name = "btnReturn";
            btnReturn.DomainData = "";
            btnReturn.Visible = true;
            btnReturn.State = Torrimex.Navsuite.Common.UI.ButtonState.ButtonDefault;
            // Any state change on this button closes the dialog through btn_StateChanged.
            btnReturn.StateChanged += new MultiChangedEventHandler(btn_StateChanged);
            btnReturn.IsReturn = true;
            btnReturn.KeyNormalBackgroundImage = "RightMenuBtnDefaultActiveUp";
            btnReturn.KeyMouseDownBackgroundImage = "RightMenuBtnDefaultActiveDown";
            btnReturn.KeyMouseHoverBackgroundImage = "RightMenuBtnDefaultSelected";
            btnReturn.KeyTextColorEnabled = "BtnTextColorDefaultActive";
            btnReturn.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
            btnReturn.KeyFontMain = "BtnTextFontMainDefault";
            btnReturn.HasManualLocation = true;
            btnReturn.CurrentTheme = _currentTheme;
            // Position and size both come from the current theme, so the theme passed in must be
            // non-null.
            btnReturn.Location = _currentTheme.GetLocation(ThemeLocation.Menu);
            btnReturn.Size = _currentTheme.GetSize(ThemeSize.Large);

            DialogMenu.AddButton("MainPanel", btnReturn);

            DialogMenu.CurrentTheme = _currentTheme;

			//get the unit conversion information
			cInfoSmallDistance = fmt.GetUnitInfo("DistanceSmall");
			cInfoLargeDistance = fmt.GetUnitInfo("DistanceLarge");
			cInfoTemperature = fmt.GetUnitInfo("Temperature");
			cInfoSpeed = fmt.GetUnitInfo("Speed");
			cInfoDepth = fmt.GetUnitInfo("Depth");
			cInfoLiquidVolume = fmt.GetUnitInfo("Volume");
			cInfoPressure = fmt.GetUnitInfo("Pressure");
			cInfoBearing = fmt.GetUnitInfo("Bearing");
			cInfoPosition = fmt.GetUnitInfo("Position");
			cInfoTimeFormat = fmt.GetUnitInfo("TimeLocal");

			_delegates = delegates;

			_dialogLocation = dialogLocation;

			SetUpTree();

            EventMediator.EventMediatorFacade.Subscribe(this, true);

            if (_dataSourceListBoxes != null) HookupDataSourceEvents();
		}

        #region Event Hookups

        /// <summary>
        /// Wires nine per-category change events, each to its own handler, and three bulk events.
        /// Auto-source selection start and local reset start both clear every list box. Auto-source
        /// selection completion reloads all of them from the keypad manager.
        /// </summary>
        private void HookupDataSourceEvents()
        {
            SimnetKeypadManager _simNetKeypadMgr = SimnetKeypadManager.Instance;
            _simNetKeypadMgr.DataSourcesChangedCompass += new EventHandler(dataSources_DataSourcesChangedCompass);
            _simNetKeypadMgr.DataSourcesChangedWaterSpeed += new EventHandler(dataSources_DataSourcesChangedWaterSpeed);
            _simNetKeypadMgr.DataSourcesChangedPosition += new EventHandler(dataSources_DataSourcesChangedPosition);
            _simNetKeypadMgr.DataSourcesChangedWindApparent += new EventHandler(dataSources_DataSourcesChangedWindApparent);
            _simNetKeypadMgr.DataSourcesChangedWindCalculated += new EventHandler(dataSources_DataSourcesChangedWindCalculated);
            _simNetKeypadMgr.DataSourcesChangedDepth += new EventHandler(dataSources_DataSourcesChangedDepth);
            _simNetKeypadMgr.DataSourcesChangedTemperature += new EventHandler(dataSources_DataSourcesChangedTemperature);
            _simNetKeypadMgr.DataSourcesChangedEnvironment += new EventHandler(dataSources_DataSourcesChangedEnvironment);
            _simNetKeypadMgr.DataSourcesChangedDistanceLog += new EventHandler(dataSources_DataSourcesChangedDistanceLog);

            _simNetKeypadMgr.DataSourcesAutoSourceSelectionStarted += new EventHandler(dataSources_DatasourcesClearDialog);
            _simNetKeypadMgr.DatasourcesAutoSourceSelectionCompleted += new EventHandler(dataSources_DatasourcesRefreshDialog);

            _simNetKeypadMgr.DatasourcesLocalResetStarted += new EventHandler(dataSources_DatasourcesClearDialog);
        }
        /// <summary>
        /// Pairs with the clear on auto-source selection start: the boxes show only the no-data
        /// text until this reloads them.
        /// </summary>
        private void dataSources_DatasourcesRefreshDialog(object sender, EventArgs e)
        {
            RefreshAllNavListBoxes();
        }
        private void dataSources_DatasourcesClearDialog(object sender, EventArgs args)
        {
            ClearNavListContent();
        }
        /// <summary>
        /// Every per-category change handler has this shape. It does nothing once the dialog is
        /// disposing or disposed, so a late event does not reach torn-down controls. Otherwise it
        /// passes the same sender and args through SingletonApplicationContext.Invoke to the
        /// matching OnGUI method.
        /// </summary>
        private void dataSources_DataSourcesChangedDistanceLog(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedDistanceLogOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Distance Log has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedDistanceLogOnGUI(object sender, EventArgs e)
        {
            // Order matters here. The new list must be set before the open selection form is
            // updated and before SetNavListContent runs, because that method reads ListKeyValues
            // back to find the selected key's text.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxDistanceLog];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesDistanceLog();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            // The selected key picks the shown text. The tag is the fallback SetSelectedText uses
            // when the key is not in the list, or when its text is empty or the no-data marker.
            string sDistanceLogSelected = SimnetKeypadManager.Instance.GetSelectedSourceDistanceLog();
            string sDistanceLogAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagDistanceLog();

            SetNavListContent(nlbDisplay, sDistanceLogSelected, sDistanceLogAltText);
        }
        /// <summary>
        /// Same disposal guard and hand-off as the distance log handler, for the environment
        /// category.
        /// </summary>
        private void dataSources_DataSourcesChangedEnvironment(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedEnvironmentOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Environment has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedEnvironmentOnGUI(object sender, EventArgs e)
        {
            // Same three steps as the distance log OnGUI method: replace the list, refresh an open
            // selection form, then set the shown text from the selected key and tag.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxEnvironment];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesEnvironment();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            string sEnvironmentSelected = SimnetKeypadManager.Instance.GetSelectedSourceEnvironment();
            string sEnvironmentAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagEnvironment();

            SetNavListContent(nlbDisplay, sEnvironmentSelected, sEnvironmentAltText);
        }
        /// <summary>
        /// Guarded hand-off for the temperature category, identical in shape to the other change
        /// handlers.
        /// </summary>
        private void dataSources_DataSourcesChangedTemperature(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedTemperatureOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Temperature has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedTemperatureOnGUI(object sender, EventArgs e)
        {
            // Unlike RefreshAllNavListBoxes, this method has no try/catch, so a bad
            // _indexListBoxTemperature or a non-NavListBox element throws from here.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxTemperature];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesTemperature();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            string sTemperatureSelected = SimnetKeypadManager.Instance.GetSelectedSourceTemperature();
            string sTemperatureAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagTemperature();

            SetNavListContent(nlbDisplay, sTemperatureSelected, sTemperatureAltText);
        }
        /// <summary>
        /// Guarded hand-off for the depth category.
        /// </summary>
        private void dataSources_DataSourcesChangedDepth(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedDepthOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Depth has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedDepthOnGUI(object sender, EventArgs e)
        {
            // The list is replaced before the selection form update so an open form shows the
            // current depth sources.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxDepth];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesDepth();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            string sDepthSelected = SimnetKeypadManager.Instance.GetSelectedSourceDepth();
            string sDepthAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagDepth();

            SetNavListContent(nlbDisplay, sDepthSelected, sDepthAltText);
        }
        /// <summary>
        /// Guarded hand-off for the calculated wind category.
        /// </summary>
        private void dataSources_DataSourcesChangedWindCalculated(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedWindCalculatedOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Wind Calculated has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedWindCalculatedOnGUI(object sender, EventArgs e)
        {
            // Reads the calculated wind list, selected key and tag from the keypad manager in
            // three separate calls, in that order.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxWindCalculated];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesWindCalculated();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            string sWindCalculatedSelected = SimnetKeypadManager.Instance.GetSelectedSourceWindCalculated();
            string sWindCalculatedAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagWindCalculated();

            SetNavListContent(nlbDisplay, sWindCalculatedSelected, sWindCalculatedAltText);
        }
        /// <summary>
        /// Guarded hand-off for the apparent wind category.
        /// </summary>
        private void dataSources_DataSourcesChangedWindApparent(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedWindApparentOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Wind Apparent has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedWindApparentOnGUI(object sender, EventArgs e)
        {
            // Same reload-then-select sequence as the other OnGUI methods, using the apparent wind
            // index.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxWindApparent];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesWindApparent();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            string sWindApparentSelected = SimnetKeypadManager.Instance.GetSelectedSourceWindApparent();
            string sWindApparentAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagWindApparent();

            SetNavListContent(nlbDisplay, sWindApparentSelected, sWindApparentAltText);
        }
        /// <summary>
        /// Guarded hand-off for the position category.
        /// </summary>
        private void dataSources_DataSourcesChangedPosition(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedPositionOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Position has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedPositionOnGUI(object sender, EventArgs e)
        {
            // The position list replaces the box's previous list wholesale; no rows from the old
            // list are kept.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxPosition];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesPosition();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            string sPositionSelected = SimnetKeypadManager.Instance.GetSelectedSourcePosition();
            string sPositionAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagPosition();

            SetNavListContent(nlbDisplay, sPositionSelected, sPositionAltText);
        }
        /// <summary>
        /// Guarded hand-off for the water speed category.
        /// </summary>
        private void dataSources_DataSourcesChangedWaterSpeed(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedWaterSpeedOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Water Speed has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedWaterSpeedOnGUI(object sender, EventArgs e)
        {
            // Same reload-then-select sequence, using the water speed index and getters.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxWaterSpeed];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesWaterSpeed();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            string sWaterSpeedSelected = SimnetKeypadManager.Instance.GetSelectedSourceWaterSpeed();
            string sWaterSpeedAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagWaterSpeed();

            SetNavListContent(nlbDisplay, sWaterSpeedSelected, sWaterSpeedAltText);
        }
        /// <summary>
        /// Guarded hand-off for the compass category, the first one wired in
        /// HookupDataSourceEvents.
        /// </summary>
        private void dataSources_DataSourcesChangedCompass(object sender, EventArgs args)
        {
            if ((this.Disposing == false) && (this.IsDisposed == false))
            {
                SingletonApplicationContext.Invoke(
                    new DataSourcesChangedDelegate(this.dataSources_DataSourcesChangedCompassOnGUI),
                    true, new object[] { sender, args });
            }
        }

        /// <summary>
        /// An event for updating the Datasources Compass has occured
        /// </summary>        
        private void dataSources_DataSourcesChangedCompassOnGUI(object sender, EventArgs e)
        {
            // Same reload-then-select sequence, using the compass index and getters.
            NavListBox nlbDisplay = (NavListBox)_dataSourceListBoxes[_indexListBoxCompass];
            nlbDisplay.ListKeyValues = SimnetKeypadManager.Instance.GetDataSourcesCompass();
            if (nlbDisplay.SelectionFormVisible)
                nlbDisplay.UpdateSelectionForm();

            string sCompassSelected = SimnetKeypadManager.Instance.GetSelectedSourceCompass();
            string sCompassAltText = SimnetKeypadManager.Instance.GetSelectedSourceTagCompass();

            SetNavListContent(nlbDisplay, sCompassSelected, sCompassAltText);
        }

        #endregion

        /// <summary>
        /// Scans the rows of the box's two-column key/value array for the first row whose column 0
        /// equals prSelectedValue, and takes that row's column 1 text. With no match the text stays
        /// empty. For example, rows {{"3","GPS A"},{"5","GPS B"}} with selected "5" give "GPS B";
        /// selected "9" gives an empty string, which SetSelectedText then replaces. ListKeyValues
        /// must be non-null.
        /// </summary>
        private void SetNavListContent(NavListBox prNavListBox, string prSelectedValue, string prAlternateText)
        {
            // GetLength(0) counts rows, not elements: a 3-by-2 array gives 3.
            int iNumberOfItems = prNavListBox.ListKeyValues.GetLength(0);
            string sSelectedText = string.Empty;

            string[,] caKeyValueVariable = prNavListBox.ListKeyValues;

            for (int iRecord = 0; iRecord < iNumberOfItems; iRecord++)
            {
                // String == compares by content. A null selected value matches no non-null key and
                // leaves the text empty.
                if (prSelectedValue == caKeyValueVariable[iRecord, 0])
                {
                    sSelectedText = caKeyValueVariable[iRecord, 1];
                    break; //found correct key
                }
            }

            // The shown text always goes through SetSelectedText, so an empty lookup result never
            // reaches the box as is.
            prNavListBox.Content = SetSelectedText(sSelectedText, prAlternateText);
        }

        /// <summary>
        /// Keeps the found text unless it is empty or equals TEXT_NO_DATA_SOURCES. In that case, an
        /// empty or no-data alternate yields TEXT_NO_DATA_SOURCES itself. Any other alternate
        /// yields the alternate, a space, then LT.Get("Not available"); for example, alternate "Log
        /// 2" gives "Log 2 " followed by that translated phrase. A null found text matches neither
        /// test and is returned as null.
        /// </summary>
        private string SetSelectedText(string prCurrentSelectedText, string prAlternateText)
        {
            string result = prCurrentSelectedText;

            if (result == string.Empty ||
                result == SimnetKeypadManager.TEXT_NO_DATA_SOURCES)
            {
                if (prAlternateText == string.Empty ||
                    prAlternateText == SimnetKeypadManager.TEXT_NO_DATA_SOURCES)
                {
                    result = SimnetKeypadManager.TEXT_NO_DATA_SOURCES;
                }
                else
                {
                    result = prAlternateText + " " + LT.Get("Not available");
                }
            }

            return result;
        }

        /// <summary>
        /// Reloads all nine category boxes in a fixed order, compass first and distance log last.
        /// One try block covers them all. An exception, such as a bad index or cast, stops the
        /// remaining boxes, leaves the ones already refreshed with their new values, and is logged
        /// rather than rethrown.
        /// </summary>
        private void RefreshAllNavListBoxes()
        {
            try
            {
                SimnetKeypadManager _simNetKeypadMgr = SimnetKeypadManager.Instance;
                // Compass
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxCompass],
                    _simNetKeypadMgr.GetDataSourcesCompass(),
                    _simNetKeypadMgr.GetSelectedSourceCompass(),
                    _simNetKeypadMgr.GetSelectedSourceTagCompass());

                // WaterSpeed
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxWaterSpeed],
                    _simNetKeypadMgr.GetDataSourcesWaterSpeed(),
                    _simNetKeypadMgr.GetSelectedSourceWaterSpeed(),
                    _simNetKeypadMgr.GetSelectedSourceTagWaterSpeed());

                // Position
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxPosition],
                    _simNetKeypadMgr.GetDataSourcesPosition(),
                    _simNetKeypadMgr.GetSelectedSourcePosition(),
                    _simNetKeypadMgr.GetSelectedSourceTagPosition());

                // Wind Apparent
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxWindApparent],
                    _simNetKeypadMgr.GetDataSourcesWindApparent(),
                    _simNetKeypadMgr.GetSelectedSourceWindApparent(),
                    _simNetKeypadMgr.GetSelectedSourceTagWindApparent());

                // Wind Calculated
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxWindCalculated],
                    _simNetKeypadMgr.GetDataSourcesWindCalculated(),
                    _simNetKeypadMgr.GetSelectedSourceWindCalculated(),
                    _simNetKeypadMgr.GetSelectedSourceTagWindCalculated());

                // Depth
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxDepth],
                    _simNetKeypadMgr.GetDataSourcesDepth(),
                    _simNetKeypadMgr.GetSelectedSourceDepth(),
                    _simNetKeypadMgr.GetSelectedSourceTagDepth());

                // Temperature
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxTemperature],
                    _simNetKeypadMgr.GetDataSourcesTemperature(),
                    _simNetKeypadMgr.GetSelectedSourceTemperature(),
                    _simNetKeypadMgr.GetSelectedSourceTagTemperature());

                // Environment
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxEnvironment],
                    _simNetKeypadMgr.GetDataSourcesEnvironment(),
                    _simNetKeypadMgr.GetSelectedSourceEnvironment(),
                    _simNetKeypadMgr.GetSelectedSourceTagEnvironment());

                // DistanceLog
                RefreshSingleNavListBox((NavListBox)_dataSourceListBoxes[_indexListBoxDistanceLog],
                    _simNetKeypadMgr.GetDataSourcesDistanceLog(),
                    _simNetKeypadMgr.GetSelectedSourceDistanceLog(),
                    _simNetKeypadMgr.GetSelectedSourceTagDistanceLog());
            }
            catch (Exception exp)
            {
                // Only the exception message is written, not its stack trace.
                _traceLogFilterDataSources.WriteLine(TraceLevel.Error, exp.Message);
            }
        }

        /// <summary>
        /// Same steps as the per-category OnGUI methods, but the caller supplies the list, selected
        /// key and tag. The list has to be set first because SetNavListContent reads it back.
        /// </summary>
        private void RefreshSingleNavListBox(NavListBox prNavListBox,
            string[,] prListKeyValues,
            string prSelectedValue,
            string prAlternateText)
        {

            prNavListBox.ListKeyValues = prListKeyValues;
            
            if (prNavListBox.SelectionFormVisible)
                prNavListBox.UpdateSelectionForm();

            SetNavListContent(prNavListBox, prSelectedValue, prAlternateText);
        }

        /// <summary>
        /// Replaces each NavListBox's list with a single row, keyed by localSourceId, whose text is
        /// the translated no-data marker, and shows that text. Other control types in the array are
        /// skipped. Each box gets its own new array from the literal inside the loop. When this
        /// runs as an event handler, _dataSourceListBoxes was non-null at hookup, since hookup
        /// happens only in that case.
        /// </summary>
        private void ClearNavListContent()
        {
            string localSourceId = "7777";
            // Translated once and reused for both the row text and the shown content of every box.
            string translatedText = LT.Get(SimnetKeypadManager.TEXT_NO_DATA_SOURCES);

            foreach (Control control in _dataSourceListBoxes)
            {
                if (control is NavListBox)
                {
                    NavListBox navListBox = (NavListBox)control;
                    string[,] navListContent = {
                        {localSourceId, translatedText}
                    };
                    navListBox.ListKeyValues = navListContent;
                    navListBox.Content = translatedText;
                }
            }
        }

        /// <summary>
        /// Closes the dialog on any state change of the return button, the one button the
        /// constructor adds. Sender and event data are not examined.
        /// </summary>
        private void btn_StateChanged(object sender, MultiChangedEventArgs e)
        {
            DialogManager.CloseDialog();
        }
	}
}
