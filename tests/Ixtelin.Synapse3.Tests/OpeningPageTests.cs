/*
 * Checks the shared helpers: culture string lookup through the singleton settings, the pack URI
 * built from product, edition and layout ids, the file search for resource assemblies named by USB
 * ids, and the static reset event. Settings and event are process-wide, so changed culture is
 * restored.
 */
namespace Ixtelin.Synapse3.Tests
{
    using System;
    using System.IO;
    using Contract.Common;
    using Ixtelin.Synapse3.Common;
    using Ixtelin.Synapse3.ViewModelCommon;
    using Xunit;

    /// <summary>
    /// What SabineVM's constructor and reset command rest on.
    /// </summary>
    public class OpeningPageTests
    {
        [Fact]
        public void DragHereIsFoundInEnglishAndGerman()
        {
            ApplicationSetting settings = ApplicationSetting.GetApplicationSettingInstance();
            Assert.Equal("en-US", settings.CurrentCulture);
            Assert.Equal("Drag here", settings.EnglishDictionary["Drag_Here"]);
            try
            {
                // OthersDictionary rereads the file named after CurrentCulture on each access,
                // here Strings/de-DE.txt.
                settings.CurrentCulture = "de-DE";
                Assert.Equal("Hierher ziehen", settings.OthersDictionary["Drag_Here"]);
            }
            finally
            {
                // Later readers of the shared instance expect English again.
                settings.CurrentCulture = "en-US";
            }
        }

        [Fact]
        public void ProductImageIsThePagesDefault()
        {
            Device device = new Device { Product_ID = 158, Edition_ID = 0, Layout = 0 };
            Assert.Equal("pack://application:,,,/Ixtelin.Synapse3_158_0.Resources;component/Images/158_0_0.png", ImageHelper.GetImagePath(device));
        }

        [Fact]
        public void ResourceDirectoryHoldsOnlyTheDevicesResourceAssemblies()
        {
            Device device = new Device { USB_PID = 77, USB_VID = 88 };
            // Checked empty first, so the single match below can only be the file this test
            // writes.
            Assert.Empty(ResourceHelper.GetResourceDirectory(device));

            string assembly = Path.Combine(AppContext.BaseDirectory, "Ixtelin.Synapse3_77_88.Resources.dll");
            File.WriteAllBytes(assembly, new byte[0]);
            try
            {
                Assert.Equal(assembly, Assert.Single(ResourceHelper.GetResourceDirectory(device)));
                // Swapped ids search for Ixtelin.Synapse3_88_77, proving the pattern orders pid
                // before vid.
                Assert.Empty(ResourceHelper.GetResourceDirectory(new Device { USB_PID = 88, USB_VID = 77 }));
            }
            finally
            {
                File.Delete(assembly);
            }
        }

        [Fact]
        public void ResetCommandReachesTheHostsHandler()
        {
            int opened = 0;
            UtilityFunctions.OpenResetWindow += (sender, e) => opened++;
            new RelayCommand(obj => UtilityFunctions.RaiseOpenResetWindowEvent()).Execute(null);
            Assert.Equal(1, opened);
        }
    }
}
