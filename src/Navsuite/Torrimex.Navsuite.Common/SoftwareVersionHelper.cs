namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// The version of the running Navsuite software.
    /// </summary>
    public static class SoftwareVersionHelper
    {
        /// <summary>
        /// The version of the program's assembly.
        /// </summary>
        public static string SoftwareVersion
        {
            get { return typeof(SoftwareVersionHelper).Assembly.GetName().Version.ToString(); }
        }
    }
}
