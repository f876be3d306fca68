namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// The Dialog application: its panes and their controllers, with the menus and dialogs the
    /// controllers set up from the menu definitions.
    /// </summary>
    public class DialogApplication
    {
        private readonly PageSelectorPaneForm _pageSelectorPane;
        private readonly PageSelectorController _pageSelectorController;
        private readonly AppSelectorPaneForm _appSelectorPane;
        private readonly AppSelectorController _appSelectorController;

        public DialogApplication()
        {
            MenuController menuController = new MenuController();

            _pageSelectorPane = new PageSelectorPaneForm();
            _pageSelectorController = new PageSelectorController(_pageSelectorPane, this);
            _pageSelectorController.SetUpApplicationMenu(menuController);
            _pageSelectorController.SetUpDialogs(menuController);

            _appSelectorPane = new AppSelectorPaneForm();
            _appSelectorController = new AppSelectorController(_appSelectorPane, this);
            _appSelectorController.SetUpApplicationMenu(menuController);
            _appSelectorController.SetUpDialogs(menuController);
        }

        /// <summary>
        /// The pane that picks and edits the favourite pages.
        /// </summary>
        public PageSelectorPaneForm PageSelectorPane
        {
            get { return _pageSelectorPane; }
        }

        /// <summary>
        /// The pane that picks the application of a pane and opens System Setup.
        /// </summary>
        public AppSelectorPaneForm AppSelectorPane
        {
            get { return _appSelectorPane; }
        }
    }
}
