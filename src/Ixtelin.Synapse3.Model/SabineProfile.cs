namespace Ixtelin.Synapse3.Model
{
    using Contract.Common;
    using Ixtelin.Synapse3.ViewModelCommon;

    /// <summary>
    /// A profile of the Sabine device as the page shows it.
    /// </summary>
    public class SabineProfile : ObservableObject
    {
        private string profileNameLocal;

        /// <summary>
        /// Gets or sets the service's profile.
        /// </summary>
        public Profile DeviceProfile { get; set; }

        /// <summary>
        /// Gets or sets the name the page shows.
        /// </summary>
        public string ProfileNameLocal
        {
            get
            {
                return this.profileNameLocal;
            }

            set
            {
                // Changes only the shown name; DeviceProfile.Name keeps its value. DeviceProfile
                // raises no notification.
                this.profileNameLocal = value;
                this.OnPropertyChanged("ProfileNameLocal");
            }
        }
    }
}
