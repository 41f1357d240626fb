/*
 * Test-only parts that the host hands in: the password box, the product popup, and a controller
 * whose link opening is recorded instead of started. Wizard starts the controller as TransferToUI
 * does, joining its close to the engine's Finish.
 */
using System.Collections.Generic;
using InstallerWPFUI;

namespace InstallerUIEngine.Tests
{
    public class TestPasswordBox : IPasswordProvider
    {
        public string Password = string.Empty;
        public string GetPassword() { return Password; }
        public void SetPassword(string password) { Password = password; }
    }

    public class TestPopup : IPopupProcessor
    {
        public List<string> Calls = new List<string>();
        public void PopupStartShow(string title, string description, string[] includes) { Calls.Add("Show " + title); }
        public void PopupStopShow() { Calls.Add("Stop"); }
    }

    internal class Wizard : ApplicationController
    {
        public List<string> Started = new List<string>();
        public TestCore Core;
        public TestPopup Popup;
        public TestPasswordBox PasswordBox;

        Wizard(TestCore core, TestPopup popup, TestPasswordBox passwordBox)
            : base(core, popup, passwordBox)
        {
            Core = core;
            Popup = popup;
            PasswordBox = passwordBox;
            OnClose += (s, e) => core.Finish();
        }

        public static Wizard Start(TestCore core)
        {
            return new Wizard(core, new TestPopup(), new TestPasswordBox());
        }

        protected override void ProcessStart(string command) { Started.Add(command); }

        /// <summary>
        /// A click on a button: the command must be enabled, then it runs.
        /// </summary>
        public static void Press(RelayCommand command)
        {
            Xunit.Assert.True(command.CanExecute(null));
            command.Execute(null);
        }

        public T PageIs<T>()
        {
            return Xunit.Assert.IsType<T>(Page);
        }

        public T FrontPageIs<T>()
        {
            return Xunit.Assert.IsType<T>(FrontPage);
        }

        public object Page { get { return MainWindowViewModel.CurrentPageViewModel; } }
        public object FrontPage { get { return MainWindowViewModel.IsModalPageVisible ? MainWindowViewModel.ModalPageViewModel : null; } }
    }
}
