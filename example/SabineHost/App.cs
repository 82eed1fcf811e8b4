namespace SabineHost
{
    using System;
    using System.Windows;
    using Ixtelin.Synapse3.Advanced.ViewModel;
    using Ixtelin.Synapse3.Common;
    using Unity;

    /// <summary>
    /// The host's part: shows the Advanced page of device 158_0 in a window.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Sets the current device, handles the reset event and shows the page.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Must be set before the page is built: SabineModel, PollingRateHelper and the stage
            // panel read CurrentDevice.Handle, which throws NullReferenceException while
            // CurrentDevice is null.
            ApplicationSetting.GetApplicationSettingInstance().CurrentDevice = new DeviceInfo { Product_ID = 158, Edition_ID = 0, Layout = 0, Handle = 1, USB_PID = 0x0A9E, USB_VID = 0x0F0F };
            // The answer is not passed back, since an EventHandler gives its raiser no result.
            UtilityFunctions.OpenResetWindow += (sender, e) => MessageBox.Show("Reset the device to its factory settings?", "Reset", MessageBoxButton.OKCancel);
            new App().Run(new Window { Title = "Synapse 3 - Sabine", Width = 520, Height = 720, Content = new SabineView(new UnityContainer()) });
        }
    }
}
