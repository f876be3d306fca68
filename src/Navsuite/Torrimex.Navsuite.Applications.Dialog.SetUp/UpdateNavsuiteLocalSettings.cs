/*
 * Serialisable cache accessor that upserts one name/value pair into the LocalSettings table of a
 * NavsuiteLocalSettings dataset. AccessCache updates the row found by name, or adds a new row when
 * none exists, and always returns null.
 */
using System;
using System.Data;

using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.SetupProperties;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
	#region DataAccess Classes
	/// <summary>
	/// Data accessor to write a local setting.
	/// </summary>
	[Serializable]
	public class UpdateNavsuiteLocalSettings : BaseCacheAccessor
	{
		#region Private attributes
        private string _SettingName;
        private string _SettingValue;
		#endregion

		#region C-Stor
		/// <param name="settingName"></param>
		/// <param name="settingValue"></param>
		public UpdateNavsuiteLocalSettings(string settingName, string settingValue)
		{
			this._SettingName = settingName;
			this._SettingValue = settingValue;
            _RequiredDataSetName = "Torrimex.Navsuite.Data.LocalData.NavsuiteLocalSettings";
		}
		#endregion

		#region Implementation of abstract method
		/// <summary>
		/// Implement the abstract method.
		/// </summary>
		/// <param name="dataSet"></param>
		/// <returns></returns>
		public override object AccessCache(DataSet dataSet)
		{
            // The dataset must be a NavsuiteLocalSettings; any other type gives null here.
            var navsuiteLocalSettings = dataSet as Data.LocalData.NavsuiteLocalSettings;
			var settingRows = navsuiteLocalSettings.LocalSettings;
			// FindBySettingName looks the row up by the table's key column, so setting names are
			// unique and a missing name returns null.
			var settingRow = settingRows.FindBySettingName(this._SettingName);

			if (settingRow == null)
			{
				settingRow = settingRows.NewLocalSettingsRow();
				// The name is set before the row is added, because the key column must be filled
				// when the row joins the table.
				settingRow.SettingName = this._SettingName;
				settingRow.SettingValue = this._SettingValue;

				settingRows.AddLocalSettingsRow(settingRow);
			}
			else
			{
				settingRow.SettingValue = this._SettingValue;
			}
			return null;
		}
		#endregion
	}
	#endregion
}
