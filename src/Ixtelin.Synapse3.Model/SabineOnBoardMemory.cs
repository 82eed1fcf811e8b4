namespace Ixtelin.Synapse3.Model
{
    using Ixtelin.Synapse3.ViewModelCommon;

    /// <summary>
    /// A slot of the Sabine device's on-board memory.
    /// </summary>
    public class SabineOnBoardMemory : ObservableObject
    {
        private bool deletePressed;

        /// <summary>
        /// Gets or sets the profile held in the slot.
        /// </summary>
        public SabineProfile Profile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the slot's delete dialog is open.
        /// </summary>
        public bool DeletePressed
        {
            get
            {
                return this.deletePressed;
            }

            set
            {
                // No equality check: the event is raised even when the value is unchanged.
                this.deletePressed = value;
                // Profile raises no notification, so only this property updates the bound view.
                this.OnPropertyChanged("DeletePressed");
            }
        }
    }
}
