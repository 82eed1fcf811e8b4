namespace Ixtelin.Synapse3.Common
{
    using System;
    using System.Collections.Generic;
    using Contract.Common;

    /// <summary>
    /// Functions shared by the pages.
    /// </summary>
    public static class UtilityFunctions
    {
        /// <summary>
        /// Raised when a page asks the host to open its reset window.
        /// </summary>
        public static event EventHandler OpenResetWindow;

        /// <summary>
        /// Gets the ids of the profiles being written to on-board memory.
        /// </summary>
        public static List<int> OBMProcessingProfilesIds { get; } = new List<int>();

        /// <summary>
        /// Gives the service's Device of the application's device.
        /// </summary>
        /// <param name="deviceInfo">The application's device.</param>
        /// <returns>The device.</returns>
        public static Device ConvertDevice(DeviceInfo deviceInfo)
        {
            // An implicit upcast: the same object is returned, not a copy.
            return deviceInfo;
        }

        /// <summary>
        /// Asks the host to open its reset window.
        /// </summary>
        public static void RaiseOpenResetWindowEvent()
        {
            // With no handler attached nothing happens. The sender is always null. The event is
            // static, so handlers stay attached for the life of the process.
            OpenResetWindow?.Invoke(null, EventArgs.Empty);
        }
    }
}
