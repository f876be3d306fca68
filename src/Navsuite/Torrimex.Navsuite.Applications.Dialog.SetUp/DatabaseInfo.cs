/*
 * Parses a chart database folder path such as "C:\Charts\ABC_Issue_12" into a volume, a database
 * name and an issue number, then rebuilds folder names from those parts. SetDatabaseInfo must run
 * first: it loads the separators from app settings, falling back to "_" and "Issue", and fills
 * every field. Until it runs, the separators and name fields are null. Each failed check records
 * its reason in Error and returns false.
 */
using System;
using System.Linq;
using System.Text;
using System.Configuration;
using System.IO;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    public struct DatabaseInfo
    {
        private int _IssueNumber;
        public int IssueNumber { get { return _IssueNumber; } set { _IssueNumber = value; } }
        private string _DBName;
        public string DBName { get { return _DBName; } set { _DBName = value; } }
        private string _VolumeName;
        public string VolumeName { get { return _VolumeName; } set { _VolumeName = value; } }

        private string _NameSeparator;//"_" by default
        private string _IssueSeparator;//"Issue" by default

        public string GetNameSeparator() { return _NameSeparator; }

        public string GetIssueSeparator() { return _IssueSeparator; }

        /// <summary>
        /// Builds only the folder name from the parsed parts, ending in a directory separator; for
        /// the example path with default separators this yields "ABC_Issue_12\".
        /// </summary>
        public string GetDirectoryNameWithoutVolume()
        {
            StringBuilder pathName = new StringBuilder();

            pathName.Append(_DBName);
            pathName.Append(_NameSeparator);
            pathName.Append(_IssueSeparator);
            pathName.Append(_NameSeparator);
            pathName.Append(_IssueNumber.ToString());
            pathName.Append(System.IO.Path.DirectorySeparatorChar);

            return pathName.ToString();
        }
        /// <summary>
        /// Places the folder directly under the volume root, so the example path yields
        /// "C:\ABC_Issue_12\" and the intermediate "Charts" level is not kept.
        /// </summary>
        public string GetDirectoryFullName()
        {
            StringBuilder pathName = new StringBuilder();

            pathName.Append(_VolumeName);
            pathName.Append(System.IO.Path.DirectorySeparatorChar);
            pathName.Append(_DBName);
            pathName.Append(_NameSeparator);
            pathName.Append(_IssueSeparator);
            pathName.Append(_NameSeparator);
            pathName.Append(_IssueNumber.ToString());
            pathName.Append(System.IO.Path.DirectorySeparatorChar);

            return pathName.ToString();
        }

        private DatabaseInfoErrorEnum _Error;
        public DatabaseInfoErrorEnum Error { get { return _Error; } }

        /// <summary>
        /// The separators are stored before any check, so they are set even when this returns
        /// false; the other fields are written only on success.
        /// </summary>
        public bool SetDatabaseInfo(string fullPath)
        {
            _NameSeparator = ConfigurationManager.AppSettings["CMapImageUpdaterNameSeparator"];
            _NameSeparator = string.IsNullOrEmpty(_NameSeparator) ? "_" : _NameSeparator;
            _IssueSeparator = ConfigurationManager.AppSettings["CMapImageUpdaterIssueSeparator"];
            _IssueSeparator = string.IsNullOrEmpty(_IssueSeparator) ? "Issue" : _IssueSeparator;

            if (string.IsNullOrEmpty(fullPath))
            {
                _Error = DatabaseInfoErrorEnum.Database_Path_Is_Empty;
                return false;
            }

            if (!fullPath.Contains(Path.VolumeSeparatorChar.ToString()))
            {
                _Error = DatabaseInfoErrorEnum.No_Volume;
                return false;
            }

            if(!fullPath.Contains(_IssueSeparator))
            {
                _Error = DatabaseInfoErrorEnum.No_Issue_Number;
                return false;
            }

            if (!fullPath.Contains(_NameSeparator))
            {
                _Error = DatabaseInfoErrorEnum.No_Name_Separator;
                return false;
            }

            // With a trailing separator, Path.GetDirectoryName returns the database folder itself
            // rather than its parent.
            if (!fullPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                fullPath = fullPath + System.IO.Path.DirectorySeparatorChar.ToString();
            }

            // Every character of the name separator acts as a delimiter. The example gives
            // ["C:\Charts\ABC", "Issue", "12\"].
            string[] strArrResult = fullPath.Split(_NameSeparator.ToCharArray());

            int cnt = strArrResult.Length;
            int issueIndex = 0;//typical index of _IssueSeparator position in strArrResult

            // Finds the first token that contains the issue separator; in the example that is
            // index 1.
            for (int i = 0; i < cnt; i++)
            {
                if (strArrResult[i].Contains(_IssueSeparator))
                {
                    issueIndex = i;
                    break;
                }
            }
            // Uses the token after the issue marker, or the marker token itself when it is last,
            // with directory separators removed: "12\" becomes "12".
            string issueNumberString = ((issueIndex + 1) < cnt ? strArrResult[issueIndex + 1] : strArrResult[issueIndex]).Replace(System.IO.Path.DirectorySeparatorChar.ToString(), "");
            int issueNumberInteger;
            bool succeeded = int.TryParse(issueNumberString, out issueNumberInteger);
            if (!succeeded)
            {
                _Error = DatabaseInfoErrorEnum.Issue_Number_Format_Is_Wrong;
                return false;
            }
            this._IssueNumber = issueNumberInteger;
            // Keeps the volume separator, giving "C:".
            this._VolumeName = fullPath.Substring(0, fullPath.IndexOf(Path.VolumeSeparatorChar) +1);
            DirectoryInfo dirInfo = new DirectoryInfo(Path.GetDirectoryName(fullPath));
            // Cuts the folder name one character before the issue separator, dropping a single
            // name-separator character: "ABC_Issue_12" gives "ABC".
            this._DBName = dirInfo.Name.Substring(0, dirInfo.Name.IndexOf(_IssueSeparator) - 1);

            _Error = DatabaseInfoErrorEnum.No_Error;
            return true;
        }
    }
}
