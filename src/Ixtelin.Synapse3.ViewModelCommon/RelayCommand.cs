namespace Ixtelin.Synapse3.ViewModelCommon
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that runs an action with the command parameter.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        /// <summary>
        /// Initializes a new instance of the RelayCommand class.
        /// </summary>
        /// <param name="execute">The action to run.</param>
        public RelayCommand(Action<object> execute)
        {
            // Not checked for null: a null action throws at Execute.
            this.execute = execute;
        }

        /// <summary>
        /// Never raised: the command can always run.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Subscriptions are dropped: CanExecute never changes, so there is nothing to
            // re-query.
            add
            {
            }

            remove
            {
            }
        }

        /// <inheritdoc/>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <inheritdoc/>
        public void Execute(object parameter)
        {
            // The parameter is passed as given, null included.
            this.execute(parameter);
        }
    }
}
