namespace Ixtelin.Synapse3.CommonVMs.PollingPanel
{
    using Ixtelin.Synapse3.ViewModelCommon;

    /// <summary>
    /// The polling-rate panel.
    /// </summary>
    public class PollingRateVM : ObservableObject
    {
        private readonly int defaultPollingRate;
        private IPollingRateHelper pollingRateHelper;
        private int pollingRate;

        /// <summary>
        /// Initializes a new instance of the PollingRateVM class and loads the device's rate.
        /// </summary>
        /// <param name="pollingRateHelper">The polling-rate helper.</param>
        /// <param name="defaultPollingRate">The rate shown while the device has none.</param>
        public PollingRateVM(IPollingRateHelper pollingRateHelper, int defaultPollingRate)
        {
            this.pollingRateHelper = pollingRateHelper;
            this.defaultPollingRate = defaultPollingRate;
            // The rate is loaded at once, so the panel is never shown with 0 before a load.
            this.OnLoad();
        }

        /// <summary>
        /// Gets or sets the device's polling rate.
        /// </summary>
        public int PollingRate
        {
            get
            {
                return this.pollingRate;
            }

            set
            {
                // The device is written first: if this throws, the field and the view keep the old
                // rate.
                this.pollingRateHelper.SetPollingRate(value);
                this.pollingRate = value;
                this.OnPropertyChanged("PollingRate");
            }
        }

        /// <summary>
        /// Loads the device's polling rate.
        /// </summary>
        public void OnLoad()
        {
            // Writes the field, not the property, so loading never sends a rate to the device;
            // when the device has none, the default is shown but not stored.
            this.pollingRate = this.pollingRateHelper.GetPollingRate() ?? this.defaultPollingRate;
            this.OnPropertyChanged("PollingRate");
        }

        /// <summary>
        /// Lets go of the helper.
        /// </summary>
        public void UnLoad()
        {
            // Afterwards the setter and OnLoad throw NullReferenceException; the getter still
            // gives the last rate.
            this.pollingRateHelper = null;
        }
    }
}
