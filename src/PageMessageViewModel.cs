/*
 * A message page: the text with its optional link, an optional action button, the close button's
 * caption and whether the picture is shown. PageMessageViewModelController fills it; the buttons
 * go out as OnClose and OnAction.
 */
using System;

namespace InstallerWPFUI
{
    /// <summary>
    /// Each setter stores its value and raises a notice with the property's name, unconditionally.
    /// The properties are independent of each other, so a caller that sets only one of a related
    /// pair leaves the other as it was. Commands return a new RelayCommand on each read and notify
    /// with this view model as sender and null event data.
    /// </summary>
    public class PageMessageViewModel : ObservableObject
    {
        TextWithLinksViewModel message;
        string actionCaption;
        bool isActionVisible;
        string closeCaption;
        bool showImage;

        public TextWithLinksViewModel Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }

        public string ActionCaption
        {
            get { return actionCaption; }
            set
            {
                actionCaption = value;
                OnPropertyChanged("ActionCaption");
            }
        }

        /// <summary>
        /// Not derived from ActionCaption; setting a caption alone does not show the button.
        /// </summary>
        public bool IsActionVisible
        {
            get { return isActionVisible; }
            set
            {
                isActionVisible = value;
                OnPropertyChanged("IsActionVisible");
            }
        }

        /// <summary>
        /// Holds the shown text itself, so any string appears as given, not only the two the
        /// controller picks.
        /// </summary>
        public string CloseCaption
        {
            get { return closeCaption; }
            set
            {
                closeCaption = value;
                OnPropertyChanged("CloseCaption");
            }
        }

        public bool ShowImage
        {
            get { return showImage; }
            set
            {
                showImage = value;
                OnPropertyChanged("ShowImage");
            }
        }

        #region CloseCommand
        public event EventHandler OnClose;
        public RelayCommand CloseCommand { get { return new RelayCommand(CloseExecute); } }
        void CloseExecute(object obj)
        {
            // With no subscriber the close button does nothing.
            if (OnClose != null)
                OnClose(this, null);
        }
        #endregion

        #region ActionCommand
        public event EventHandler OnAction;
        public RelayCommand ActionCommand { get { return new RelayCommand(ActionExecute); } }
        void ActionExecute(object obj)
        {
            // Raised even if IsActionVisible is false; this class does not check it.
            if (OnAction != null)
                OnAction(this, null);
        }
        #endregion
    }
}
