namespace Ixtelin.Synapse3.NewMouseSensitivityViewModel
{
    using System.Collections.ObjectModel;
    using Contract.Common;
    using Ixtelin.Synapse3.Common;
    using Ixtelin.Synapse3.ViewModelCommon;

    /// <summary>
    /// The sensitivity-stage panel.
    /// </summary>
    public class NewMouseSensitivityStageViewModel : ObservableObject
    {
        private ObservableCollection<int> stages;

        /// <summary>
        /// Initializes a new instance of the NewMouseSensitivityStageViewModel class and loads the stages.
        /// </summary>
        public NewMouseSensitivityStageViewModel()
        {
            // The stages are loaded on construction; the client's calls can throw here.
            this.OnLoad();
        }

        /// <summary>
        /// Gets the sensitivity (DPI) stages of the current device's active profile.
        /// </summary>
        public ObservableCollection<int> Stages
        {
            get
            {
                return this.stages;
            }

            // Private, so only OnLoad replaces the collection, and each replacement notifies the
            // view.
            private set
            {
                this.stages = value;
                this.OnPropertyChanged("Stages");
            }
        }

        /// <summary>
        /// Loads the stages of the current device's active profile.
        /// </summary>
        public void OnLoad()
        {
            using (ProfileControllerClient client = new ProfileControllerClient())
            {
                // Copied into a new collection, so later changes to the returned profile's list do
                // not reach the view. CurrentDevice must be set.
                this.Stages = new ObservableCollection<int>(client.GetActiveProfileByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle).SensitivityStages);
            }
        }

        /// <summary>
        /// Clears the stages.
        /// </summary>
        public void UnLoad()
        {
            // Empties the same instance, raising CollectionChanged; Stages stays non-null, so
            // OnLoad can refill it later.
            this.Stages.Clear();
        }
    }
}
