/*
 * Abstract base for a pane that shows a grid of MultiButtons next to the application menu.
 * Subclasses fill _buttonLayout, call SetLayoutArrayIndices and supply the menu delegates.
 * SetFocusableControls sets up focus either for the topmost open dialog or for the pane and menu
 * together. AppUIModeChanged forces CAB mode and moves focus between the grid and the menu,
 * remembering the last grid button. Pan steps a tick-key target index with wrap-around and skips
 * empty or disabled cells. Button state changes go out through a private event that callers join
 * with the add and remove methods.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using Torrimex.Navsuite;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.SharedLocalModules;
using Torrimex.Navsuite.Common;


namespace Torrimex.Navsuite.Applications.Dialog
{
    public abstract class ButtonMatrixPaneForm : PaneBaseControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The first index is the column and the second is the row, matching how Pan and
        /// SetLayoutArrayIndices read the array.
        /// </summary>
        protected Torrimex.Navsuite.Common.UI.MultiButton[,] _buttonLayout;
        /// <summary>
        /// Pan moves one of these two target indices by reference and checks the cell they address
        /// after each step.
        /// </summary>
        protected int _tickKeyTargetColumn = 0;
        protected int _tickKeyTargetRow = 0;
        /// <summary>
        /// These hold the highest valid column and row indices; they stay -1 until
        /// SetLayoutArrayIndices runs.
        /// </summary>
        protected int _lastColIndex = -1;
        protected int _lastRowIndex = -1;
        /// <summary>
        /// Holds the grid button that had focus before focus moved to the menu, so it can be
        /// restored on the way back.
        /// </summary>
        private IFocusable _LastMatrixButtonFocus;
        public abstract ArrayList GetApplicationMenuDelegates();

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

        }

        /// <summary>
        /// The attribute demands that callers on the stack carry the strong-name identity with this
        /// public key before the constructor runs.
        /// </summary>
        [StrongNameIdentityPermissionAttribute(SecurityAction.Demand, PublicKey="00240000048000009400000006020000002400005253413100040000010001006F1F6A263BACCEBA23AA9400DDE9354FE7779BF2CB7B79813971BCD9A66FB23692ACA9BC3786937DBF9FAC296E6C407C4EB3B71DFD8703A10311512639EF1A18B557EC1D8E2984EDA208E4C0D41B8D779552CB4795B0958EDECE2F0969A297CA6DCEA5D1A3DB09FB9CCB0D044BBDA1654CCFFDEBF8EF5A0E0DDB57885F4394C0")]
        public ButtonMatrixPaneForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
        }
        
        public override bool PanEvent(System.Windows.Forms.Keys keyCode)
        {
            // Every pan key is handled here and reported as consumed.
            FocusTransfer(keyCode);

            return true;
        }

        public override void Cleanup()
        {
        }

        protected override bool MustPreserveView
        {
            get
            {
                return false;
            }
        }
        #region BuildupPaneFocus
        /// <summary>
        /// Both "last focus" fields are filled only while they are null, so positions saved earlier
        /// survive when focus is rebuilt.
        /// </summary>
        protected override void SetFocusableControls()
        {
            if (HasOpenDialogs)
            {
                _PaneFocusManager.SetFocusableControls(false, TopDialog.GetFocusableControls());
                _PaneFocusManager.SetPolicy(TopDialog.GetFocusPolicy());
                TopDialog.InitFocus(_PaneFocusManager);
            }
            else
            {
                _PaneFocusManager.SetFocusableControls(false, pnlPane, _ApplicationMenu);
                _PaneFocusManager.SetPolicy(new FocusPolicy2D());
                _ApplicationMenu.InitFocus();
                if (_LastMatrixButtonFocus == null)
                    _LastMatrixButtonFocus = GetFirstButton();
                if (base.PaneLastFocus == null)
                    PaneLastFocus = _PaneFocusManager.GetFocus();
            }
        }
        #endregion

        protected virtual IFocusable GetFirstButton()
        {
            // This assumes cell [0,0] exists and is set; subclasses can override it to choose
            // another start.
            return _buttonLayout[0, 0];
        }

        public override void AppUIModeChanged(UIMode newMode)
        {
            //Disable new UI mode while using this class
            SharedModuleManager.UIModeHandler.Mode = UIMode.CAB;

            // Move focus between Matrix and Menu on UI mode change
            IFocusable currentFocus = _PaneFocusManager.GetFocus();
            if(currentFocus != null)
            {
                // if focus is in Matrix, save focus before switching to Menu
                if(currentFocus.FocusCenter.X < pnlPane.Width)
                {
                    _LastMatrixButtonFocus = currentFocus;

                    // restore menu focus
                    IFocusable menuFocus = ApplicationMenu.CurrentPanel.LastFocus;
                    currentFocus = _PaneFocusManager.SetFocus(menuFocus);

                    // if Menu had no focus to restote
                    if(currentFocus != menuFocus)
                    {
                        ApplicationMenu.InitFocus();
                    }
                }
                else
                {
                    // if Matrix had no focus to restote
                    if(_LastMatrixButtonFocus == null)
                        _LastMatrixButtonFocus = GetFirstButton();

                    currentFocus = _PaneFocusManager.SetFocus(_LastMatrixButtonFocus);
                }
            }
            else
            {
                // If nothing has focus at all, the current menu panel receives it.
                ApplicationMenu.CurrentPanel.SetFocus();
            }
        }

        protected override UIMode PaneMode
        {
            get
            {
                return UIMode.CAB;
            }
        }

        /// <summary>
        /// Pass _tickKeyTargetColumn or _tickKeyTargetRow as dimension, because the skip test reads
        /// those fields. For example, with upperLimit 3, start 1 and increment +1, where cell 2 is
        /// disabled and cell 3 is null: the index moves to 2 and recurses with panned 1, then to 3
        /// with panned 2, then wraps to 0, where an enabled cell stops the recursion.
        /// </summary>
        protected void Pan(int increment, ref int dimension, int upperLimit, int panned = 0)
        {

            dimension += increment;

            if(dimension < 0)
                dimension = upperLimit;
            else if(dimension > upperLimit)
                dimension = 0;

            // once the whole row or column has been panned through, it stays where it began
            if(panned < upperLimit && (_buttonLayout[_tickKeyTargetColumn,_tickKeyTargetRow] == null || _buttonLayout[_tickKeyTargetColumn,_tickKeyTargetRow].State==Torrimex.Navsuite.Common.UI.ButtonState.Disabled)) 
            {
                Pan(increment, ref dimension, upperLimit, panned + 1);
            }
        }

        protected void ButtonHighlightExpired(object sender , EventArgs e)
        {
            _tickKeyTargetColumn = -1;

        }

        protected void SetLayoutArrayIndices()
        {
            // For example, a 4 by 3 layout gives a last column of 3 and a last row of 2.
            this._lastColIndex = this._buttonLayout.GetLength(0) - 1;
            this._lastRowIndex = this._buttonLayout.GetLength(1) - 1;
        }

        #region ButtonStateChanged Event
        // Event to fire when state of a multi-button changes
        private event Torrimex.Navsuite.Common.UI.MultiChangedEventHandler ButtonStateChanged;

        public void AddButtonStateChangedEventHandler(Torrimex.Navsuite.Common.UI.MultiChangedEventHandler eh)
        {
            ButtonStateChanged += eh;

        }

        public void RemoveButtonStateChangedEventHandler(Torrimex.Navsuite.Common.UI.MultiChangedEventHandler eh)
        {
            this.ButtonStateChanged -= eh;
        }

        protected void FireButtonStateChanged(MultiChangedEventArgs args)
        {
            // When no handler is attached, the event is null and nothing is raised.
            if(ButtonStateChanged != null)
            {
                ButtonStateChanged(this, args);
            }
        }
        #endregion

        protected override MenuIndicatorMode UseMenuIndicator()
        {
            return MenuIndicatorMode.Show;
        }

        public override void ToggleMenuMode()
        {
            // Do nothing because this application class does not support the menu
            // mode toggling as it is
        }

        public override bool BorderVisible
        {
            get
            {
                return base.BorderVisible;
            }
            set
            {
                // The setter ignores the value passed in and always sets false, so the border
                // stays hidden whatever the caller asks.
                base.BorderVisible = false;
            }
        }
    }
}
