/*
 * Checks the polling-rate and sensitivity-stage view models against the device set on the shared
 * ApplicationSetting instance, with each test pointing CurrentDevice at its own handle before
 * building a panel. The polling test checks that a rate written through one panel is what a
 * second, freshly built panel reports. The sensitivity test compares a panel's stages with the
 * active profile's stages and checks that UnLoad empties them and OnLoad fills them again.
 */
namespace Ixtelin.Synapse3.Tests
{
    using Contract.Common;
    using Ixtelin.Synapse3.Common;
    using Ixtelin.Synapse3.CommonVMs.PollingPanel;
    using Ixtelin.Synapse3.NewMouseSensitivityViewModel;
    using Xunit;

    /// <summary>
    /// The sensitivity-stage and polling-rate panels, as SabineVM loads and unloads them.
    /// </summary>
    public class PanelTests
    {
        [Fact]
        public void PollingPanelShowsDefaultThenTheRateSetThroughIt()
        {
            ApplicationSetting.GetApplicationSettingInstance().CurrentDevice = new DeviceInfo { Handle = 201 };
            PollingRateVM panel = new PollingRateVM(new PollingRateHelper(new PollingRateControllerClient()), 1000);
            Assert.Equal(1000, panel.PollingRate);

            panel.PollingRate = 500;
            // A new panel with the same 1000 argument still reports 500, so the rate comes from
            // stored state rather than from that argument.
            PollingRateVM reloaded = new PollingRateVM(new PollingRateHelper(new PollingRateControllerClient()), 1000);
            Assert.Equal(500, reloaded.PollingRate);
        }

        [Fact]
        public void SensitivityPanelShowsActiveProfilesStagesUntilUnloaded()
        {
            ApplicationSetting.GetApplicationSettingInstance().CurrentDevice = new DeviceInfo { Handle = 203 };
            using (ProfileControllerClient client = new ProfileControllerClient())
            {
                NewMouseSensitivityStageViewModel panel = new NewMouseSensitivityStageViewModel();
                Assert.NotEmpty(panel.Stages);
                Assert.Equal(client.GetActiveProfileByDeviceHandle(203).SensitivityStages, panel.Stages);

                panel.UnLoad();
                Assert.Empty(panel.Stages);
                panel.OnLoad();
                Assert.NotEmpty(panel.Stages);
            }
        }
    }
}
