// Stand-in for the Navsuite shell, the host program that shows the applications' panes on the display
// and switches pages and applications; it is not rebuilt here. This window shows the Dialog application's
// panes (one at a time; the pane key switches), gives them the current page, routes the keypad's arrow,
// Enter and Escape keys to them, and shows what a pane asks for (it has no charts or radar to switch to,
// nor other applications to start).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorInterface;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// The window that plays the Navsuite shell's part.
    /// </summary>
    public class NavsuiteShellForm : Form
    {
        /// <summary>The key that shows the other pane of the Dialog application.</summary>
        public const Keys PaneKey = Keys.F2;

        private readonly DialogApplication _application;
        private readonly Label _lblRequest = new Label();
        private PaneBaseControl _shownPane;

        public NavsuiteShellForm(DialogApplication application)
        {
            _application = application;
            Text = "Navsuite";
            ClientSize = new Size(1000, 720);
            _lblRequest.Dock = DockStyle.Top;
            _lblRequest.Height = 30;
            _lblRequest.TextAlign = ContentAlignment.MiddleLeft;
            foreach (ButtonMatrixPaneForm pane in new ButtonMatrixPaneForm[] { application.PageSelectorPane, application.AppSelectorPane })
            {
                pane.Dock = DockStyle.Fill;
                pane.Visible = false;
                pane.AddButtonStateChangedEventHandler(Pane_ButtonStateChanged);
                Controls.Add(pane);
            }
            Controls.Add(_lblRequest);
            application.AppSelectorPane.ChangePaneMode = "FullPane";
            ShowPane(application.PageSelectorPane);
            ShowPage(PageDataController.PageKey + "01");
            EventMediatorFacade.Subscribe(this, true);
        }

        protected override void Dispose(bool disposing)
        {
            EventMediatorFacade.Unsubscribe(this);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows one of the Dialog application's panes in place of the other.
        /// </summary>
        public void ShowPane(PaneBaseControl pane)
        {
            if (_shownPane != null)
            {
                _shownPane.Visible = false;
            }
            _shownPane = pane;
            pane.Visible = true;
        }

        /// <summary>
        /// What the panes ask for: "Page|PageNN" shows that page.
        /// </summary>
        private void Pane_ButtonStateChanged(object sender, MultiChangedEventArgs e)
        {
            string[] request = e.EventTemplate.DomainData.Split('|');
            switch (request[0])
            {
                case "Page":
                    ShowPage(request[1]);
                    break;
                case "ChangePane":
                    _lblRequest.Text = LT.Get("Application") + ": " + LT.Get("ApplicationType" + request[1]) + " (" + LT.Get(request[request.Length - 1]) + ")";
                    break;
                case "Setup":
                    _lblRequest.Text = LT.Get("Setup") + ": " + LT.Get(request[1]);
                    break;
            }
        }

        /// <summary>
        /// An application asked to be started (e.g. the C-Map chart manager): the window shows the request.
        /// </summary>
        [EventHandler(typeof(ApplicationManagementEventArgs))]
        private void OnApplicationManagement(ApplicationManagementEventArgs e)
        {
            _lblRequest.Text = LT.Get("Launch") + ": " + LT.Get(e.ApplicationKey) + " (" + e.MachineName + ")";
        }

        /// <summary>
        /// Makes a page the current one: the page selector is given its key, layout, panes and
        /// instruments bar, and the window shows its title.
        /// </summary>
        private void ShowPage(string pageId)
        {
            Dictionary<string, string> settings = PageDataController.Instance.GetAllSettingsForPage(pageId);
            PageSelectorPaneForm pane = _application.PageSelectorPane;
            pane.AppPageID = pageId;
            pane.AppPageLayout = (DisplayType)Enum.Parse(typeof(DisplayType), settings["DisplayType"]);
            pane.InstrumentsBarOn = bool.Parse(settings["InstrumentsBarOn"]);
            PaneBaseControl[] panes = settings["Apps"].Split(',').Where(a => a.Length > 0)
                .Select((a, position) => (PaneBaseControl)new PagePane((ApplicationType)Enum.Parse(typeof(ApplicationType), a)) { PanePosition = position }).ToArray();
            pane.Panes = panes;
            _application.AppSelectorPane.CurrentPanes = panes;
            // The application selector is shown in the active pane's place: what it shows on the active pane appears over it.
            _application.AppSelectorPane.PanePosition = panes[0].PanePosition;
            _application.AppSelectorPane.ActivePane = _application.AppSelectorPane;
            _application.AppSelectorPane.SetApplicationAvailability();
            _lblRequest.Text = LT.Get("Page") + ": " + settings["Title"];
        }

        /// <summary>
        /// The keypad: arrow keys move the focus of the pane, Enter presses what has the focus; a text or
        /// list box being edited (shown) keeps its keys.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            PaneBaseControl pane = _shownPane;
            Control target = Control.FromHandle(msg.HWnd);
            if ((target is TextBoxBase || target is ComboBox) && target.Visible)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return pane.PanEvent(keyData);
                case PaneKey:
                    ShowPane(pane == _application.PageSelectorPane ? (PaneBaseControl)_application.AppSelectorPane : _application.PageSelectorPane);
                    return true;
                case Keys.Escape:
                    MultiButton returnButton = pane.HasOpenDialogs && pane.TopDialog.DialogMenu != null
                        ? FocusManager.FindFocusableControls(pane.TopDialog.DialogMenu).OfType<MultiButton>().FirstOrDefault(b => b.IsReturn) : null;
                    if (returnButton != null)
                    {
                        returnButton.Press();
                        return true;
                    }
                    break;
                case Keys.Enter:
                    IFocusable focus = pane.GetFocusManager().GetFocus();
                    if (focus != null)
                    {
                        focus.Press();
                        return true;
                    }
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A pane of the current page, which the shell would show: it stands for its application.
        /// </summary>
        private class PagePane : PaneBaseControl
        {
            public PagePane(ApplicationType applicationType)
            {
                _applicationType = applicationType;
            }
        }
    }
}
