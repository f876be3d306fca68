namespace Torrimex.Navsuite.UI
{
    /// <summary>
    /// Identifier of an application (pane) soft-key menu definition in Data/Menus.xml.
    /// </summary>
    public enum ApplicationMenu
    {
        AppSelectorBasicMenu,
        Tools
    }

    /// <summary>
    /// Identifier of a dialog soft-key menu definition in Data/Menus.xml.
    /// </summary>
    public enum ApplicationDialogMenu
    {
        DialogSavePageConfirm,
        DialogPageEdit,
        AISFilterByType,
        AISList,
        AISMessagesDetail,
        AISMessagesList,
        AISSourcesDetail,
        ChooseImageMenu,
        CopyMediaMenu,
        DeleteLogFileMenu,
        EditMediaMusicMenu,
        EditMediaVideoMenu,
        EntertainmentSetupMenu,
        GroupRepetitionInterval,
        KeypadControllerMenu,
        NmeaConfigFileMenu,
        SetMediaLocationMenu,
        SoftwareVersionInfo,
        TimeZoneSetupMenu,
        UpgradeProgressCMap,
        UpgradeRemoteHardware
    }
}
