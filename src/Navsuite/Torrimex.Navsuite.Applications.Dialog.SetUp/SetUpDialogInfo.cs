/*
 * Declares delegate signatures for dialog open and close events and for copy-percentage display
 * callbacks.
 */
namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    public delegate void DialogOpenDelegate(object sender, DialogOpenEventArgs e);
    public delegate void DialogClosedDelegate(object sender, DialogClosedEventArgs e);
    public delegate void ShowCopyPercentageDelegate(bool showpercentage, string percentage);
}
