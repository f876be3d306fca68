using System;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    /// <summary>
    /// Arguments of DialogClosedDelegate: the key of the dialog that asks to be closed.
    /// </summary>
    public class DialogClosedEventArgs : EventArgs
    {
        public DialogClosedEventArgs(string dialogKey)
        {
            DialogKey = dialogKey;
        }

        public string DialogKey { get; private set; }
    }

    /// <summary>
    /// Arguments of DialogOpenDelegate: the key of the dialog to open.
    /// </summary>
    public class DialogOpenEventArgs : EventArgs
    {
        public DialogOpenEventArgs(string dialogKey)
        {
            DialogKey = dialogKey;
        }

        public string DialogKey { get; private set; }
    }

    /// <summary>
    /// Availability of a CD-ROM drive: the values of Win32_CDROMDrive.Availability, and Not_Available
    /// when there is no such drive.
    /// </summary>
    public enum CDRomDriveAvailabilityEnum
    {
        Not_Available = 0,
        Other = 1,
        Unknown = 2,
        Running = 3,
        Warning = 4,
        In_Test = 5,
        Not_Applicable = 6,
        Power_Off = 7,
        Off_Line = 8,
        Off_Duty = 9,
        Degraded = 10,
        Not_Installed = 11,
        Install_Error = 12,
        Power_Save_Unknown = 13,
        Power_Save_Low_Power_Mode = 14,
        Power_Save_Standby = 15,
        Power_Cycle = 16,
        Power_Save_Warning = 17,
        Paused = 18,
        Not_Ready = 19,
        Not_Configured = 20,
        Quiesced = 21
    }
}
