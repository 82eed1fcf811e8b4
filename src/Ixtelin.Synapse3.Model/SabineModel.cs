namespace Ixtelin.Synapse3.Model
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Contract.Common;
    using Ixtelin.Synapse3.Common;

    /// <summary>
    /// The profiles and on-board memory of the current Sabine device.
    /// </summary>
    public class SabineModel
    {
        private SabineProfile selectedProfile;

        /// <summary>
        /// Initializes a new instance of the SabineModel class with the current device's profiles.
        /// </summary>
        public SabineModel()
        {
            // True from the start: the constructor avoids a write to the service by setting the
            // field, not SelectedProfile.
            this.IsCallFromUI = true;
            int handle = ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle;
            using (ProfileControllerClient client = new ProfileControllerClient())
            {
                // Each service profile gets a wrapper; the shown name starts as the service's
                // Name.
                this.GetProfileList = new ObservableCollection<SabineProfile>(client.GetProfilesByDeviceHandle(handle)
                    .Select(p => new SabineProfile { DeviceProfile = p, ProfileNameLocal = p.Name }));
                int activeId = client.GetActiveProfileByDeviceHandle(handle).ProfileId;
                // Null when no listed profile has the active id. The field is set directly so that
                // loading does not make the profile active again.
                this.selectedProfile = this.GetProfileList.FirstOrDefault(p => p.DeviceProfile.ProfileId == activeId);
                // First throws InvalidOperationException when an on-board profile id is not in
                // GetProfileList.
                this.SabineOnBoardMemoryList = new ObservableCollection<SabineOnBoardMemory>(client.GetOnBoardProfilesByDeviceHandle(handle)
                    .Select(o => new SabineOnBoardMemory { Profile = this.GetProfileList.First(p => p.DeviceProfile.ProfileId == o.ProfileId) }));
            }
        }

        /// <summary>
        /// Gets or sets the device's profiles.
        /// </summary>
        public ObservableCollection<SabineProfile> GetProfileList { get; set; }

        /// <summary>
        /// Gets or sets the device's on-board memory slots.
        /// </summary>
        public ObservableCollection<SabineOnBoardMemory> SabineOnBoardMemoryList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a selection comes from the user.
        /// </summary>
        public bool IsCallFromUI { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a profile is being removed.
        /// </summary>
        public bool IsCallFromRemoveProfile { get; set; }

        /// <summary>
        /// Gets or sets the selected profile; a selection made by the user makes it the device's active one.
        /// </summary>
        public SabineProfile SelectedProfile
        {
            get
            {
                return this.selectedProfile;
            }

            set
            {
                // Stored whatever the flags are. The service is told only for a user selection
                // outside a removal; a null selection never reaches it.
                this.selectedProfile = value;
                if (this.IsCallFromUI && !this.IsCallFromRemoveProfile && value != null)
                {
                    using (ProfileControllerClient client = new ProfileControllerClient())
                    {
                        client.SetActiveProfile(value.DeviceProfile);
                    }
                }
            }
        }
    }
}
