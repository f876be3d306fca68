/*
 * Serialisable cache accessor that writes chosen entertainment settings into the Settings rows of
 * an EntertainmentSettingsData dataset. One constructor takes the paths, CD format and bitrate and
 * four volumes; the other takes only the eject flag. Each value keeps an "unset" marker, so
 * AccessCache overwrites only the rows whose value was supplied and leaves every other row
 * unchanged. Values are stored as their ToString text.
 */
using System;
using System.Data;

using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.Data.GlobalData;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp.DataCacheAccessors
{
	/// <summary>
	/// Data accessor to write the entertainment settings.
	/// </summary>
	[Serializable]
	public class UpdateEntertainmentSettings : BaseCacheAccessor
	{
		#region Private attributes
		/// <summary>
		/// A bool has no spare value to mean "unset", so _EjectRecordedCDSet records whether the
		/// eject flag was supplied; only the bool constructor sets it.
		/// </summary>
		private bool _EjectRecordedCD;
		private bool _EjectRecordedCDSet = false;

		/// <summary>
		/// Empty string and -1 mean "leave unchanged", so this accessor cannot write an empty path
		/// or a value of -1.
		/// </summary>
		private string _HDVideoPath = string.Empty;
		private string _HDMusicPath = string.Empty;
		private int _RecordCDFormat = -1;
		private int _RecordCDBitrate = -1;
		private int _MusicJukeboxVolume = -1;
		private int _VideoJukeboxVolume = -1;
		private int _DVDVolume = -1;
		private int _CDVolume = -1;
		#endregion

		#region C-Stor
		/// <summary>
		/// C stor
		/// </summary>
		/// <param name="HDVideoPath"></param>
		/// <param name="HDMusicPath"></param>
		/// <param name="RecordCDFormat"></param>
		/// <param name="RecordCDBitrate"></param>
		/// <param name="MusicJukeBoxVolume"></param>
		/// <param name="VideoJukeBoxVolume"></param>
		/// <param name="DVDVolume"></param>
		/// <param name="CDVolume"></param>
		public UpdateEntertainmentSettings(string HDVideoPath, string HDMusicPath, int RecordCDFormat, int RecordCDBitrate, int MusicJukeBoxVolume, int VideoJukeBoxVolume, int DVDVolume, int CDVolume  )
		{
			// A null path is kept as empty, which means that setting is not written.
			if(HDVideoPath != null) { _HDVideoPath = HDVideoPath; }
			if(HDMusicPath != null) { _HDMusicPath = HDMusicPath; }
			_RecordCDFormat = RecordCDFormat;
			_RecordCDBitrate = RecordCDBitrate;
			_MusicJukeboxVolume = MusicJukeBoxVolume;
			_VideoJukeboxVolume = VideoJukeBoxVolume;
			_DVDVolume = DVDVolume;
			_CDVolume = CDVolume;
			// Both constructors name the same dataset type, which AccessCache casts to.
			_RequiredDataSetName = "Torrimex.Navsuite.Data.GlobalData.EntertainmentSettingsData";
		}

		/// <summary>
		/// C stor
		/// </summary>
		/// <param name="EjectRecordedCD"></param>
		public UpdateEntertainmentSettings(bool EjectRecordedCD )
		{
			// All other fields keep their unset markers, so a cache access through this
			// constructor changes only the EjectRecordedCD row.
			_EjectRecordedCD = EjectRecordedCD;
			_EjectRecordedCDSet = true;
			_RequiredDataSetName = "Torrimex.Navsuite.Data.GlobalData.EntertainmentSettingsData";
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
			// The dataset must be an EntertainmentSettingsData; for any other type the cast gives
			// null and the loop dereferences it.
			var entertainmentSettingsData = dataSet as EntertainmentSettingsData;
			foreach(EntertainmentSettingsData.SettingsRow settingsRow in entertainmentSettingsData.Settings.Rows)
			{
				// Rows whose name matches no case are left as they are.
				switch(settingsRow.SettingName)
				{
					case "HDDVideoMediaPath":
						if(_HDVideoPath != string.Empty)
						{
			                settingsRow.SettingValue = this._HDVideoPath;
						}
						break;
					case "HDMusicPath":
						if(_HDMusicPath != string.Empty)
						{
							settingsRow.SettingValue = this._HDMusicPath;
						}
						break;
					case "RecordCDFormat":
						if(_RecordCDFormat != -1)
						{
							// Numbers are stored as text, e.g. a format of 2 becomes "2".
							settingsRow.SettingValue = this._RecordCDFormat.ToString();
						}
						break;
					case "RecordCDBitrate":
						if(_RecordCDBitrate != -1)
						{
							settingsRow.SettingValue = this._RecordCDBitrate.ToString();
						}
						break;
					case "EjectRecordedCD":
						if(_EjectRecordedCDSet)
						{
							// bool.ToString writes "True" or "False".
							settingsRow.SettingValue = this._EjectRecordedCD.ToString();
						}
						break;
					case "MusicJukeBoxVolume":
						if(_MusicJukeboxVolume != -1)
						{
							settingsRow.SettingValue = this._MusicJukeboxVolume.ToString();
						}
						break;
					case "VideoJukeBoxVolume":
						if(_VideoJukeboxVolume != -1)
						{
							settingsRow.SettingValue = this._VideoJukeboxVolume.ToString();
						}
						break;
					case "DVDVolume":
						if(_DVDVolume != -1)
						{
							settingsRow.SettingValue = this._DVDVolume.ToString();
						}
						break;
					case "CDVolume":
						if(_CDVolume != -1)
						{
							settingsRow.SettingValue = this._CDVolume.ToString();
						}
						break;
				}
			}
			// no object to return
			return null;
		}
		#endregion	
	}
}
