using System;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when the AIS settings are reset to factory defaults: the AIS handler restores its
    /// console-local settings (filters, display options, sort orders).
    /// </summary>
    public class AISRestoreLocalSettingsEventArgs : EventArgs
    {
    }
}
