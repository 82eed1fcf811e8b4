namespace Ixtelin.Synapse3.ViewModelCommon
{
    using System.ComponentModel;

    /// <summary>
    /// The base class of the view models and models the view binds to.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler field is read once, so a handler removed between check and call cannot
            // cause NullReferenceException. A mistyped name refreshes nothing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
