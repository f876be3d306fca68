namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    using System;

    /// <summary>Enum representing possible statuses of the directory being checked for database availability.
    /// 
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Feature = "renaming")]
    public enum DatabaseInfoErrorEnum
    {
        /// <summary>The path to the database location on the target logical disk is empty. 
        /// Check this value in the configuration file (CMapDatabasePathKey)</summary>
        Database_Path_Is_Empty,
        /// <summary>No volume name in the database directory is available.</summary>
        No_Volume,
        /// <summary>No issue number in the database directory is available.</summary>
        No_Issue_Number,
        /// <summary>The database directory name does not contain a separator string (which by default is "_")</summary>
        No_Name_Separator,
        /// <summary>No database name math istring is available in the configuration file.
        /// Check the CMapDatabaseNameMatchKey value in the configuration file.</summary>
        No_Database_Name_Math_Is_Specified_In_Configuration_File,
        /// <summary>No target logical disk is set in the configuration file.
        /// Check the TargetLogicalDiskKey value in the configuration file.</summary>
        No_Target_Logical_Disk_Is_Specified_In_Configuration_File,
        /// <summary>The database directory name does not match the database name math string.</summary>
        Database_Name_Does_Not_Contain_Match,
        /// <summary>The database issue number cannot be converted to an int. There is a format problem with hte issue number.</summary>
        Issue_Number_Format_Is_Wrong,
        /// <summary>There is no error. Proceed with the operation.</summary>
        No_Error,
        /// <summary>No check on the database has been performed yet.</summary>
        Not_Initialised
    }
}
