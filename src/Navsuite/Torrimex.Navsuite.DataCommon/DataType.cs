namespace Torrimex.Navsuite.DataCommon
{
    /// <summary>
    /// Kind of persisted data, backed up, restored and reset as a whole. Each is the data sets of the
    /// namespace Torrimex.Navsuite.Data.&lt;kind&gt;.
    /// </summary>
    public enum DataType
    {
        /// <summary>Routes and waypoints.</summary>
        NavigationData,
        /// <summary>The settings of this console (pages, applications, local settings).</summary>
        LocalData,
        /// <summary>The settings shared by all consoles.</summary>
        GlobalData
    }
}
