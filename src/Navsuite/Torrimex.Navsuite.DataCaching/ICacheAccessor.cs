using System.Data;

namespace Torrimex.Navsuite.DataCaching
{
    /// <summary>
    /// An operation run by the data cache against one of its data sets.
    /// </summary>
    public interface ICacheAccessor
    {
        /// <summary>
        /// Full type name of the data set the operation needs.
        /// </summary>
        string RequiredDataSetName { get; }

        /// <summary>
        /// Runs the operation on the data set.
        /// </summary>
        object AccessCache(DataSet dataSet);
    }

    /// <summary>
    /// Base class of the data-cache accessors; names the data set it needs.
    /// </summary>
    public abstract class BaseCacheAccessor : ICacheAccessor
    {
        /// <summary>
        /// Full type name of the data set the accessor needs.
        /// </summary>
        protected string _RequiredDataSetName;

        /// <summary>
        /// Full type name of the data set the accessor needs.
        /// </summary>
        public string RequiredDataSetName
        {
            get { return _RequiredDataSetName; }
        }

        /// <summary>
        /// Runs the accessor on the data set.
        /// </summary>
        public abstract object AccessCache(DataSet dataSet);
    }
}
