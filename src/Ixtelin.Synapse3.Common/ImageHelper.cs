namespace Ixtelin.Synapse3.Common
{
    using Contract.Common;

    /// <summary>
    /// Gives the images of a device.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Gives the pack URI of the device's product image.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>The pack URI.</returns>
        public static string GetImagePath(Device device)
        {
            // Product 158, Edition 0, Layout 0 gives
            // ".../Ixtelin.Synapse3_158_0.Resources;component/Images/158_0_0.png": the assembly is
            // named by product and edition, and the image adds the layout.
            return $"pack://application:,,,/Ixtelin.Synapse3_{device.Product_ID}_{device.Edition_ID}.Resources;component/Images/{device.Product_ID}_{device.Edition_ID}_{device.Layout}.png";
        }
    }
}
