using System.Data;

namespace Torrimex.Navsuite.Data.LocalData
{
    /// <summary>
    /// The applications of the application selector: table Menu with MenuName (a text key),
    /// Function ("&lt;ApplicationType&gt;|&lt;n&gt;"), Enabled ("Enabled" or not) and ImageFile.
    /// </summary>
    public class MenuData : DataSet
    {
        private readonly DataTable _menu = new DataTable("Menu");

        /// <summary>
        /// Creates the empty data set.
        /// </summary>
        public MenuData()
        {
            DataSetName = "MenuData";
            _menu.Columns.Add("MenuName", typeof(string));
            _menu.Columns.Add("Function", typeof(string));
            _menu.Columns.Add("Enabled", typeof(string));
            _menu.Columns.Add("ImageFile", typeof(string));
            Tables.Add(_menu);
        }

        /// <summary>
        /// The table of applications, in button order.
        /// </summary>
        public DataTable Menu
        {
            get { return _menu; }
        }
    }
}
