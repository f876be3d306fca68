using System;
using System.Management;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp.CMapImageUpdater
{
    /// <summary>Helper class for detecting USB devices being attached to and removed from the computer.</summary>
    public class WMIHelper : IDisposable
    {
        #region Members
        private ManagementEventWatcher Watcher;

        /// <summary>
        /// Set the value of this event if you wish to check for USB devices being removed from the system.
        /// </summary>
        public event USBDeviceRemoved USBDeviceRemoved;

        /// <summary>
        /// Set the value of this event to retrieve notification when a USB device is attached to the sysyem.
        /// </summary>
        public event USBDeviceAdded USBDeviceAdded;
        #endregion

        #region Constructors
        /// <summary>Default constructor.</summary>
        public WMIHelper()
        {
            try
            {
                WqlEventQuery query = new WqlEventQuery();
                // __InstanceOperationEvent covers creation, deletion and modification. The handler
                // must work out which one happened from the device state.
                query.EventClassName = "__InstanceOperationEvent";
                // WMI polls for changes at this interval, so a notification can arrive up to about
                // a second late.
                query.WithinInterval = new TimeSpan(0, 0, 1);
                // Win32_USBControllerDevice is an association whose Dependent property holds the
                // path of the attached device.
                query.Condition = @"TargetInstance ISA 'Win32_USBControllerDevice' ";
                Watcher = new ManagementEventWatcher(query);
                Watcher.EventArrived += new EventArrivedEventHandler(Watcher_EventArrived);
                Watcher.Start();
            }
            catch (Exception exception)
            {
                // A failed start is only published. Watcher then stays null, no events are raised,
                // and Dispose skips the teardown.
                ExceptionManager.Publish(exception);
            }
        }
        #endregion

        #region Public Methods
        #region IDisposable Members
        /// <summary>Releases resources held by this object.</summary>
        public void Dispose()
        {
            if (Watcher != null)
            {
                // A new delegate still removes the one added in the constructor, because delegates
                // compare equal by target and method.
                Watcher.EventArrived -= new EventArrivedEventHandler(Watcher_EventArrived);
                Watcher.Stop();
                Watcher.Dispose();
                // Nulling the watcher makes a second Dispose a no-op.
                Watcher = null;
            }
        }
        #endregion

        /// <summary>
        /// Call this method when you want to get some information on whether a USB CD drive is available on the system.
        /// This method is very useful to check whether the update DVD has been inserted into the computer.
        /// </summary>
        /// <param name="driveName">If there is an available CD Rom drive, this string will hold its name on return from this method.
        /// Otherwise, the string will be empty.</param>
        /// <param name="mediaLoaded">On return, whether media has been loaded on the drive.</param>
        /// <returns>One of the CDRomDriveAvailabilityEnum values representing whether a CD Rom is available.</returns>
        public CDRomDriveAvailabilityEnum IsUSBCDROMDriveAvailable(out string driveName, out bool mediaLoaded)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_CDROMDrive"))
                {
                    foreach (ManagementObject drive in searcher.Get())
                    {
                        // A case-sensitive "USB" in any of the three properties counts. The first
                        // matching drive is returned even if others exist. A null property throws,
                        // and the catch turns that into Not_Available.
                        if (
                            drive["DeviceID"].ToString().Contains("USB") ||
                            drive["Name"].ToString().Contains("USB") ||
                            drive["Caption"].ToString().Contains("USB")
                            )
                        {
                            driveName = drive["Drive"].ToString();
                            mediaLoaded = Convert.ToBoolean(drive["mediaLoaded"]);
                            // Enum.Parse accepts the numeric Availability string, so a code with
                            // no matching member comes back as an undefined value instead of
                            // failing.
                            return (CDRomDriveAvailabilityEnum)Enum.Parse(typeof(CDRomDriveAvailabilityEnum), drive["Availability"].ToString());
                        }
                    }

                    // No USB drive found: empty name, no media, Not_Available.
                    mediaLoaded = false;
                    driveName = string.Empty;
                    return CDRomDriveAvailabilityEnum.Not_Available;
                }
            }
            catch (Exception exception)
            {
                // Any failure gives the same result as no drive, after it is published.
                ExceptionManager.Publish(exception);
                mediaLoaded = false;
                driveName = string.Empty;
                return CDRomDriveAvailabilityEnum.Not_Available;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>Raises the event for a removed USB device.</summary>
        private void OnUSBDeviceRemoved()
        {
            if (USBDeviceRemoved != null)
                USBDeviceRemoved();
        }

        private void OnUSBDeviceAdded(object sender, PropertyDataCollection properties)
        {
            if (USBDeviceAdded != null)
                USBDeviceAdded();
        }


        /// <summary>
        /// Raised on a WMI thread, not the GUI thread, so subscribers must marshal before touching
        /// controls. A device that can no longer be loaded counts as removed. A modification event
        /// for a present device is reported as added.
        /// </summary>
        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            bool bWasRemoved = false;
            ManagementBaseObject inst = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            string dependent = inst["Dependent"].ToString();
            using (ManagementObject device = new ManagementObject(dependent))
            {
                try
                {
                    device.Get();
                }
                catch (ManagementException)
                {
                    // we get here is the device was removed
                    bWasRemoved = true;
                    OnUSBDeviceRemoved();
                }
                if (!bWasRemoved)
                {
                    // A device object that loads with no properties is also treated as removed.
                    if (device.Properties.Count == 0)
                    {
                        bWasRemoved = true;
                        OnUSBDeviceRemoved();
                    }
                    else
                        OnUSBDeviceAdded(this, device.Properties);
                }
            }
        }
        #endregion
    }
}
