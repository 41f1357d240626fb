/*
 * Holds the final summary page: title, annotation, warning text, the link buttons, and events for
 * finishing and for saving the log. CompleteButtonViewModel is one link button, carrying the
 * string to launch in Command.
 */
using System;
using System.Collections.Generic;
namespace InstallerWPFUI
{
    public class PageCompleteViewModel : ObservableObject
    {
        public PageCompleteViewModel()
        {
            Buttons = new List<CompleteButtonViewModel>();
        }

        /// <summary>
        /// These plain properties raise no change notice, so they are filled before the page is
        /// shown; HasErrors and HasButtons are derived from them.
        /// </summary>
        public string Title { get; set; }
        public string Annotation { get; set; }
        public string Errors { get; set; }
        public bool HasErrors { get { return !String.IsNullOrEmpty(Errors); } }
        public bool HasButtons { get { return Buttons.Count > 0; } }
        public List<CompleteButtonViewModel> Buttons { get; private set; }

        #region FinishCommand
        public event EventHandler OnFinish;
        /// <summary>
        /// A new command is returned on each read, and the events carry null arguments.
        /// </summary>
        public RelayCommand FinishCommand { get { return new RelayCommand(FinishExecute); } }
        void FinishExecute(object obj)
        {
            if (OnFinish != null)
                OnFinish(this, null);
        }
        #endregion

        #region SaveLogCommand
        public event EventHandler OnSaveLog;
        public RelayCommand SaveLogCommand { get { return new RelayCommand(SaveLogExecute); } }
        /// <summary>
        /// Used as the default file name when the log is saved.
        /// </summary>
        public string InstallerName { get; set; }

        void SaveLogExecute(object obj)
        {
            if (OnSaveLog != null)
                OnSaveLog(this, null);
        }
        #endregion
    }

    public class CompleteButtonViewModel : ObservableObject
    {

        public CompleteButtonViewModel(string caption, string image, string hint, string command)
        {
            Caption = caption;
            Image = image;
            Hint = hint;
            Command = command;
        }

        #region ClickCommand
        public event EventHandler OnClick;
        /// <summary>
        /// OnClick is raised with the button itself as sender, which handlers use to read Command.
        /// </summary>
        public RelayCommand ClickCommand { get { return new RelayCommand(ClickExecute); } }
        #endregion

        void ClickExecute(object obj)
        {
            if (OnClick != null)
                OnClick(this, null);
        }

        public string Command { get; private set; }
        public string Hint { get; private set; }
        public string Caption { get; private set; }
        public string Image { get; private set; }
    }
}
