// Stand-in for CefSharp 63's WPF control. No engine runs behind it and it renders nothing: it keeps
// its state (Address, ZoomLevel, the handlers), and its page actions do nothing.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CefSharp.Wpf
{
    public class PaintEventArgs : EventArgs
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class ChromiumWebBrowser : ContentControl, IWebBrowser
    {
        /// <summary>
        /// Registered with no change callback, so setting Address or calling Load navigates nowhere
        /// and raises nothing, unlike CefSharp, where a new Address starts a load.
        /// </summary>
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register("Address", typeof(string), typeof(ChromiumWebBrowser));

        public ChromiumWebBrowser()
        {
            ZoomLevelIncrement = 0.10;
            BackCommand = new DelegateCommand(Back);
            ForwardCommand = new DelegateCommand(Forward);
            ReloadCommand = new DelegateCommand(Reload);
            PrintCommand = new DelegateCommand(Print);
            ZoomInCommand = new DelegateCommand(() => ZoomLevel += ZoomLevelIncrement);
            ZoomOutCommand = new DelegateCommand(() => ZoomLevel -= ZoomLevelIncrement);
            ZoomResetCommand = new DelegateCommand(() => ZoomLevel = 0);
            ViewSourceCommand = new DelegateCommand(ViewSource);
            CleanupCommand = new DelegateCommand(Dispose);
            StopCommand = new DelegateCommand(Stop);
            CutCommand = new DelegateCommand(Cut);
            CopyCommand = new DelegateCommand(Copy);
            PasteCommand = new DelegateCommand(Paste);
            SelectAllCommand = new DelegateCommand(SelectAll);
            UndoCommand = new DelegateCommand(Undo);
            RedoCommand = new DelegateCommand(Redo);
        }

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        public string Title { get; private set; }
        public string TooltipText { get; private set; }
        /// <summary>
        /// Stays false here, as Title stays null, because no engine starts; in CefSharp it turns
        /// true once the browser is created.
        /// </summary>
        public bool IsBrowserInitialized { get; private set; }
        public bool IsLoading { get; private set; }
        public bool CanGoBack { get; private set; }
        public bool CanGoForward { get; private set; }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A plain property here, so the zoom commands only change this number, unlike CefSharp,
        /// where ZoomLevel is a dependency property applied to the page.
        /// </summary>
        public double ZoomLevel { get; set; }
        public double ZoomLevelIncrement { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IDialogHandler DialogHandler { get; set; }

        public ICommand BackCommand { get; private set; }
        public ICommand ForwardCommand { get; private set; }
        public ICommand ReloadCommand { get; private set; }
        public ICommand PrintCommand { get; private set; }
        public ICommand ZoomInCommand { get; private set; }
        public ICommand ZoomOutCommand { get; private set; }
        public ICommand ZoomResetCommand { get; private set; }
        public ICommand ViewSourceCommand { get; private set; }
        public ICommand CleanupCommand { get; private set; }
        public ICommand StopCommand { get; private set; }
        public ICommand CutCommand { get; private set; }
        public ICommand CopyCommand { get; private set; }
        public ICommand PasteCommand { get; private set; }
        public ICommand SelectAllCommand { get; private set; }
        public ICommand UndoCommand { get; private set; }
        public ICommand RedoCommand { get; private set; }

        /// <summary>
        /// Nothing in this stub raises any of these events, unlike CefSharp, which raises them from
        /// the engine.
        /// </summary>
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;
        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<StatusMessageEventArgs> StatusMessage;
        public event EventHandler<PaintEventArgs> Paint;
        public event DependencyPropertyChangedEventHandler TitleChanged;
        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        public void Load(string url)
        {
            Address = url;
        }

        /// <summary>
        /// Only sets IsDisposed, unlike CefSharp, where disposing also closes and releases the
        /// underlying browser.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
        }

        public Task<bool> PrintToPdfAsync(string path)
        {
            // Nothing is rendered, so there is no page to print.
            return Task.FromResult(false);
        }

        // Page actions: with no page behind the control, each does nothing.
        public void Find(int identifier, string searchText, bool forward, bool matchCase, bool findNext)
        {
        }

        public void StopFinding(bool clearSelection)
        {
        }

        public void Back()
        {
        }

        public void Forward()
        {
        }

        public void Reload()
        {
        }

        public void Print()
        {
        }

        public void ViewSource()
        {
        }

        public void Stop()
        {
        }

        public void Cut()
        {
        }

        public void Copy()
        {
        }

        public void Paste()
        {
        }

        public void SelectAll()
        {
        }

        public void Undo()
        {
        }

        public void Redo()
        {
        }

        public void ShowDevTools()
        {
        }

        public void CloseDevTools()
        {
        }

        public void ExecuteScriptAsync(string script)
        {
        }

        public void ExecuteScriptAsync(string methodName, params object[] args)
        {
        }

        public void RegisterJsObject(string name, object objectToBind, BindingOptions options)
        {
        }

        public void RegisterAsyncJsObject(string name, object objectToBind, BindingOptions options)
        {
        }

        private class DelegateCommand : ICommand
        {
            private readonly Action _execute;

            public DelegateCommand(Action execute)
            {
                _execute = execute;
            }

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
                _execute();
            }
        }
    }
}
