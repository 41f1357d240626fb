/*
 * A string typed by the user together with whether it passed its check. IsValid is a plain flag
 * that stays false until someone sets it; nothing here checks the value.
 */
namespace InstallerWPFUI
{
    public class StringValidationViewModel : ObservableObject
    {
        string value;
        bool isValid;

        public StringValidationViewModel(string value)
        {
            this.value = value;
        }

        public string Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                isValid = value;
                OnPropertyChanged("IsValid");
            }
        }
    }
}
