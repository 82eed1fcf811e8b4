// Stand-in for the Synapse service, which commands the devices and can't be had here: its polling-rate controller.
namespace Contract.Common
{
    using System;

    /// <summary>
    /// The client of the service's polling-rate controller.
    /// </summary>
    public interface IPollingRateControllerClient : IDisposable
    {
        /// <summary>
        /// Gets the device's polling rate; null while none is set.
        /// </summary>
        int? GetPollingRate(int handle);

        /// <summary>
        /// Sets the device's polling rate.
        /// </summary>
        void SetPollingRate(int handle, int rate);
    }
}
