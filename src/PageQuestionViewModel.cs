/*
 * A yes/no question laid over the current page (exit, remove or repair confirmation, local file
 * error). SetMessage sets the text and keeps an id telling which question it is; the answers go
 * out as OnYes and OnNo.
 */
using System;

namespace InstallerWPFUI
{
    public class PageQuestionViewModel : ObservableObject
    {
        string message;

        public string Message
        {
            get { return message; }
            private set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }

        public int MessageId { get; private set; }

        public void SetMessage(string message, int messageId)
        {
            Message = message;
            MessageId = messageId;
        }

        #region YesCommand
        public event EventHandler OnYes;
        public RelayCommand YesCommand { get { return new RelayCommand(YesExecute); } }
        void YesExecute(object obj)
        {
            if (OnYes != null)
                OnYes(this, null);
        }
        #endregion

        #region NoCommand
        public event EventHandler OnNo;
        public RelayCommand NoCommand { get { return new RelayCommand(NoExecute); } }
        void NoExecute(object obj)
        {
            if (OnNo != null)
                OnNo(this, null);
        }
        #endregion
    }
}
