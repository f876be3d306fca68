/*
 * Declares the callback signatures for USB device arrival, removal and per-file update notices,
 * and the drive and media kinds used to classify storage.
 */
#region Using Directives



using Torrimex.Toolkit.ExceptionManagement;

#endregion

namespace Torrimex.Navsuite.Applications.Dialog.SetUp.CMapImageUpdater
{
    public delegate void USBDeviceRemoved();

    public delegate void USBDeviceAdded();

    /// <summary>
    /// Receives the name of the file being handled, as a plain string.
    /// </summary>
    public delegate void UpdateInfoDel(string fileName);

    [System.Reflection.Obfuscation(Feature = "renaming")]
    public enum DiscTypeEnum
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named member.
        /// </summary>
        Unknown = 1,
        Removable,
        Local,
        Network,
        CD,
        RamDisc
    } ;

    [System.Reflection.Obfuscation(Feature = "renaming")]
    public enum MediaTypeEnum
    {
        /// <summary>
        /// Here Unknown is 0, so an unset field reads as Unknown, unlike DiscTypeEnum.
        /// </summary>
        Unknown = 0,
        Floppy_1And2mb = 1,
        Floppy_1And44mb = 2,
        Floppy_2And88mb = 3,
        Floppy_20And8mb = 4,
        Floppy_720kb = 5,
        Floppy_360kb = 6,
        Floppy_320kb = 7,
        Floppy_320kb_ = 8,
        Floppy_180kb = 9,
        Floppy_160kb = 10,
        Removable = 11,
        Fixed_Disc = 12,
        Floppy_120kb = 13,
        Floppy_640kb_ = 14,
        Floppy2_640kb = 15,
        Floppy2_720kb = 16,
        Floppy2_1And2mb = 17,
        Floppy_1And23mb_ = 18,
        Floppy2_1And23mb = 19,
        Floppy_128mb = 20,
        Floppy_256kb = 21,
        Floppy2_256kb_ = 22
    } ;
}
