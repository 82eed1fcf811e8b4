/*
 * Backs the view for one mouse device, exposing its profile list, the selected profile, device
 * images and child view models for sensitivity stages, polling rate, calibration and battery.
 * Profile commands created in the constructor call a ProfileControllerClient to add, delete,
 * rename and duplicate profiles. The result is then mirrored into the SabineModel's list and
 * selection, and the list is re-sorted by local name. Add, delete and duplicate run on a
 * background task and marshal control updates and list additions or removals to the WPF
 * dispatcher, while rename runs on the calling thread. LoadNewMouseSensitivityStage and
 * LoadPollingControl create or reload the child view models, and Unload tears them down together
 * with the polling client.
 */
namespace Ixtelin.Synapse3.Advanced.ViewModel
{
    // Using statements.
    using Unity;
    using Ixtelin.Synapse3.BatteryIndicatorViewModel;
    using Ixtelin.Synapse3.CalibrationControlVM.Orca5;
    using Ixtelin.Synapse3.Common;
    using Ixtelin.Synapse3.NewMouseSensitivityViewModel;
    using Ixtelin.Synapse3.CommonVMs.PollingPanel;
    using Ixtelin.Synapse3.Model;
    using Ixtelin.Synapse3.ViewModelCommon;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using Contract.Common;

    /// <summary>
    /// The View Model Class for  the Sabine device.
    /// </summary>
    public class SabineVM : ObservableObject
    {
        #region Member Variables
        /// <summary>
        /// The Sabine Model.
        /// </summary>
        private SabineModel objSabine;
        private AccountsClient _accounts;

        /// <summary>
        /// Set by the view when a rename is cancelled; EditProfile reads it to skip the rename and
        /// resets it to false on each of its return paths.
        /// </summary>
        private bool isEscapeKey;
        private bool updateBindings;
        private string dragHereText;
        /// <summary>
        /// Hosting control, searched by name for the customizeTabBusyAnimation CheckBox; each
        /// command checks it for null before using it.
        /// </summary>
        private UserControl avaT2MainControl;
        private string currentUserIxtelinIDHash;
        private Path memoryIcon;

        /// <summary>
        /// Created in the constructor, shared with pollingRateHelper and disposed in Unload.
        /// </summary>
        private IPollingRateControllerClient pollingRateClient;
        private IPollingRateHelper pollingRateHelper;

        #endregion

        #region View Models

