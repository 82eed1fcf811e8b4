// Stand-in for the Synapse service, which commands the devices and can't be had here:
// the service's profile state lives in memory, shared by every client, and it keeps its own copies of the profiles.
namespace Contract.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The client of the service's profile controller.
    /// </summary>
    public class ProfileControllerClient : IDisposable
    {
        private static readonly int[] DefaultSensitivityStages = { 400, 800, 1600, 3200, 6400 };

        // By device handle: its profiles, its active profile's id (0: none) and its on-board profile's id.
        private static readonly Dictionary<int, List<Profile>> DeviceProfiles = new Dictionary<int, List<Profile>>();
        private static readonly Dictionary<int, int> ActiveProfileIds = new Dictionary<int, int>();
        private static readonly Dictionary<int, int> OnBoardProfileIds = new Dictionary<int, int>();

        private static int lastProfileId;

        /// <summary>
        /// Adds a new named profile to the device and makes it active.
        /// </summary>
        public Profile Add(Device device)
        {
            return Store(device.Handle, UniqueName(ProfilesOf(device.Handle), "New Profile"), DefaultSensitivityStages);
        }

        /// <summary>
        /// Deletes a profile, false when it is unknown; when it was active, a remaining one becomes active.
        /// </summary>
        public bool Delete(Profile profile)
        {
            KeyValuePair<int, List<Profile>> device = DeviceOf(profile);
            if (device.Value == null)
            {
                return false;
            }

            device.Value.RemoveAll(p => p.ProfileId == profile.ProfileId);
            if (ActiveProfileIds[device.Key] == profile.ProfileId)
            {
                ActiveProfileIds[device.Key] = device.Value.Select(p => p.ProfileId).FirstOrDefault();
            }

            return true;
        }

        /// <summary>
        /// Stores the profile's new name; false when the profile is unknown or another profile of the device has that name.
        /// </summary>
        public bool Rename(Profile profile)
        {
            KeyValuePair<int, List<Profile>> device = DeviceOf(profile);
            if (device.Value == null || device.Value.Any(p => p.Name == profile.Name && p.ProfileId != profile.ProfileId))
            {
                return false;
            }

            device.Value.First(p => p.ProfileId == profile.ProfileId).Name = profile.Name;
            return true;
        }

        /// <summary>
        /// Copies a profile under a new id and a new name, and makes the copy active.
        /// </summary>
        public Profile Duplicate(Profile profile)
        {
            KeyValuePair<int, List<Profile>> device = DeviceOf(profile);
            Profile original = device.Value.First(p => p.ProfileId == profile.ProfileId);
            return Store(device.Key, UniqueName(device.Value, original.Name + " Copy"), original.SensitivityStages);
        }

        /// <summary>
        /// Makes a profile its device's active one.
        /// </summary>
        public void SetActiveProfile(Profile profile)
        {
            KeyValuePair<int, List<Profile>> device = DeviceOf(profile);
            if (device.Value != null)
            {
                ActiveProfileIds[device.Key] = profile.ProfileId;
            }
        }

        /// <summary>
        /// Gets the device's active profile; one whose Name is string.Empty when there is none.
        /// </summary>
        public Profile GetActiveProfileByDeviceHandle(int handle)
        {
            return ProfilesOf(handle).Where(p => p.ProfileId == ActiveProfileIds[handle]).Select(Copy).FirstOrDefault() ?? new Profile { Name = string.Empty };
        }

        /// <summary>
        /// Gets the device's profiles.
        /// </summary>
        public List<Profile> GetProfilesByDeviceHandle(int handle)
        {
            return ProfilesOf(handle).Select(Copy).ToList();
        }

        /// <summary>
        /// Gets the profiles held in the device's on-board memory.
        /// </summary>
        public List<Profile> GetOnBoardProfilesByDeviceHandle(int handle)
        {
            return ProfilesOf(handle).Where(p => p.ProfileId == OnBoardProfileIds[handle]).Select(Copy).ToList();
        }

        /// <summary>
        /// Nothing to release: the stand-in holds no connection.
        /// </summary>
        public void Dispose()
        {
        }

        // Gets the device's profiles; a device not seen yet starts with one profile, active and on-board.
        private static List<Profile> ProfilesOf(int handle)
        {
            if (!DeviceProfiles.ContainsKey(handle))
            {
                DeviceProfiles[handle] = new List<Profile>();
                OnBoardProfileIds[handle] = Store(handle, "Default", DefaultSensitivityStages).ProfileId;
            }

            return DeviceProfiles[handle];
        }

        // Finds the device holding a profile; its Value is null when the profile is unknown.
        private static KeyValuePair<int, List<Profile>> DeviceOf(Profile profile)
        {
            return DeviceProfiles.FirstOrDefault(d => d.Value.Any(p => p.ProfileId == profile.ProfileId));
        }

        // Stores a new profile on the device, makes it active and returns a copy of it.
        private static Profile Store(int handle, string name, IEnumerable<int> stages)
        {
            Profile profile = new Profile { ProfileId = ++lastProfileId, Name = name, SensitivityStages = new List<int>(stages) };
            DeviceProfiles[handle].Add(profile);
            ActiveProfileIds[handle] = profile.ProfileId;
            return Copy(profile);
        }

        // Gives the name, or the name with the first free number, so that it is unique among the profiles.
        private static string UniqueName(List<Profile> profiles, string name)
        {
            string unique = name;
            for (int i = 2; profiles.Any(p => p.Name == unique); i++)
            {
                unique = name + " " + i;
            }

            return unique;
        }

        // Copies a profile, as it would cross the service's process boundary.
        private static Profile Copy(Profile profile)
        {
            return new Profile { ProfileId = profile.ProfileId, Name = profile.Name, SensitivityStages = new List<int>(profile.SensitivityStages) };
        }
    }
}
