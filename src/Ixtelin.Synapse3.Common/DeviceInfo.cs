namespace Ixtelin.Synapse3.Common
{
    using Contract.Common;

    /// <summary>
    /// The device the application works on.
    /// </summary>
    public class DeviceInfo : Device
    {
    }
}
