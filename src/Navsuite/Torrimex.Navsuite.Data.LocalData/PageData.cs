using System.Data;

namespace Torrimex.Navsuite.Data.LocalData
{
    /// <summary>
    /// Data set of the pages: table Pages (PageKey, Title, DisplayType, InstrumentsBarOn, Apps, Views).
    /// Apps and Views list the panes' applications and views, comma separated, one per pane.
    /// </summary>
    public class PageData : DataSet
    {
        public PageData()
        {
            DataSetName = "PageData";
            DataTable pages = Tables.Add("Pages");
            DataColumn pageKey = pages.Columns.Add("PageKey", typeof(string));
            pages.Columns.Add("Title", typeof(string));
            pages.Columns.Add("DisplayType", typeof(string));
            pages.Columns.Add("InstrumentsBarOn", typeof(bool));
            pages.Columns.Add("Apps", typeof(string));
            pages.Columns.Add("Views", typeof(string));
            pages.PrimaryKey = new DataColumn[] { pageKey };
        }

        public DataTable Pages
        {
            get { return Tables["Pages"]; }
        }
    }
}
