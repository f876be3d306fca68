using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.DataCaching
{
    /// <summary>
    /// Process-wide cache of the typed data sets. Each data set persists as &lt;Kind&gt;/&lt;TypeName&gt;.xml in the
    /// folder named by the "DataFolder" setting, its kind being the last part of its namespace (GlobalData,
    /// LocalData, NavigationData); until it is first saved it is read from the defaults shipped in Data/Defaults.
    /// </summary>
    public class DataCache
    {
        private static readonly object _instanceLock = new object();
        private static DataCache _instance;

        private readonly Dictionary<Type, DataSet> _dataSets = new Dictionary<Type, DataSet>();
        private readonly string _dataFolder;

        private DataCache()
        {
            _dataFolder = AppSettingsHelper.GetFolder("DataFolder", "NSData");
        }

        /// <summary>
        /// The data cache of this process.
        /// </summary>
        public static DataCache Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new DataCache();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// The folder the data sets are kept in.
        /// </summary>
        public string DataFolder
        {
            get { return _dataFolder; }
        }

        /// <summary>
        /// The cached data set of a type, loaded on first use.
        /// </summary>
        public DataSet GetDataSet(Type dataSetType)
        {
            lock (_dataSets)
            {
                DataSet dataSet;
                if (!_dataSets.TryGetValue(dataSetType, out dataSet))
                {
                    dataSet = (DataSet)Activator.CreateInstance(dataSetType);
                    Read(dataSet);
                    _dataSets[dataSetType] = dataSet;
                }
                return dataSet;
            }
        }

        /// <summary>
        /// Runs an accessor on the data set it names and saves that data set.
        /// </summary>
        /// <returns>What the accessor returns.</returns>
        public object AccessDataCache(ICacheAccessor accessor)
        {
            DataSet dataSet = GetDataSet(FindType(accessor.RequiredDataSetName));
            lock (dataSet)
            {
                object result = accessor.AccessCache(dataSet);
                dataSet.AcceptChanges();
                string path = GetPath(dataSet.GetType());
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                dataSet.WriteXml(path);
                return result;
            }
        }

        /// <summary>
        /// Reads a cached data set again: from its file, or from the shipped defaults where it has none.
        /// </summary>
        internal void Reload(Type dataSetType)
        {
            DataSet dataSet = GetDataSet(dataSetType);
            lock (dataSet)
            {
                dataSet.Clear();
                Read(dataSet);
            }
        }

        private void Read(DataSet dataSet)
        {
            string path = GetPath(dataSet.GetType());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (!File.Exists(path))
            {
                path = Path.Combine(AppSettingsHelper.ShippedDataFolder, "Defaults", dataSet.GetType().Name + ".xml");
            }
            if (File.Exists(path))
            {
                dataSet.ReadXml(path, XmlReadMode.IgnoreSchema);
            }
            dataSet.AcceptChanges();
        }

        /// <summary>
        /// The file a data set is saved in.
        /// </summary>
        internal string GetPath(Type dataSetType)
        {
            string dataNamespace = dataSetType.Namespace;
            return Path.Combine(_dataFolder, dataNamespace.Substring(dataNamespace.LastIndexOf('.') + 1), dataSetType.Name + ".xml");
        }

        private static Type FindType(string typeName)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new ArgumentException("No data set named " + typeName);
        }
    }
}
