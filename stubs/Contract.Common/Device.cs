// Stand-in for the Synapse service, which commands the devices and can't be had here: a device as the service describes it.
namespace Contract.Common
{
    /// <summary>
    /// A device known to the Synapse service.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// The Synapse product id.
        /// </summary>
        public int Product_ID { get; set; }

        /// <summary>
        /// The edition.
        /// </summary>
        public int Edition_ID { get; set; }

        /// <summary>
        /// The layout.
        /// </summary>
        public int Layout { get; set; }

        /// <summary>
        /// The handle the service knows the device by.
        /// </summary>
        public int Handle { get; set; }

        /// <summary>
        /// The USB product id.
        /// </summary>
        public uint USB_PID { get; set; }

        /// <summary>
        /// The USB vendor id.
        /// </summary>
        public uint USB_VID { get; set; }
    }
}
