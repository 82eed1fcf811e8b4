namespace Ixtelin.Synapse3.BatteryIndicatorViewModel
{
    /// <summary>
    /// The battery indicator; the Sabine page only types a property with it.
    /// </summary>
    public class NewBatteryIndicatorViewModel
    {
    }
}
