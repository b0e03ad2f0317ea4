// Stand-in for the Silverlight core of the phone (System.Windows): Application, FrameworkElement
// with its name scope, data context and bindings, routed events and MessageBox. Headless: nothing
// is drawn; MessageBox writes to the console and reads its answer from it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public FrameworkElement RootVisual { get; set; }

        internal readonly Dispatcher Dispatcher = new Dispatcher();

        public Application()
        {
            Current = this;
        }

        // "/Assembly;component/Page.xaml": the XAML packed as "Page.xaml" in the component's assembly.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            path = path.Substring(path.IndexOf(";component/") + ";component/".Length);
            XamlLoader.Load(component, XamlLoader.Read(component.GetType().Assembly, path));
        }
    }

    public class FrameworkElement
    {
        private object _dataContext;
        private INotifyPropertyChanged _source;
        /// <summary>
        /// Bindings here are one way only: a change to the bound element property is never written
        /// back to the source, unlike a TwoWay Silverlight binding.
        /// </summary>
        internal readonly List<KeyValuePair<PropertyInfo, string>> Bindings = new List<KeyValuePair<PropertyInfo, string>>();
        internal Dictionary<string, object> Names;

        public string Name { get; set; }
        /// <summary>
        /// Height and Width start at 0 here, whereas Silverlight's default for both is NaN, meaning
        /// automatic size.
        /// </summary>
        public double Height { get; set; }
        public double Width { get; set; }
        public FrameworkElement Parent { get; internal set; }

        public event RoutedEventHandler Loaded;
        public event EventHandler LayoutUpdated;

        // Inherited from the parents when not set here.
        public object DataContext
        {
            get { return _dataContext ?? (Parent == null ? null : Parent.DataContext); }
            set
            {
                _dataContext = value;
                UpdateBindings();
            }
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Enumerable.Empty<FrameworkElement>(); }
        }

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent)
            {
                object found;
                if (e.Names != null)
                    return e.Names.TryGetValue(name, out found) ? found : null;
            }
            return null;
        }

        private void UpdateBindings()
        {
            if (Bindings.Count > 0)
            {
                if (_source != null) _source.PropertyChanged -= OnSourceChanged;
                _source = DataContext as INotifyPropertyChanged;
                if (_source != null) _source.PropertyChanged += OnSourceChanged;
                OnSourceChanged(this, null);
            }
            foreach (FrameworkElement child in LogicalChildren)
                child.UpdateBindings();
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            object source = DataContext;
            foreach (KeyValuePair<PropertyInfo, string> binding in Bindings)
            {
                if (source != null && (e == null || e.PropertyName == binding.Value))
                    binding.Key.SetValue(this, source.GetType().GetProperty(binding.Value).GetValue(source));
            }
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
            foreach (FrameworkElement child in LogicalChildren.ToList())
                child.RaiseLoaded();
        }

        internal void RaiseLayoutUpdated()
        {
            // Raised once, right after Loaded, when the frame shows the page, and only on the page
            // itself; Silverlight raises LayoutUpdated after every layout pass.
            if (LayoutUpdated != null) LayoutUpdated(this, EventArgs.Empty);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        // Prints the message; with OKCancel the answer ("ok" or "cancel") is the next input line.
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[message] " + (caption.Length > 0 ? caption + " " : "") + messageBoxText);
            if (button == MessageBoxButton.OK)
                return MessageBoxResult.OK;
            Console.WriteLine("[ok/cancel?]");
            return (Console.ReadLine() ?? "").Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Threading
{
    // The UI thread's queue: Run does a piece of work on the calling thread, with this as its
    // SynchronizationContext, then the work posted meanwhile (navigations, BackgroundWorker
    // completions) until nothing is queued or still running.
    public sealed class Dispatcher : SynchronizationContext
    {
        private readonly System.Collections.Concurrent.BlockingCollection<KeyValuePair<SendOrPostCallback, object>> _queue =
            new System.Collections.Concurrent.BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();
        private int _operations;

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
        }

        internal void Run(Action action)
        {
            SetSynchronizationContext(this);
            action();
            KeyValuePair<SendOrPostCallback, object> work;
            while (_queue.Count > 0 || Volatile.Read(ref _operations) > 0)
            {
                if (_queue.TryTake(out work, 10))
                    work.Key(work.Value);
            }
        }
    }
}
