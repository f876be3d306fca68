/*
 * Builds and manages the scrollable tree of setup controls in the system setup dialog. Factory
 * helpers create themed edit, list, image, check and button leaves wired to the caller's handlers.
 * Scrolling moves _backPanel vertically inside _availableRegion, and the focus helpers then keep a
 * visible control focused. Tree configuration changes resize the panel to whole rows. Theme
 * refresh pushes _currentTheme down to the leaves. A change of large distance unit rewrites the
 * values, ranges and titles of the distance numeric boxes from the stored properties.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.SharedUI;
using Torrimex.Navsuite.MenuController;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.SharedLocalModules.AIS;
using Torrimex.Navsuite.Geo;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// Summary description for SystemSetup.
    /// </summary>
	public partial class SystemSetupDialog : NavDialog
	{
		/// <summary>
		/// Scrolling is done only by moving _backPanel.Top. A Top of 0 shows the first row, and
		/// branchOffsetExtreme (available height minus panel height) shows the last. Example with
		/// _branchHeight 30, Top -90 and extreme -300: Up gives Min(0, -60) = -60, and Down gives
		/// Max(-300, -120) = -120.
		/// </summary>
		private void ScrollButtonClicked(object sender, Torrimex.Navsuite.Common.UI.NavScrollButtonClickedEventArgs e)
		{
			CloseEditors();			
			int branchOffsetExtreme = _availableRegion.Height - _backPanel.Height;
			int branchOffset = _backPanel.Top;
			switch (e.Button)
			{
			case NavScrollButton.Top:		branchOffset = 0; break;
			case NavScrollButton.PageUp:	branchOffset = Math.Min(0, branchOffset + _branchHeight * NUM_VISIBLE_ROWS);		break;
			case NavScrollButton.Up:		branchOffset = Math.Min(0, branchOffset + _branchHeight);		break;
			case NavScrollButton.Down:		branchOffset = Math.Max(branchOffsetExtreme, branchOffset - _branchHeight);		break;
			case NavScrollButton.PageDown:	branchOffset = Math.Max(branchOffsetExtreme, branchOffset - _branchHeight * NUM_VISIBLE_ROWS);	break;
			case NavScrollButton.Bottom:	branchOffset = branchOffsetExtreme; break;
			}
			_backPanel.Top = branchOffset;
			// After the panel moves, the focused control may have left the visible band, so focus
			// is moved to the first control still in view.
			SetFocusOnFirstVisibleTreeNode();
		}

		private NavNumericBox CreateNumericBox(string title, string name, string content, decimal maxValue, decimal minValue, int decimals, NavTextboxContentChangedEventHandler handler)
		{
			// The constructor takes the limits as minimum then maximum, the reverse of this
			// method's parameter order. The separator comes from LT, so edited values follow the
			// translation's number format.
			NavNumericBox numbox = new Torrimex.Navsuite.Common.UI.NavNumericBox(minValue, maxValue, decimals, LT.DecimalSeparator);
            numbox.EditFormLocation = _dialogLocation;

			numbox.Name = name;
			numbox.CurrentTheme = _currentTheme;
			numbox.Title = title;
			numbox.Content = content;
			numbox.ButtonText = LT.Get("EDIT");
			// Every call creates a new box with its own subscription to the caller's handler;
			// nothing is shared between boxes.
			numbox.ContentChanged += handler;
			return numbox;
		}

		private NavTextBox CreateTextBox(string title, string name, string content, NavTextboxContentChangedEventHandler handler)
		{
			NavTextBox textbox = new NavTextBox();
            textbox.EditFormLocation = _dialogLocation;

			textbox.Name = name;
			textbox.CurrentTheme = _currentTheme;
			textbox.Title = title;
			textbox.Content = content;
			textbox.ButtonText = LT.Get("EDIT");
			textbox.ContentChanged += handler;
			return textbox;
		}

		private NavImageSelectBox CreateImageSelectBox(string title, string name, ArrayList images, string iconID, byte colorID, ImageSelectedDelegate handler)
		{
			NavImageSelectBox imgbox = new NavImageSelectBox();

			imgbox.Name = name;
			imgbox.Title = title;
			imgbox.CurrentTheme = _currentTheme;
			imgbox.ImageList = images;
			// The icon is drawn in the colour that UserObjectResources.Instance(0) gives for
			// colorID. Content keeps the icon id itself, not an index into images.
			imgbox.ImageIcon = ChartIcons.Instance.Get(iconID, UserObjectResources.Instance(0).GetColor(colorID));
			imgbox.SelectedColor = colorID;
			imgbox.Content = iconID;
			imgbox.ImageSelected += handler;
			return imgbox;
		}

		/// <summary>
		/// Builds a list box from the names of an enumeration type; the keys are the 1-based
		/// positions of the names and the texts are the translated names.
		/// </summary>
		/// <param name="title">Title of box</param>
		/// <param name="name">Name of box</param>
		/// <param name="enumType">Enumeration whose names fill the list</param>
		/// <param name="selectedKey">Name of the item to select, compared without case</param>
		/// <param name="handler">Handler when something is selected</param>
		private NavListBox CreateListBox(string title, string name, Type enumType, string selectedKey, NavListboxItemSelectedEventHandler handler)
		{
			string[] values = Enum.GetNames(enumType);
			int numItems = values.Length;
			string[,] listKeyValues = new string[numItems, 2];
			string selectedValue = null;

			for (int count = 0; count < numItems; count++)
			{
				string key = values[count];
				// Keys are the 1-based positions of the names, not the enum's numeric values. For
				// example, names {A, B, C} give keys "1", "2", "3" with texts LT.Get("A") and so
				// on.
				string value = (count + 1).ToString();
				listKeyValues[count, 0] = value;
				listKeyValues[count, 1] = LT.Get(key);
				// If no name matches, selectedValue stays null and the box shows empty text. A
				// null selectedKey throws NullReferenceException here.
				if (selectedKey.ToUpper() == key.ToUpper())
				{
					selectedValue = value;
				}
			}


			return CreateListBox(title, name, listKeyValues, handler, selectedValue);
		}

		/// <summary>
		/// Shows the text of the first row whose key equals selectedValue by ordinal string
		/// comparison. If no row matches, Content is left as the empty string.
		/// </summary>
		private NavListBox CreateListBox(string title, string name, string[,] listKeyValues, NavListboxItemSelectedEventHandler handler, string selectedValue)
		{
			string selectedText = String.Empty;
			for (int count = 0; count < listKeyValues.GetLength(0); count++)
			{
				if (selectedValue == listKeyValues[count,0])
				{
					selectedText = listKeyValues[count,1];
					break;
				}
			}

			NavListBox box = new NavListBox();
									
			box.Name = name;
			box.Title = title;
			box.Content = selectedText;
			box.ListKeyValues = listKeyValues;
			box.ItemSelected += handler;
			box.CurrentTheme = _currentTheme;
			return box;
		}

		/// <summary>
		/// Works like the five-argument overload, except that the text shown is what
		/// SetSelectedText returns for the looked-up text and alternateSelectedText.
		/// </summary>
		private NavListBox CreateListBox(string title, string name, string[,] listKeyValues, NavListboxItemSelectedEventHandler handler, string selectedValue, string alternateSelectedText)
		{
			string selectedText = String.Empty;
			for (int count = 0; count < listKeyValues.GetLength(0); count++)
			{
				if (selectedValue == listKeyValues[count,0])
				{
					selectedText = listKeyValues[count,1];
					break;
				}
			}
			
			// The lookup runs first, so SetSelectedText receives String.Empty when selectedValue
			// matches no key.
			selectedText = SetSelectedText(selectedText, alternateSelectedText);

			NavListBox box = new NavListBox();
									
			box.Name = name;
			box.Title = title;
			box.Content = selectedText;
			box.ListKeyValues = listKeyValues;
			box.ItemSelected += handler;
			box.CurrentTheme = _currentTheme;
			return box;
		}

        /// <summary>
        /// The box's state lives only in Checked; no Content text is set here.
        /// </summary>
        private NavCheckBox CreateCheckBox(string title, string name, bool intialValue, NavCheckBoxStateChangedEventHandler handler)
        {
            NavCheckBox box = new NavCheckBox();

            box.Name = name;
            box.Title = title;
            box.Checked = intialValue;
            box.StateChanged += handler;
            return box;
        }

		/// <summary>
		/// A null handler is allowed and leaves ButtonClicked with no subscriber from this method.
		/// </summary>
		private NavTreeButton CreateTreeButton(string title, string name, string buttonText, EventHandler clickEventHandler)
		{
			NavTreeButton button = new NavTreeButton();
			if (clickEventHandler != null)
			{
				button.ButtonClicked += new EventHandler(clickEventHandler);
			}
			button.Name = name;
			button.Title = title;
			button.ButtonText = buttonText;
			return button;
		}

        /// <summary>
        /// Positions are compared in screen coordinates. The visible band runs from the top of
        /// _availableRegion down by its height. If the current focus (or the manager's default when
        /// nothing is focused) has its centre inside the band, nothing changes.
        /// </summary>
        public void SetFocusOnFirstVisibleTreeNode()
        {
            FocusManager focusManager = base.FocusManagerProvider.GetFocusManager();
            Point avail = PointToScreen(_availableRegion.Location);
            int topBound = avail.Y;
            int bottomBound = topBound + _availableRegion.Height;

            IFocusable current = focusManager.GetFocus();
            if (current == null)
            {
                current = focusManager.Default();
            }
            Point pt = current.FocusCenter;

            // check if current focus is still visible
            if (pt.Y >= topBound && pt.Y <= bottomBound)
            {
                return;
            }

            // Branches are walked in order. A branch header wins if its centre is at or below the
            // top bound. Otherwise, if the branch is expanded, its first focusable child strictly
            // below the top bound wins. Either kind of hit stops the walk.
            IFocusable newFocus = null;
            foreach (NavTreeBranch branch in _branches)
            {
                pt = branch.FocusCenter;
                if (pt.Y >= topBound)
                {
                    newFocus = branch;
                    break;
                }
                if (branch.Expanded)
                {
                    foreach (Control control in branch.Controls)
                    {
                        current = control as IFocusable;
                        if (current != null)
                        {
                            pt = current.FocusCenter;
                            if (pt.Y > topBound)
                            {
                                newFocus = current;
                                break;
                            }
                        }
                    }
                    if (newFocus != null)
                    {
                        break;
                    }
                }
            }

            // If the focus manager does not accept newFocus (it returns a different control),
            // focus goes to the first focusable control found inside newFocus, if there is one.
            if (focusManager.SetFocus(newFocus) != newFocus)
            {
                IFocusable[] focusables = FocusManager.FindFocusableControls(newFocus as Control);
                if (focusables.Length > 0)
                {
                    focusManager.SetFocus(focusables[0]);
                }
            }
        }

        /// <summary>
        /// For an expanded branch, the last child is scrolled into view first and the branch itself
        /// second. The second adjustment can override the first, so the branch header stays visible
        /// when the whole branch does not fit.
        /// </summary>
        public void EnsureFocusVisible()
        {
            Control ctl = base.FocusManagerProvider.GetFocusManager().GetFocus() as Control;
            if (ctl == null)
            {
                return;
            }
            if (ctl is NavTreeBranch)
            {
                NavTreeBranch branch = (NavTreeBranch)ctl;
                if (branch.Expanded)
                {
                    EnsureVisible(branch.Controls[branch.Controls.Count - 1]);
                }
            }
            EnsureVisible(ctl);
        }

        /// <summary>
        /// Shifts the back panel by exactly the amount that ctl sticks out above or below this
        /// dialog's client area, using screen rectangles. Example: a control whose top is 20 px
        /// above the client top makes Top grow by 20. The result is not clamped to the scroll
        /// limits used in ScrollButtonClicked.
        /// </summary>
        private void EnsureVisible(Control ctl)
        {
            Rectangle wRect = ctl.RectangleToScreen(ctl.ClientRectangle);
            Rectangle client = this.RectangleToScreen(this.ClientRectangle);
            if (wRect.Top < client.Top)
            {
                _backPanel.Top += client.Top - wRect.Top;
            }
            else if (wRect.Bottom > client.Bottom)
            {
                _backPanel.Top -= wRect.Bottom - client.Bottom;
            }
        }

		private void TreeConfigurationChanged(object sender, NavTreeConfigurationChangedArgs e)
		{
			// The row count comes from the tree's event. Resizing happens before the focus check
			// so that visibility is judged against the new height.
			SetHeight(e.BranchVisibleRowCount);
            EnsureFocusVisible();
		}

		private void SetHeight(int visRowCount)
		{
			// Example: 5 visible rows with _branchHeight 30 make both the back panel and the tree
			// 150 px tall.
			int height = visRowCount * _branchHeight;
			_backPanel.Height = _tree.Height = height;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are disposed only on the managed-dispose path; the base
			// class is always called.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Only direct children of _tree whose exact type is NavTreeBranch are visited, because
		/// GetType equality skips subclasses. The branches themselves are not themed here, only
		/// their leaves that implement IHasTheme.
		/// </summary>
		protected override void RefreshTheme()
		{
			base.DialogMenu.CurrentTheme = _currentTheme;
			_scroll.CurrentTheme = _currentTheme;
			foreach (Control branch in _tree.Controls)
			{
				if (branch.GetType() == typeof(NavTreeBranch))
				{
					foreach (Control leaf in branch.Controls)
					{
						IHasTheme theme = leaf as IHasTheme;
                        if (theme != null)
						{
							theme.CurrentTheme = _currentTheme;
						}
					}
				}
			}
		}

		private void UpdateForDistanceLargeUnitsChanged(DistanceUnitsLarge newUnits)
		{
			// Controls are found by name. Any control not present in the tree comes back null and
			// is skipped below, so each group of updates is independent.
			NavNumericBox numboxWaypointArrivalDistance = (NavNumericBox)GetControl("NavigationWaypointArrival");
			NavNumericBox numboxTracksDistanceTrackPoint = (NavNumericBox)GetControl("TracksDistanceTrackPoint");
			NavListBox listboxUnitsDistanceLarge = (NavListBox)GetControl("UnitsDistanceLarge");
			NavNumericBox numboxAISProximityRadius = (NavNumericBox)GetControl("ProximityRadius");
			NavNumericBox numboxAISCPALimit = (NavNumericBox)GetControl("CPAlimit");
			NavNumericBox numboxFilterByDistance = (NavNumericBox)GetControl("FilterByDistance");

			// Arrival and track distances are stored as Distance values. The AIS radius and CPA
			// minimum are stored in meters and wrapped, so every value can be converted to the
			// chosen unit.
			Distance navProp = GlobalProperties.Instance.NavigationWaypointArrivalDistance;
			Distance tracksProp = GlobalProperties.Instance.TracksDistanceToCreate;
			Distance aisProxRadProp = Distance.Meters(GlobalProperties.Instance.AISProximityRadius);
			Distance aisCPALimitProp = Distance.Meters(GlobalProperties.Instance.AISCPAMin);

			string navText;
			string tracksText;
			string aisProxMaxText;
			string aisCPALimitText;
			string aisFilterByDistText;

			string navigationWaypointArrivalDistanceLargeVal;
			string tracksDistanceTrackPointVal;
			string aisProxRadiusVal;
			string aisCPALimitDistanceVal;
			string aisFilterByDistanceVal;

			decimal navMax;
			decimal navMin;

			decimal tracksMax;
			decimal tracksMin;

			decimal aisProxMax;
			decimal aisProxMin;

			decimal aisCPALimitMax;
			decimal aisCPALimitMin;

			decimal aisFilterMax;
			decimal aisFilterMin;

			double navVal;
			double tracksVal;
			double aisProxRadVal;
			double aisCPALimitVal;
			double aisFilteringVal;

			// The unit label in the titles comes from cInfoLargeDistance's current display unit,
			// not from newUnits.
			string localUnits = LT.Get(this.cInfoLargeDistance.CurrentDisplayUnit);
			AISHandler currentAIS = SharedModuleManager.AISHandler;

			// Each case sets minimum, maximum, converted value and range text together, and the
			// numbers in the text repeat the limits. Any unit other than Kilometers and Miles
			// takes the default branch, which converts with InNM.
			switch (newUnits)
			{
                case DistanceUnitsLarge.Kilometers:
					{
						navMax = 2;
						navMin = 0.02M; 
						navVal = navProp.InKM;
						// Example: with separator "," this yields "(0,02-2 " followed by the unit
						// label and ")".
						navText = "(0"+LT.DecimalSeparator+"02-2 " + localUnits +")";

						tracksMax = 20;
						tracksMin = 0.02M; 
						tracksVal = tracksProp.InKM;
						tracksText = "(0"+LT.DecimalSeparator+"02-20 " + localUnits +")";
						
						aisProxMax = 55;
						aisProxMin = 0.02M; 
						aisProxRadVal = aisProxRadProp.InKM;
						aisProxMaxText = "(0"+LT.DecimalSeparator+"02-55 " + localUnits +")";

						aisCPALimitMax = 9;
						aisCPALimitMin = 0.02M;
						aisCPALimitVal = aisCPALimitProp.InKM;
						aisCPALimitText = "(0" + LT.DecimalSeparator + "02-9 " + localUnits + ")";

						aisFilterMax = 555;
						aisFilterMin = 0.02M;
						// The AIS filter distance is read from the AIS handler in meters, not from
						// GlobalProperties.
						aisFilteringVal = Distance.Meters(currentAIS.FilterDistanceMax).InKM;
                        aisFilterByDistText = "(0" + LT.DecimalSeparator + "02-555 " + localUnits + ")"; 
					} break;
				case DistanceUnitsLarge.Miles:
					{
						navMin = 0.01M; 
						navMax = 1;
						navVal = navProp.InSM;
						navText = "(0"+LT.DecimalSeparator+"01-1 " + localUnits +")";

						tracksMax = 10;
						tracksMin = 0.01M; 
						tracksVal = tracksProp.InSM;
						tracksText = "(0"+LT.DecimalSeparator+"01-10 " + localUnits +")";
						
						aisProxMax = 35;
						aisProxMin = 0.01M; 
						aisProxRadVal = aisProxRadProp.InSM;
						aisProxMaxText = "(0"+LT.DecimalSeparator+"01-35 " + localUnits +")";

						aisCPALimitMax = 6;
						aisCPALimitMin = 0.01M;
						aisCPALimitVal = aisCPALimitProp.InSM;
						aisCPALimitText = "(0" + LT.DecimalSeparator + "01-6 " + localUnits + ")";

						aisFilterMax = 345;
						aisFilterMin = 0.01M;
						aisFilteringVal = Distance.Meters(currentAIS.FilterDistanceMax).InSM;
                        aisFilterByDistText = "(0" + LT.DecimalSeparator + "01-345 " + localUnits + ")"; 
					} break;
				default:
					{
						navMin = 0.01M; 
						navMax = 1;
						navVal = navProp.InNM;
						navText = "(0"+LT.DecimalSeparator+"01-1 " + localUnits +")";

						tracksMax = 10;
						tracksMin = 0.01M; 
						tracksVal = tracksProp.InNM;
						tracksText = "(0"+LT.DecimalSeparator+"01-10 " + localUnits +")";
						
						aisProxMax = 30;
						aisProxMin = 0.01M; 
						aisProxRadVal = aisProxRadProp.InNM;
						aisProxMaxText = "(0"+LT.DecimalSeparator+"01-30 " + localUnits +")";

						aisCPALimitMax = 5;
						aisCPALimitMin = 0.01M;
						aisCPALimitVal = aisCPALimitProp.InNM;
						aisCPALimitText = "(0" + LT.DecimalSeparator + "01-5 " + localUnits + ")";

						aisFilterMax = 300;
						aisFilterMin = 0.01M;
						aisFilteringVal = Distance.Meters(currentAIS.FilterDistanceMax).InNM;
                        aisFilterByDistText = "(0" + LT.DecimalSeparator + "01-300 " + localUnits + ")"; 
					} break;
			}
	
			// All values are shown with two decimals in LT's number format; for example, 0.504 in
			// the chosen unit becomes "0.50" with a dot separator.
			navigationWaypointArrivalDistanceLargeVal = navVal.ToString("0.00", LT.NumberFmt);
			tracksDistanceTrackPointVal = tracksVal.ToString("0.00", LT.NumberFmt);
			aisProxRadiusVal = aisProxRadVal.ToString("0.00", LT.NumberFmt);
			aisCPALimitDistanceVal = aisCPALimitVal.ToString("0.00", LT.NumberFmt);
			aisFilterByDistanceVal = aisFilteringVal.ToString("0.00", LT.NumberFmt);// Filter by range (distance)
		
			if (listboxUnitsDistanceLarge != null)
			{
				// The list box shows the translated unit name, matching the texts that LT.Get
				// produces for list entries.
				listboxUnitsDistanceLarge.Content = LT.Get(newUnits);
			}
			if (numboxAISProximityRadius != null)
			{
				numboxAISProximityRadius.Content = aisProxRadiusVal;
				numboxAISProximityRadius.Title = LT.Get("Proximity radius") + ' ' + aisProxMaxText;
				// Content is set before SetLimits, so the new limits apply to later edits of the
				// converted value.
				numboxAISProximityRadius.SetLimits(aisProxMin, aisProxMax);
			}
			if (numboxAISCPALimit != null)
			{
				numboxAISCPALimit.Content = aisCPALimitDistanceVal;
				numboxAISCPALimit.Title = LT.Get("CPA limit") + ' ' + aisCPALimitText;
				numboxAISCPALimit.SetLimits(aisCPALimitMin, aisCPALimitMax);
			}
            if (numboxFilterByDistance != null)
            {
                numboxFilterByDistance.Content = aisFilterByDistanceVal;
                numboxFilterByDistance.Title = LT.Get("Filter by distance") + ' ' + aisFilterByDistText;
                numboxFilterByDistance.SetLimits(aisFilterMin, aisFilterMax);
            }
			if (numboxWaypointArrivalDistance != null)
			{
				// The title is rebuilt each time from the translated label plus the range text, so
				// a unit change replaces the whole title rather than appending to it.
				numboxWaypointArrivalDistance.Content = navigationWaypointArrivalDistanceLargeVal;
				numboxWaypointArrivalDistance.Title = LT.Get("Waypoint Arrival Distance") + ' ' + navText;
				numboxWaypointArrivalDistance.SetLimits(navMin, navMax);
			}
			if (numboxTracksDistanceTrackPoint != null)
			{
				numboxTracksDistanceTrackPoint.Content = tracksDistanceTrackPointVal;
				numboxTracksDistanceTrackPoint.Title = LT.Get("Distance to create track point") + ' ' +tracksText;
				numboxTracksDistanceTrackPoint.SetLimits(tracksMin, tracksMax);
			}
		}
	}
}
