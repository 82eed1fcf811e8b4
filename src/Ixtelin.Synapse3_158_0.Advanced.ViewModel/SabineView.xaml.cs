namespace Ixtelin.Synapse3.Advanced.ViewModel
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Unity;

    /// <summary>
    /// The Advanced page of the Sabine device.
    /// </summary>
    public partial class SabineView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the SabineView class.
        /// </summary>
        /// <param name="container">The host's Unity Container.</param>
        public SabineView(IUnityContainer container)
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which assigns the named elements such as
            // memoryIcon; before it they are null.
            this.DataContext = new SabineVM(this, this.memoryIcon, container);
        }

        /// <summary>
        /// Loads the sensitivity-stage and polling-rate panels.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire each time the control enters a visual tree, so the panels may be
            // loaded more than once. A replaced DataContext makes this cast throw
            // InvalidCastException.
            SabineVM vm = (SabineVM)this.DataContext;
            vm.LoadNewMouseSensitivityStage();
            vm.LoadPollingControl();
        }

        /// <summary>
        /// Unloads the page.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((SabineVM)this.DataContext).Unload();
        }

        /// <summary>
        /// Renames the selected profile on Enter; cancels the rename on Escape.
        /// </summary>
        private void OnRenameKeyDown(object sender, KeyEventArgs e)
        {
            SabineVM vm = (SabineVM)this.DataContext;
            if (e.Key == Key.Escape)
            {
                // Set before the command runs, so the command can tell a cancel from a rename.
                vm.IsEscapeKey = true;
            }

            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                // Both keys pass the box's text; any other key does nothing.
                vm.EditProfileCommand.Execute(this.renameBox.Text);
            }
        }
    }
}
