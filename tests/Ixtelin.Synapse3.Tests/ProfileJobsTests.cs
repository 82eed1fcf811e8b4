/*
 * Runs the profile jobs for a device through SabineModel and ProfileControllerClient and checks
 * which profile each job leaves active. Every test first calls UseNewDevice with its own handle,
 * so profiles one test creates do not show up in another. Results are reread through a new
 * SabineModel or GetActiveProfileByDeviceHandle. Parallel runs are switched off for the assembly
 * because every test writes the same process-wide CurrentDevice setting.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixtelin.Synapse3.Tests
{
    using System.Linq;
    using Contract.Common;
    using Ixtelin.Synapse3.Common;
    using Ixtelin.Synapse3.Model;
    using Xunit;

    /// <summary>
    /// The profile jobs, as SabineVM runs them through the model and the service.
    /// </summary>
    public class ProfileJobsTests
    {
        /// <summary>
        /// Sets the shared current device to a new one with this handle and returns it, so the test
        /// can pass the same DeviceInfo to the client's Add.
        /// </summary>
        private static DeviceInfo UseNewDevice(int handle)
        {
            DeviceInfo device = new DeviceInfo { Handle = handle };
            ApplicationSetting.GetApplicationSettingInstance().CurrentDevice = device;
            return device;
        }

        [Fact]
        public void ModelLoadsProfilesWithActiveSelectedAndOnBoardSlot()
        {
            UseNewDevice(101);
            SabineModel model = new SabineModel();

            // A newly used device starts with exactly one profile, which the model both selects
            // and places in its only on-board memory slot.
            SabineProfile profile = Assert.Single(model.GetProfileList);
            Assert.Same(profile, model.SelectedProfile);
            Assert.Same(profile, Assert.Single(model.SabineOnBoardMemoryList).Profile);
        }

        [Fact]
        public void AddMakesNewUniquelyNamedProfileActive()
        {
            DeviceInfo device = UseNewDevice(102);
            using (ProfileControllerClient client = new ProfileControllerClient())
            {
                Profile first = client.Add(device);
                Profile second = client.Add(device);

                Assert.NotEqual(first.Name, second.Name);
                Assert.NotEqual(string.Empty, second.Name);
                SabineModel model = new SabineModel();
                // Three distinct names: the device's starting profile plus the two added ones.
                Assert.Equal(3, model.GetProfileList.Select(p => p.ProfileNameLocal).Distinct().Count());
                // The model selects the last profile added, so Add also made it active.
                Assert.Equal(second.ProfileId, model.SelectedProfile.DeviceProfile.ProfileId);
            }
        }

        [Fact]
        public void OnlyUserSelectionMakesProfileActive()
        {
            DeviceInfo device = UseNewDevice(103);
            using (ProfileControllerClient client = new ProfileControllerClient())
            {
                client.Add(device);
                SabineModel model = new SabineModel();
                SabineProfile added = model.SelectedProfile;
                SabineProfile other = model.GetProfileList.First(p => p != added);

                // With the flags as a new model leaves them, setting SelectedProfile passes the
                // change on to the service.
                model.SelectedProfile = other;
                Assert.Equal(other.DeviceProfile.ProfileId, client.GetActiveProfileByDeviceHandle(103).ProfileId);

                // A selection that does not come from the UI is not passed to the service, so the
                // other profile stays active.
                model.IsCallFromUI = false;
                model.SelectedProfile = added;
                Assert.Equal(other.DeviceProfile.ProfileId, client.GetActiveProfileByDeviceHandle(103).ProfileId);

                model.IsCallFromUI = true;
                // A selection made during profile removal also leaves the service's active profile
                // unchanged, though the model still holds the new selection.
                model.IsCallFromRemoveProfile = true;
                model.SelectedProfile = added;
                Assert.Equal(other.DeviceProfile.ProfileId, client.GetActiveProfileByDeviceHandle(103).ProfileId);
                Assert.Same(added, model.SelectedProfile);
            }
        }

        [Fact]
        public void RenameStoresNameAndRefusesTakenNameOrUnknownProfile()
        {
            DeviceInfo device = UseNewDevice(104);
            using (ProfileControllerClient client = new ProfileControllerClient())
            {
                Profile profile = new SabineModel().SelectedProfile.DeviceProfile;
                profile.Name = "Work";
                Assert.True(client.Rename(profile));
                Assert.Equal("Work", new SabineModel().SelectedProfile.ProfileNameLocal);

                Profile added = client.Add(device);
                added.Name = "Work";
                // Rename fails when another profile of the device already has the name, and also
                // for a profile id that the service does not know.
                Assert.False(client.Rename(added));
                Assert.False(client.Rename(new Profile { ProfileId = -1, Name = "Gone" }));
            }
        }

        [Fact]
        public void DuplicateCopiesUnderNewIdAndNameAndMakesCopyActive()
        {
            UseNewDevice(105);
            using (ProfileControllerClient client = new ProfileControllerClient())
            {
                Profile original = new SabineModel().SelectedProfile.DeviceProfile;
                Profile copy = client.Duplicate(original);

                // The copy keeps the sensitivity stages but gets its own id and name, and it
                // becomes the device's active profile.
                Assert.NotEqual(original.ProfileId, copy.ProfileId);
                Assert.NotEqual(original.Name, copy.Name);
                Assert.Equal(original.SensitivityStages, copy.SensitivityStages);
                Assert.Equal(copy.ProfileId, client.GetActiveProfileByDeviceHandle(105).ProfileId);
            }
        }

        [Fact]
        public void DeletingActiveMakesRemainingActiveAndLastLeavesNone()
        {
            DeviceInfo device = UseNewDevice(106);
            using (ProfileControllerClient client = new ProfileControllerClient())
            {
                Profile first = client.GetActiveProfileByDeviceHandle(106);
                Profile added = client.Add(device);

                // Deleting the active profile makes the remaining one active. Deleting the same
                // profile again fails because it is gone.
                Assert.True(client.Delete(added));
                Assert.Equal(first.ProfileId, client.GetActiveProfileByDeviceHandle(106).ProfileId);
                Assert.False(client.Delete(added));

                Assert.True(client.Delete(first));
                // After the last profile is deleted, the lookup still returns a profile, but it
                // has no name, and a new model has no selection.
                Assert.Equal(string.Empty, client.GetActiveProfileByDeviceHandle(106).Name);
                Assert.Null(new SabineModel().SelectedProfile);
            }
        }
    }
}
