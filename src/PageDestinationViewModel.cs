/*
 * Adds a destination folder to the license page. The path lives in a validation view model, and
 * Browse raises OnBrowse for the host to handle. Accept goes through only when the path passes the
 * folder check. The result goes to the validator's IsValid, which this class updates at
 * construction and on each accept attempt, not on every path change.
 */
namespace InstallerWPFUI
{
    using System;
    using System.Linq;
    using System.IO;
    using System.Collections.Generic;

    public class PageDestinationViewModel : PageEulaViewModel
    {
        private StringValidationViewModel destinationValidator;
        public StringValidationViewModel DestinationValidator
        {
            get
            {
                return this.destinationValidator;
            }
            set
            {
                this.destinationValidator = value;
                this.OnPropertyChanged("DestinationValidator");
            }
        }

        /// <summary>
        /// Reads and writes go straight to the validator's Value, so the validator must be set
        /// before this property is used.
        /// </summary>
        public string DestinationPath
        {
            get
            {
                return this.DestinationValidator.Value;
            }
            set
            {
                this.DestinationValidator.Value = value;
                this.OnPropertyChanged("DestinationPath");
            }
        }



        public event EventHandler OnBrowse;

        public RelayCommand BrowseCommand
        {
            get
            {
                return new RelayCommand(BrowseExecute);
            }
        }

        private void BrowseExecute(object obj)
        {
            if (this.OnBrowse != null)
            {
                this.OnBrowse(this,null);
            }
        }


        public PageDestinationViewModel(List<EulaComponent> eulas,  string destinationPath)
            : base(eulas)
        {
            this.DestinationValidator = new StringValidationViewModel(null);
            this.DestinationValidator.Value = destinationPath;
            // Validates the starting path so IsValid is correct before the first accept.
            this.CheckDestinationValid();
        }

        protected override void AcceptExecute(object obj)
        {
            if (this.CheckDestinationValid())
            {
                base.AcceptExecute(obj);
            }
        }

        private bool CheckDestinationValid()
        {
            this.DestinationValidator.IsValid = IsDirectoryValid(this.DestinationPath);
            return this.DestinationValidator.IsValid;
        }

        private bool IsDirectoryValid(string dir)
        {
            bool isDrive = false;

            if (string.IsNullOrEmpty(dir))
            {
                return false;
            }

            if (string.IsNullOrEmpty(dir.Trim()))
            {
                return false;
            }

            // GetLogicalDrives returns roots such as C:\, so the path must begin with one of them,
            // ignoring case.
            foreach (var letter in Directory.GetLogicalDrives())
            {
                if (dir.StartsWith(letter, StringComparison.InvariantCultureIgnoreCase))
                {
                    isDrive = true;
                }
            }

            if (!isDrive)
            {
                return false;
            }

            foreach (var invalidPathChar in System.IO.Path.GetInvalidPathChars())
            {
                if (dir.Contains(invalidPathChar))
                {
                    return false;
                }
            }
            // A drive root has no parent, so a bare C:\ is rejected while C:\Tools is accepted.
            if (Directory.GetParent(dir) == null)
            {
                return false;
            }

            return true;
        }



    }
}
