/*
 * The start page when the current version is installed: Modify, Register and Repair shown by
 * their flags, Remove always; each button goes out as an event.
 */
using System;

namespace InstallerWPFUI
{
    /// <summary>
    /// The three Can flags start false, so a new instance offers only Remove until its owner sets
    /// them. The flags do not gate the commands: each command runs whenever it is invoked.
    /// </summary>
    public class PageModifyViewModel : PageStartInstallViewModelBase
    {
        bool canRegister;
        bool canModify;
        bool canRepair;

        public PageModifyViewModel(string title, string annotation, string version)
            : base(title, annotation, version)
        {
        }

        public bool CanRegister
        {
            get { return canRegister; }
            // Raises the notice on every assignment, even when the value is unchanged.
            set
            {
                canRegister = value;
                OnPropertyChanged("CanRegister");
            }
        }

        public bool CanModify
        {
            get { return canModify; }
            set
            {
                canModify = value;
                OnPropertyChanged("CanModify");
            }
        }

        public bool CanRepair
        {
            get { return canRepair; }
            set
            {
                canRepair = value;
                OnPropertyChanged("CanRepair");
            }
        }

        #region ModifyCommand
        public event EventHandler OnModify;
        /// <summary>
        /// Each read builds a new command with no predicate, so CanExecute is always true.
        /// CanModify does not block this command.
        /// </summary>
        public RelayCommand ModifyCommand { get { return new RelayCommand(ModifyExecute); } }
        void ModifyExecute(object obj)
        {
            // The null check skips the raise when nobody has subscribed. Handlers get null, not
            // EventArgs.Empty, as their second argument.
            if (OnModify != null)
                OnModify(this, null);
        }
        #endregion

        #region RegisterCommand
        public event EventHandler OnRegister;
        public RelayCommand RegisterCommand { get { return new RelayCommand(RegisterExecute); } }
        void RegisterExecute(object obj)
        {
            if (OnRegister != null)
                OnRegister(this, null);
        }
        #endregion

        #region RepairCommand
        public event EventHandler OnRepair;
        public RelayCommand RepairCommand { get { return new RelayCommand(RepairExecute); } }
        void RepairExecute(object obj)
        {
            if (OnRepair != null)
                OnRepair(this, null);
        }
        #endregion

        #region RemoveCommand
        /// <summary>
        /// Remove has no flag of its own, unlike the other three commands.
        /// </summary>
        public event EventHandler OnRemove;
        public RelayCommand RemoveCommand { get { return new RelayCommand(RemoveExecute); } }
        void RemoveExecute(object obj)
        {
            if (OnRemove != null)
                OnRemove(this, null);
        }
        #endregion
    }
}
