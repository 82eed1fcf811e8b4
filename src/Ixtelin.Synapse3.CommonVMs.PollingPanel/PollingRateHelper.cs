namespace Ixtelin.Synapse3.CommonVMs.PollingPanel
{
    using Contract.Common;
    using Ixtelin.Synapse3.Common;

    /// <summary>
    /// Gets and sets the current device's polling rate through the service.
    /// </summary>
    public class PollingRateHelper : IPollingRateHelper
    {
        private readonly IPollingRateControllerClient client;

        /// <summary>
        /// Initializes a new instance of the PollingRateHelper class.
        /// </summary>
        /// <param name="client">The service's polling-rate client.</param>
        public PollingRateHelper(IPollingRateControllerClient client)
        {
            // Not checked for null: a null client fails only at the first get or set.
            this.client = client;
        }

        /// <inheritdoc/>
        public int? GetPollingRate()
        {
            // CurrentDevice is read on each call, so the helper follows a change of device; while
            // it is null this throws NullReferenceException.
            return this.client.GetPollingRate(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
        }

        /// <inheritdoc/>
        public void SetPollingRate(int rate)
        {
            this.client.SetPollingRate(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle, rate);
        }
    }
}
