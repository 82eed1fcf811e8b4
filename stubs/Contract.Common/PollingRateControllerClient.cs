// Stand-in for the Synapse service, which commands the devices and can't be had here:
// each device's polling rate lives in memory, shared by every client.
namespace Contract.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// The client of the service's polling-rate controller.
    /// </summary>
    public class PollingRateControllerClient : IPollingRateControllerClient
    {
        private static readonly Dictionary<int, int> PollingRates = new Dictionary<int, int>();

        /// <inheritdoc/>
        public int? GetPollingRate(int handle)
        {
            int rate;
            return PollingRates.TryGetValue(handle, out rate) ? rate : (int?)null;
        }

        /// <inheritdoc/>
        public void SetPollingRate(int handle, int rate)
        {
            PollingRates[handle] = rate;
        }

        /// <summary>
        /// Nothing to release: the stand-in holds no connection.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
