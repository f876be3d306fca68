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

        public DialogApplication()
        {
            MenuController menuController = new MenuController();

            _pageSelectorPane = new PageSelectorPaneForm();
            _pageSelectorController = new PageSelectorController(_pageSelectorPane, this);
            _pageSelectorController.SetUpApplicationMenu(menuController);
            _pageSelectorController.SetUpDialogs(menuController);
        }

        /// <summary>
        /// The pane that picks and edits the favourite pages.
        /// </summary>
        public PageSelectorPaneForm PageSelectorPane
        {
            get { return _pageSelectorPane; }
        }
    }
}
