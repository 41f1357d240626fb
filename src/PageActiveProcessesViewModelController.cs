/*
 * Fills the blocking-programs page with a list of process names. The constructor shows the list at
 * once. SetActiveProcesses first shows the loading state, waits about 700 ms on a worker, then
 * publishes the list back on the caller's synchronization context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace InstallerWPFUI
{

    public class PageActiveProcessesViewModelController
    {
        PageActiveProcessesViewModel viewModel;
        public PageActiveProcessesViewModelController(string[] processes)
        {
            viewModel = new PageActiveProcessesViewModel();
            viewModel.IsLoading = false;
            SetActiveProcessesImmediately(processes);
        }

        public PageActiveProcessesViewModel ViewModel { get { return viewModel; } }

        /// <summary>
        /// Must be called on a thread with a synchronization context, such as the UI thread,
        /// because the continuation is scheduled there; the list is handed to the task as its state
        /// object.
        /// </summary>
        public virtual void SetActiveProcesses(string[] processes)
        { 
	        viewModel.IsLoading = true;
            Task<string[]> task = GetFakeLoadingTask(processes);
            task.ContinueWith(t =>
            {
                viewModel.IsLoading = false;
                SetActiveProcessesImmediately(t.Result);
            }, TaskScheduler.FromCurrentSynchronizationContext());
            task.Start();
        }

        protected void SetActiveProcessesImmediately(string[] processes)
        {
            // An empty array gives an empty string.
            viewModel.ActiveProcesses = String.Join(Environment.NewLine, processes);
        }

        Task<string[]> GetFakeLoadingTask(string[] processes)
        { 
	        return  new Task<string[]>(o => {
                string[] incomingLines = o as string[];
                Thread.Sleep(700);
                return incomingLines;
            }, processes);
        }
    }
}
