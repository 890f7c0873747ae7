/*
 * Wraps an Action as an ICommand so Chromium can expose dev-tools actions to WPF bindings.
 */
using System;
using System.Windows.Input;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// A command that runs an action and can always execute.
    /// </summary>
    internal class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// Because CanExecute never changes, subscriptions are dropped and nothing is ever raised.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The parameter is ignored.
            _execute();
        }
    }
}