        /// <summary>
        /// Sensitivity and polling view models are created lazily by their Load methods;
        /// calibration and battery only change through their property setters.
        /// </summary>
        private Orca5CalibrationViewModel orca5CalibrationVM;
        private NewMouseSensitivityStageViewModel m_SensitivityStageViewModel;
        private PollingRateVM pollingRateVM;
        private NewBatteryIndicatorViewModel batteryViewModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SabineVM class.
        /// </summary>
        /// <param name="control">The UI control.</param>
        /// <param name="memoryIcon">The memory icon.</param>
        /// <param name="container">The Unity Container.</param>
        public SabineVM(UserControl control, Path memoryIcon, IUnityContainer container)
        {
            // The control is stored first because the profile commands later search it for the
            // busy animation.
            this.avaT2MainControl = control;
            this.memoryIcon = memoryIcon;

            // Each instance builds its own model, polling client and helper; the helper wraps that
            // same client.
            objSabine = new SabineModel();
            _accounts = AccountsClient.Instance();
            pollingRateClient = new PollingRateControllerClient();
            pollingRateHelper = new PollingRateHelper(pollingRateClient);

            // Reads the Drag_Here text for the current culture; see AddDragHereText for the
            // lookup.
            AddDragHereText();
            updateBindings = false;
            // Commands are created here so the ICommand properties are non-null before the view
            // binds to them.
            CreateAddProfileCommand();
            CreateDeleteProfileCommand();
            CreateEditProfileCommand();
            CreateDuplicateProfileCommand();
            CreateDeleteButtonPressedCommand();
            CreateCancelDeleteCommand();
            CreateOpenResetWindowCommand();
            // Both image paths are resolved from the current device and replace the defaults set
            // on their backing fields.
            var device = UtilityFunctions.ConvertDevice(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice);
            ProductImageSourcePath = ImageHelper.GetImagePath(device);
            SensitivityImageSourcePath = GetSensitivityImagePath(device);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Property to denote if the current Profile is added.
        /// </summary>
        public bool IsProfileAdded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the bidnings be should updated.
        /// </summary>
        public bool UpdateBindings
        {
            get
            {
                return this.updateBindings;
            }

            set
            {
                // No equality check, so assigning the same value still raises UpdateBindings and
                // lets the view be refreshed on demand.
                this.updateBindings = value;
                OnPropertyChanged("UpdateBindings");
            }
        }

        /// <summary>
        /// Gets or sets the Sabine.
        /// </summary>
        public SabineModel GetSabine
        {
            get
            {
                return objSabine;
            }

            set
            {
                // Assigning the same model again still raises GetSabine.
                this.objSabine = value;
                OnPropertyChanged("GetSabine");
            }
        }

        /// <summary>
        /// Gets or sets the list of the Profiles..
        /// </summary>
        public ObservableCollection<SabineProfile> GetProfileList
        {
            get
            {
                // With profiles present the getter returns a new collection sorted by
                // ProfileNameLocal; for example, model order B, A yields A, B. Adding or removing
                // items on that copy leaves the model list unchanged, which is why the commands
                // add and remove through objSabine.GetProfileList directly.
                if (objSabine.GetProfileList.Count > 0)
                {
                    return new ObservableCollection<SabineProfile>(objSabine.GetProfileList.OrderBy(o => o.ProfileNameLocal));
                }
                else
                {
                    // With no profiles, the model's own collection is returned rather than a copy.
                    return objSabine.GetProfileList;
                }
            }

            set
            {
                // Reference comparison: a freshly sorted copy is always a new instance, so the
                // re-sort assignments in the commands always replace the model list and raise the
                // change.
                if (objSabine.GetProfileList != value)
                {
                    objSabine.GetProfileList = value;
                    this.OnPropertyChanged("GetProfileList");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected Profile.
        /// </summary>
        public SabineProfile SelectedProfile
        {
            get
            {
                return objSabine.SelectedProfile;
            }

            set
            {
                // The selection lives on the model; the change is raised only when a different
                // profile is assigned.
                if (objSabine.SelectedProfile != value)
                {
                    objSabine.SelectedProfile = value;
                    this.OnPropertyChanged("SelectedProfile");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether if the escape key is pressed.
        /// </summary>
        public bool IsEscapeKey
        {
            get
            {
                return this.isEscapeKey;
            }

            set
            {
                if (this.isEscapeKey != value)
                {
                    this.isEscapeKey = value;
                    OnPropertyChanged("IsEscapeKey");
                }
            }
        }
        public NewBatteryIndicatorViewModel BatteryViewModel
        {
            get { return batteryViewModel; }
            set
            {
                // Raises BatteryViewModel only when a different instance is assigned.
                if (batteryViewModel != value)
                {
                    batteryViewModel = value;
                    OnPropertyChanged("BatteryViewModel");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Command for opening reset window.
        /// </summary>
        public ICommand OpenResetWindowCommand { get; internal set; }
        /// <summary>
        /// Creates the Command for opening reset window.
        /// </summary>
        private void CreateOpenResetWindowCommand()
        {
            // Each Create...Command method wraps one private handler in a RelayCommand, and the
            // handler receives the command parameter as obj.
            this.OpenResetWindowCommand = new RelayCommand(OpenResetWindow);
        }

        /// <summary>
        /// Gets or sets the Command for Adding the Profile.
        /// </summary>
        public ICommand AddProfileCommand { get; internal set; }
        /// <summary>
        /// Creates the Command for Adding the Profile.
        /// </summary>
        private void CreateAddProfileCommand()
        {
            this.AddProfileCommand = new RelayCommand(AddProfile);
        }

        /// <summary>
        /// Gets or sets the Command for Deleting the Profile.
        /// </summary>
        public ICommand DeleteProfileCommand { get; internal set; }
        /// <summary>
        /// Creates the Command for Deleting the Profile.
        /// </summary>
        private void CreateDeleteProfileCommand()
        {
            this.DeleteProfileCommand = new RelayCommand(DeleteProfile);
        }

        /// <summary>
        /// Gets or sets the Command for Editing the Profile.
        /// </summary>
        public ICommand EditProfileCommand { get; internal set; }
        /// <summary>
        /// Creates the Command for Editing the Profile.
        /// </summary>
        private void CreateEditProfileCommand()
        {
            this.EditProfileCommand = new RelayCommand(EditProfile);
        }

        /// <summary>
        /// Gets or sets the Command for Pressing the Deleted button(i.e. to open the Dialog).
        /// </summary>
        public ICommand DeleteButtonPressedCommand { get; internal set; }
        /// <summary>
        /// Creates the Command for Pressing the Deleted button.
        /// </summary>
        private void CreateDeleteButtonPressedCommand()
        {
            // The command parameter must be the SabineOnBoardMemory row whose delete dialog should
            // open. This handler sets its DeletePressed to true, and CancelDelete sets it back to
            // false.
            this.DeleteButtonPressedCommand = new RelayCommand(DeleteButtonPressed);
        }

        /// <summary>
        /// Opens the dialog for deleting a Profile
        /// </summary>
        /// <param name="obj">The Selected Sabine On Board Memory</param>
        private void DeleteButtonPressed(object obj)
        {
            (obj as SabineOnBoardMemory).DeletePressed = true;
        }

        /// <summary>
        /// Gets or sets the Command for Cancel. (i.e to Close the Dialog).
        /// </summary>
        public ICommand CancelDeleteCommand { get; internal set; }

        /// <summary>
        /// Creates the Command for Cancel. (i.e to Close the Dialog).
        /// </summary>
        private void CreateCancelDeleteCommand()
        {
            this.CancelDeleteCommand = new RelayCommand(CancelDelete);
        }

        /// <summary>
        /// Closes the delete dialog
        /// </summary>
        /// <param name="obj">The selected SaabineOnBoardMemory</param>
        private void CancelDelete(object obj)
        {
            (obj as SabineOnBoardMemory).DeletePressed = false;
        }

        /// <summary>
        /// Gets or sets the Command for Duplicating the Profile.
        /// </summary>
        public ICommand DuplicateProfileCommand { get; internal set; }
        /// <summary>
        /// Creates the Command for Duplicating the Profile.
        /// </summary>
        private void CreateDuplicateProfileCommand()
        {
            this.DuplicateProfileCommand = new RelayCommand(DuplicateProfile);
        }

        #endregion

        #region New Mouse Sensitivity

        public NewMouseSensitivityStageViewModel SensitivityStageViewModel
        {
            get
            {
                return m_SensitivityStageViewModel;
            }
            set
            {
                // Created on the first LoadNewMouseSensitivityStage and cleared in Unload; every
                // assignment raises the change, even for the same instance.
                m_SensitivityStageViewModel = value;
                OnPropertyChanged("SensitivityStageViewModel");
            }
        }

        #endregion

        #region New Polling

        public PollingRateVM PollingRateVM
        {
            get { return pollingRateVM; }
            set
            {
                pollingRateVM = value;
                OnPropertyChanged("PollingRateVM");
            }
        }

        public void LoadNewMouseSensitivityStage()
        {
            // The first load creates the child view model; later loads reuse it and call OnLoad,
            // so one instance lives until Unload clears it.
            if (SensitivityStageViewModel == null)
            {
                SensitivityStageViewModel = new NewMouseSensitivityStageViewModel();
            }
            else
            {
                SensitivityStageViewModel.OnLoad();
            }
        }

        public void LoadPollingControl()
        {
            if (PollingRateVM == null)
            {
                // Built with this instance's pollingRateHelper and the value 1000 as passed here.
                PollingRateVM = new PollingRateVM(pollingRateHelper, 1000);
            }
            else
            {
                PollingRateVM.OnLoad();
            }
        }

        public Orca5CalibrationViewModel Orca5CalibrationVM
        {
            get { return orca5CalibrationVM; }
            set
            {
                orca5CalibrationVM = value;
                OnPropertyChanged("Orca5CalibrationVM");
            }
        }

        #endregion

        public void Unload()
        {
            // Disposes the polling client first, then unloads and clears both child view models.
            // Setting the properties to null raises their changes so bound views drop them, and
            // the next LoadNewMouseSensitivityStage builds a new instance.
            pollingRateClient.Dispose();
            pollingRateHelper = null;
            // Null-conditional calls let Unload run even when a Load method was never called.
            PollingRateVM?.UnLoad();
            PollingRateVM = null;
            SensitivityStageViewModel?.UnLoad();
            SensitivityStageViewModel = null;
        }

        /// <summary>
        /// Default product image; the constructor replaces it with ImageHelper.GetImagePath for the
        /// current device.
        /// </summary>
        private string productImageSourcePath = "pack://application:,,,/Ixtelin.Synapse3_158_0.Resources;component/Images/158_0_0.png";
        public string ProductImageSourcePath
        {
            get { return productImageSourcePath; }
            set
            {
                productImageSourcePath = value;
                OnPropertyChanged("ProductImageSourcePath");
            }
        }

        /// <summary>
        /// Default sensitivity image; it has the same form as GetSensitivityImagePath's default for
        /// product 158, edition 0, layout 0.
        /// </summary>
        private string sensitivityImageSourcePath = "pack://application:,,,/Ixtelin.Synapse3_158_0.Resources;component/Images/158_0_0_Sensitivity_Bottom.png";
        public string SensitivityImageSourcePath
        {
            get { return sensitivityImageSourcePath; }
            set
            {
                sensitivityImageSourcePath = value;
                OnPropertyChanged("SensitivityImageSourcePath");
            }
        }
        /// <summary>
        /// Adds the Drag here text on  load
        /// </summary>
        public void AddDragHereText()
        {
            // The culture is compared exactly with "en-US", so "en-GB" or "en" read
            // OthersDictionary instead.
            if (ApplicationSetting.GetApplicationSettingInstance().CurrentCulture == "en-US")
            {
                // First throws InvalidOperationException when the dictionary has no Drag_Here key,
                // and since this runs from the constructor, construction would fail.
                dragHereText = ApplicationSetting.GetApplicationSettingInstance().EnglishDictionary.Where(x => x.Key == "Drag_Here").First().Value;
            }
            else
            {
                dragHereText = ApplicationSetting.GetApplicationSettingInstance().OthersDictionary.Where(x => x.Key == "Drag_Here").First().Value;
            }
        }

        /// <summary>
        /// Opens the reset window on the clicking of a button
        /// </summary>
        /// <param name="obj">The Click of a Button</param>
        private void OpenResetWindow(object obj)
        {
            // Opens no window itself; it only raises the event through UtilityFunctions.
            UtilityFunctions.RaiseOpenResetWindowEvent();
        }

        public string GetSensitivityImagePath(Device device)
        {
            // Fallback path built from the device's own ids; for example, Product_ID 158,
            // Edition_ID 0 and Layout 0 give
            // .../Ixtelin.Synapse3_158_0.Resources;component/Images/158_0_0_Sensitivity_Bottom.png.
            string defaultImage = $"pack://application:,,,/Ixtelin.Synapse3_{device.Product_ID}_{device.Edition_ID}.Resources;component/Images/{device.Product_ID}_{device.Edition_ID}_{device.Layout}_Sensitivity_Bottom.png";
            uint vid, pid;
            // Fills pid and vid from the device; they are only used when a resource directory
            // exists.
            ResourceHelper.GetDeviceDetails(device, out pid, out vid);
            // When any resource directory exists for the device, a path built from pid and vid is
            // tried first. Its assembly name uses pid_vid, while the file name uses pid with the
            // device's Edition_ID and Layout.
            if (ResourceHelper.GetResourceDirectory(device).Any())
            {
                string resourceImage = $"pack://application:,,,/Ixtelin.Synapse3_{pid}_{vid}.Resources;component/Images/{pid}_{device.Edition_ID}_{device.Layout}_Sensitivity_Bottom.png";

                // Falls back to the default when that resource image is not found, so a path is
                // returned on every branch.
                if (ResourceHelper.ResourceImageExist(new Uri(resourceImage)))
                {
                    return resourceImage;
                }
                else
                {
                    return defaultImage;
                }
            }
            else
            {
                return defaultImage;
            }
        }
        #region Commands

        /// <summary>
        /// Called when we Add a Profile.
        /// </summary>
        /// <param name="obj">Where the method is called as Button Click or as Keyboard command.</param>

        private void AddProfile(object obj)
        {
            // The whole add runs on a background task, so the command returns at once. Control and
            // list changes go through Dispatcher.Invoke, which blocks the task until the UI thread
            // has run them.
            Task.Factory.StartNew(() =>
            {
                if (avaT2MainControl != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Looked up by name on each call; if the control has no such element, the
                        // busy animation step is skipped.
                        CheckBox customizeTabBusyAnimation = (CheckBox)this.avaT2MainControl.FindName("customizeTabBusyAnimation");
                        if (customizeTabBusyAnimation != null)
                        {
                            customizeTabBusyAnimation.Visibility = Visibility.Visible;
                        }
                    }));
                }
                Device currentDevice = UtilityFunctions.ConvertDevice(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice);
                using (ProfileControllerClient client = new ProfileControllerClient())
                {
                    // An empty Name on the returned profile counts as a failed add, so no flag, id
                    // or list entry is recorded.
                    Profile savedProfile = client.Add(currentDevice);
                    if (savedProfile.Name != string.Empty)
                    {
                        IsProfileAdded = true;
                        // The new id is recorded in UtilityFunctions.OBMProcessingProfilesIds
                        // before the profile reaches the list.
                        UtilityFunctions.OBMProcessingProfilesIds.Add(savedProfile.ProfileId);
                        SabineProfile savedSabineProfileObject = new SabineProfile
                        {
                            DeviceProfile = savedProfile,
                            ProfileNameLocal = savedProfile.Name
                        };

                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // Added to the model list itself, not to the sorted copy the getter
                            // returns, and then selected.
                            objSabine.GetProfileList.Add(savedSabineProfileObject);
                            // IsCallFromUI is false only for the selection assignment and is set
                            // back to true right after it.
                            objSabine.IsCallFromUI = false;
                            SelectedProfile = savedSabineProfileObject;
                            objSabine.IsCallFromUI = true;
                        }));
                    }
                }
                // Runs whether or not the add succeeded, and off the UI thread; it swaps in a copy
                // sorted by ProfileNameLocal and raises GetProfileList.
                GetProfileList = new ObservableCollection<SabineProfile>(objSabine.GetProfileList.OrderBy(o => o.ProfileNameLocal));
            });
        }

        /// <summary>
        /// Called when we Delete the Profile.
        /// </summary>
        /// <param name="obj">Where the method is called as Button Click or as Keyboard command.</param>
        private void DeleteProfile(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                if (avaT2MainControl != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CheckBox customizeTabBusyAnimation = (CheckBox)this.avaT2MainControl.FindName("customizeTabBusyAnimation");
                        if (customizeTabBusyAnimation != null)
                        {
                            customizeTabBusyAnimation.Visibility = Visibility.Visible;
                        }
                    }));
                }
                using (ProfileControllerClient client = new ProfileControllerClient())
                {
                    // The selection is captured before the service call, so the profile removed
                    // below is the one sent for deletion.
                    SabineProfile spToBeDeleted = SelectedProfile;
                    // Nothing in the list changes unless the service reports success; on success,
                    // the device's active profile is fetched by its handle.
                    bool isSuccess = client.Delete(spToBeDeleted.DeviceProfile);
                    if (isSuccess == true)
                    {
                        DeviceInfo devInfo = ApplicationSetting.GetApplicationSettingInstance().CurrentDevice;
                        Profile active = client.GetActiveProfileByDeviceHandle(devInfo.Handle);
                        // IsCallFromRemoveProfile is true only while the removal runs; Invoke
                        // waits for the UI thread, so the flag is reset after the item is gone.
                        objSabine.IsCallFromRemoveProfile = true;

                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            objSabine.GetProfileList.Remove(spToBeDeleted);
                        }));
                        objSabine.IsCallFromRemoveProfile = false;
                        // An active profile with an empty name means no reselection. Otherwise it
                        // is matched by ProfileId in the list and selected with IsCallFromUI off,
                        // as in AddProfile.
                        if (active.Name != string.Empty)
                        {
                            SabineProfile savedProfile = objSabine.GetProfileList.FirstOrDefault(p => p.DeviceProfile.ProfileId == active.ProfileId);
                            if (savedProfile != null)
                            {
                                objSabine.IsCallFromUI = false;
                                SelectedProfile = savedProfile;
                                objSabine.IsCallFromUI = true;
                            }
                        }

                        // GetProfileList already returns a sorted copy, so sorting again keeps
                        // that order; the assignment replaces the model list.
                        GetProfileList = new ObservableCollection<SabineProfile>(GetProfileList.OrderBy(o => o.ProfileNameLocal).ToList());
                    }
                }
            });
        }

        /// <summary>
        /// Called when we Edit the Profile.
        /// </summary>
        /// <param name="obj">Where the method is called as Button Click or as Keyboard command.</param>
        private void EditProfile(object obj)
        {
            // Trim the new name to remove any whitespace
            string newName = (obj as string).Trim();

            // Trim the name, and return if it's empty
            if (newName == "")
            {
                // Blank or all-space names leave the profile unchanged and reset IsEscapeKey.
                IsEscapeKey = false;
                return;
            }


            // When escape was pressed, the rename is skipped, but the list is still re-sorted and
            // IsEscapeKey reset below.
            if (!this.IsEscapeKey)
            {
                // If there is a duplicated value, return
                int duplicateCount = GetProfileList.Where(p => p.DeviceProfile.Name.Equals(newName)).Count();
                // The match is exact and case-sensitive on DeviceProfile.Name over every profile,
                // including the selected one. With "Work" present, "Work" is rejected while "work"
                // passes, and keeping the current name also returns here.
                if (duplicateCount > 0)
                {
                    IsEscapeKey = false;
                    return;
                }


                // Runs on the caller's thread, so the control is used directly; the busy animation
                // is shown only when the selected profile is in SabineOnBoardMemoryList.
                if (avaT2MainControl != null)
                {
                    CheckBox customizeTabBusyAnimation = (CheckBox)this.avaT2MainControl.FindName("customizeTabBusyAnimation");
                    if (customizeTabBusyAnimation != null)
                    {
                        if ((GetSabine.SabineOnBoardMemoryList.FirstOrDefault(o => o.Profile.DeviceProfile.ProfileId == this.SelectedProfile.DeviceProfile.ProfileId)) != null)
                        {
                            customizeTabBusyAnimation.Visibility = Visibility.Visible;
                        }
                    }
                }

                // This is the selected instance itself, and both of its names are set before
                // Rename is called.
                SabineProfile ProfileCopy = SelectedProfile;
                using (ProfileControllerClient client = new ProfileControllerClient())
                {

                    ProfileCopy.DeviceProfile.Name = newName;
                    ProfileCopy.ProfileNameLocal = newName;
                    bool success = client.Rename(ProfileCopy.DeviceProfile);

                    // On success, a profile held in on-board memory has its id recorded in
                    // OBMProcessingProfilesIds. The renamed instance is then written into the slot
                    // with the same ProfileId in the collection GetProfileList returns.
                    if (success)
                    {
                        if ((GetSabine.SabineOnBoardMemoryList.FirstOrDefault(o => o.Profile.DeviceProfile.ProfileId == this.SelectedProfile.DeviceProfile.ProfileId)) != null)
                        {
                            UtilityFunctions.OBMProcessingProfilesIds.Add(ProfileCopy.DeviceProfile.ProfileId);
                        }
                        for (int i = 0; i < GetProfileList.Count; i++)
                        {
                            if (ProfileCopy.DeviceProfile.ProfileId == GetProfileList[i].DeviceProfile.ProfileId)
                            {
                                GetProfileList[i] = ProfileCopy;
                                break;
                            }
                        }
                    }
                }

            }
            // Reached on escape and after a rename attempt, but not after the blank-name or
            // duplicate-name returns.
            GetProfileList = new ObservableCollection<SabineProfile>(GetProfileList.OrderBy(o => o.ProfileNameLocal).ToList());
            IsEscapeKey = false;
        }

        /// <summary>
        /// Called when we Duplicate a Profile.
        /// </summary>
        /// <param name="obj">Where the method is called as Button Click or as Keyboard command.</param>
        private void DuplicateProfile(object obj)
        {
            // Runs on a background task like AddProfile. The try/finally hides the busy animation
            // on every exit, including the early return and an exception from the service call.
            Task.Factory.StartNew(() =>
            {
                CheckBox busyAnimation = null;
                try
                {
                    if (avaT2MainControl != null)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // busyAnimation is assigned inside the Invoke delegate; Invoke waits
                            // for that delegate, so the finally block sees the control it found.
                            busyAnimation = (CheckBox)this.avaT2MainControl.FindName("customizeTabBusyAnimation");
                            if (busyAnimation != null)
                            {
                                busyAnimation.Visibility = Visibility.Visible;
                            }
                        }));
                    }
                    Profile savedProfile = SelectedProfile.DeviceProfile;
                    // Without a device profile nothing is duplicated, and the finally block still
                    // hides the animation.
                    if (savedProfile == null)
                    {
                        return;
                    }

                    using (ProfileControllerClient client = new ProfileControllerClient())
                    {

                        // The service returns the copy, whose Name becomes the local name; unlike
                        // AddProfile, there is no empty-name check and no id is recorded in
                        // OBMProcessingProfilesIds.
                        Profile savedProfileDup = client.Duplicate(savedProfile);

                        SabineProfile savedSabineProfileObject = new SabineProfile
                        {
                            DeviceProfile = savedProfileDup,
                            ProfileNameLocal = savedProfileDup.Name
                        };
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            objSabine.GetProfileList.Add(savedSabineProfileObject);
                            objSabine.IsCallFromUI = false;
                            SelectedProfile = savedSabineProfileObject;
                            objSabine.IsCallFromUI = true;
                        }));
                        // Re-sorts as in AddProfile, still inside the using block.
                        GetProfileList = new ObservableCollection<SabineProfile>(objSabine.GetProfileList.OrderBy(o => o.ProfileNameLocal));

                    }
                }
                finally
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (busyAnimation != null)
                        {
                            busyAnimation.Visibility = Visibility.Hidden;
                        }
                    }));
                }
            });
        }
        #endregion
    }
}
