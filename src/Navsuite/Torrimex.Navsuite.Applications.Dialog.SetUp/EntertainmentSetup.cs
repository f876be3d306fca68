/*
 * Keeps the volume levels of four entertainment settings in a grid dialog and saves a changed
 * level to the data cache. A selected row loads its level into the level button and its slider.
 * Slider moves rewrite that row's cell, and save or cancel either sends the cell's value to the
 * cache or puts back the level held from before the first move. _levelBeforeSlider is the state
 * ShowLevel, SaveLevel and CancelLevel share.
 */
using System;
using System.Collections;
using System.Linq;
using Torrimex.Navsuite.Applications.Dialog.SetUp.DataCacheAccessors;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Data.GlobalData;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    /// <summary>
    /// The application volume levelling dialog: the volume, in percent, of each entertainment application
    /// (music and video jukebox, DVD, CD), kept in the EntertainmentSettingsData. A row is picked and its
    /// level set with the slider: OK (or the slider closing by itself) saves it, Cancel restores it.
    /// </summary>
    public class EntertainmentSetup
    {
        /// <summary>
        /// Index i of Settings pairs with index i of Titles, and SaveLevel uses the same index for
        /// its slot among the four levels, so both arrays must keep this length and order.
        /// </summary>
        private static readonly string[] Settings = { "MusicJukeBoxVolume", "VideoJukeBoxVolume", "DVDVolume", "CDVolume" };
        private static readonly string[] Titles = { "Music Jukebox", "Video Jukebox", "DVD", "CD" };

        private NavScrollingGridDialog _dialogVolume;
        /// <summary>
        /// The cell text before the first slider move since the last save or cancel; null while no
        /// move is pending.
        /// </summary>
        private string _levelBeforeSlider;

        /// <summary>
        /// Raised when the dialog asks to be closed.
        /// </summary>
        public event DialogClosedDelegate DialogClosed;

        public NavScrollingGridDialog DialogVolume
        {
            get
            {
                if (_dialogVolume == null)
                {
                    _dialogVolume = new NavScrollingGridDialog("Volume");
                    _dialogVolume.GridRowSelected += VolumeRowSelected;
                }
                return _dialogVolume;
            }
        }

        public ArrayList GetDialogVolumeLevellingDelegates()
        {
            // The four handlers come in a fixed order: return, save, slider value, cancel.
            return new ArrayList
            {
                new MultiChangedEventHandler(DoReturn),
                new EventHandler(SaveLevel),
                new ValueChangedEventHandler(ShowLevel),
                new EventHandler(CancelLevel)
            };
        }

        /// <summary>
        /// Lists the applications with their saved levels.
        /// </summary>
        public void InitialiseVolumeDialog()
        {
            DialogVolume.DialogTitle = LT.Get("Application Volume Leveling");
            // The field can be used from here on, because the DialogVolume call above created the
            // dialog.
            _dialogVolume.GridInitialise(2, 45, new[] { 0.7f, 0.3f });
            _dialogVolume.GridAddHeaderRow(string.Empty, LT.Get("Application"), LT.Get("Volume"));
            EntertainmentSettingsData data = (EntertainmentSettingsData)DataCache.Instance.GetDataSet(typeof(EntertainmentSettingsData));
            for (int i = 0; i < Settings.Length; i++)
            {
                EntertainmentSettingsData.SettingsRow row = (EntertainmentSettingsData.SettingsRow)data.Settings.Rows.Find(Settings[i]);
                // A setting with no row in the data set gets no grid row.
                if (row != null)
                {
                    _dialogVolume.GridAddRow(Settings[i], new[] { LT.Get(Titles[i]), row.SettingValue });
                }
            }
            // The button is read from the dialog's menu, so that menu must already hold btnLevel
            // on MainPanel. The button stays disabled until a row is selected.
            LevelButton.State = ButtonState.Disabled;
        }

        private MultiButton LevelButton
        {
            get { return _dialogVolume.DialogMenu.GetButton("MainPanel", "btnLevel"); }
        }

        private string SelectedSetting
        {
            get { return _dialogVolume.GridSelectedRowCodes().FirstOrDefault(); }
        }

        private void VolumeRowSelected(object sender, GridRowSelectedEventArgs e)
        {
            string setting = SelectedSetting;
            LevelButton.State = setting == null ? ButtonState.Disabled : ButtonState.Enabled;
            LevelButton.AdditionalButtonText = setting == null ? string.Empty : _dialogVolume.GridGetCellText(setting, 1);
            if (setting != null)
            {
                // The cell must hold a whole number: "60" puts the slider at 60.
                LevelButton.SliderValue = int.Parse(LevelButton.AdditionalButtonText);
            }
        }

        /// <summary>
        /// Shows the level the slider is moved to.
        /// </summary>
        private void ShowLevel(object sender, ValueChangedEventArgs e)
        {
            string setting = SelectedSetting;
            if (setting != null)
            {
                // The level is kept only on the first move, so moving 60 to 65 to 70 leaves "60"
                // to restore.
                _levelBeforeSlider = _levelBeforeSlider ?? _dialogVolume.GridGetCellText(setting, 1);
                SetLevelText(setting, ((int)e.NewValue).ToString());
            }
        }

        private void SaveLevel(object sender, EventArgs e)
        {
            string setting = SelectedSetting;
            _levelBeforeSlider = null;
            if (setting != null)
            {
                // Only the selected setting's slot gets a level: saving CDVolume at 40 sends -1,
                // -1, -1, 40.
                int[] levels = { -1, -1, -1, -1 };
                levels[Array.IndexOf(Settings, setting)] = int.Parse(_dialogVolume.GridGetCellText(setting, 1));
                DataCache.Instance.AccessDataCache(new UpdateEntertainmentSettings(null, null, -1, -1, levels[0], levels[1], levels[2], levels[3]));
            }
        }

        private void CancelLevel(object sender, EventArgs e)
        {
            string setting = SelectedSetting;
            // With no slider move since the last save or cancel, there is nothing to restore.
            if (setting != null && _levelBeforeSlider != null)
            {
                SetLevelText(setting, _levelBeforeSlider);
                LevelButton.SliderValue = int.Parse(_levelBeforeSlider);
            }
            _levelBeforeSlider = null;
        }

        private void SetLevelText(string setting, string level)
        {
            // First throws when no row has the code. The cell and the button text are updated
            // together.
            _dialogVolume.GridRows().First(r => r.Code == setting).Cells[1].Text = level;
            LevelButton.AdditionalButtonText = level;
        }

        private void DoReturn(object sender, MultiChangedEventArgs e)
        {
            if (DialogClosed != null)
            {
                // The key is "Volume", the one the dialog was created with.
                DialogClosed(this, new DialogClosedEventArgs(_dialogVolume.Key));
            }
        }
    }
}
