namespace Ixtelin.Synapse3.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using Contract.Common;

    /// <summary>
    /// Finds the resource assemblies and images of a device.
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// Gives the device's USB product and vendor id.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="pid">The USB product id.</param>
        /// <param name="vid">The USB vendor id.</param>
        public static void GetDeviceDetails(Device device, out uint pid, out uint vid)
        {
            pid = device.USB_PID;
            vid = device.USB_VID;
        }

        /// <summary>
        /// Gives the resource assemblies of the device's USB ids found beside the application.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The paths of the resource assemblies.</returns>
        public static IEnumerable<string> GetResourceDirectory(Device device)
        {
            uint pid, vid;
            GetDeviceDetails(device, out pid, out vid);
            // The pattern has no wildcard, so it matches at most the one exact file in the top
            // folder, giving its full path, or an empty array. The PID comes first: PID 77 and VID
            // 88 match "_77_88", not "_88_77".
            return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, $"Ixtelin.Synapse3_{pid}_{vid}.Resources.dll");
        }

        /// <summary>
        /// Says whether WPF finds the pack resource.
        /// </summary>
        /// <param name="uri">The pack URI.</param>
        /// <returns>False when the resource is missing.</returns>
        public static bool ResourceImageExist(Uri uri)
        {
            try
            {
                // A missing resource or assembly surfaces as IOException (FileNotFoundException
                // derives from it); any other exception propagates.
                return Application.GetResourceStream(uri) != null;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
