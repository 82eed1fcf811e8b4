namespace Ixtelin.Synapse3.CalibrationControlVM.Orca5
{
    /// <summary>
    /// The Orca5 calibration panel; the Sabine page only types a property with it.
    /// </summary>
    public class Orca5CalibrationViewModel
    {
    }
}
