using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Data.LocalData;
using Torrimex.Navsuite.DataCaching;

namespace Torrimex.Navsuite.Applications
{
    /// <summary>
    /// Persistent store of the pages (layout, applications and views of the panes, title), kept in the
    /// PageData data set of the data cache. Page01 is the home page; Page02 on are the favourites.
    /// </summary>
    public class PageDataController
    {
        /// <summary>
        /// Number of favourite pages.
        /// </summary>
        public const int NumFavourites = 17;

        /// <summary>
        /// Prefix of the page keys ("Page02", ...).
        /// </summary>
        public const string PageKey = "Page";

        private static readonly PageDataController _instance = new PageDataController();

        public static PageDataController Instance
        {
            get { return _instance; }
        }

        private static DataTable Pages
        {
            get { return ((PageData)DataCache.Instance.GetDataSet(typeof(PageData))).Pages; }
        }

        /// <summary>
        /// The titles of all pages by page key.
        /// </summary>
        public IDictionary GetPageTitles()
        {
            Hashtable titles = new Hashtable();
            foreach (DataRow row in Pages.Rows)
            {
                titles[row["PageKey"]] = row["Title"];
            }
            return titles;
        }

        public string GetPageTitle(string pageId)
        {
            DataRow row = Pages.Rows.Find(pageId);
            return row == null ? string.Empty : (string)row["Title"];
        }

        /// <summary>
        /// The settings of a page by name: Title, DisplayType, InstrumentsBarOn, Apps, Views.
        /// </summary>
        public Dictionary<string, string> GetAllSettingsForPage(string pageId)
        {
            DataRow row = Pages.Rows.Find(pageId);
            return Pages.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c].ToString());
        }

        /// <summary>
        /// Stores a page; a null layout keeps the page's layout.
        /// </summary>
        public void SavePage(string pageId, DisplayType? layout, string title, bool instrumentsBarOn, List<ApplicationType?> apps, List<string> views)
        {
            DataCache.Instance.AccessDataCache(new SavePageAccessor(pageId, layout, title, instrumentsBarOn,
                string.Join(",", apps.Select(a => a.HasValue ? a.Value.ToString() : string.Empty)), string.Join(",", views)));
        }

        /// <summary>
        /// Data accessor that writes one page.
        /// </summary>
        private class SavePageAccessor : BaseCacheAccessor
        {
            private readonly object[] _values;
            private readonly DisplayType? _layout;

            public SavePageAccessor(string pageId, DisplayType? layout, string title, bool instrumentsBarOn, string apps, string views)
            {
                _values = new object[] { pageId, title, null, instrumentsBarOn, apps, views };
                _layout = layout;
                _RequiredDataSetName = typeof(PageData).FullName;
            }

            public override object AccessCache(DataSet dataSet)
            {
                DataTable pages = ((PageData)dataSet).Pages;
                DataRow row = pages.Rows.Find(_values[0]);
                if (row == null)
                {
                    row = pages.NewRow();
                    row[0] = _values[0];
                    row["DisplayType"] = DisplayType.Weed.ToString();
                    pages.Rows.Add(row);
                }
                _values[2] = _layout.HasValue ? _layout.Value.ToString() : row["DisplayType"];
                row.ItemArray = _values;
                return null;
            }
        }
    }
}
