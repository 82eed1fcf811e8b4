namespace Ixtelin.Synapse3.CommonVMs.PollingPanel
{
    /// <summary>
    /// Gets and sets the current device's polling rate.
    /// </summary>
    public interface IPollingRateHelper
    {
        /// <summary>
        /// Gets the current device's polling rate; null while none is set.
        /// </summary>
        /// <returns>The polling rate in Hz.</returns>
        int? GetPollingRate();

        /// <summary>
        /// Sets the current device's polling rate.
        /// </summary>
        /// <param name="rate">The polling rate in Hz.</param>
        void SetPollingRate(int rate);
    }
}
