/*
 * A stand-in for the installer engine that loads this library (not the real engine): the host's
 * part. It creates the wizard's side and the stand-in engine, shows the wizard and runs the
 * dispatcher until the engine ends the program.
 */
using System;
using System.Windows.Threading;
using InstallerWPFUI;

namespace InstallerCore
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var ui = new TransferToUI();
            var core = new StandInCore(ui);
            ui.Show(core);
            Dispatcher.Run();
        }
    }
}
