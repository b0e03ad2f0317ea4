// Stand-in for the phone's navigation (System.Windows.Navigation, PhoneApplicationFrame and
// PhoneApplicationPage), its application bar (Microsoft.Phone.Shell) and the tasks that open the
// store and the mail (Microsoft.Phone.Tasks), which print what the phone would open.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame _frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            _frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return _frame.Navigate(source);
        }

        public void GoBack()
        {
            _frame.GoBack();
        }
    }

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        /// <summary>
        /// On the phone this property is typed IApplicationBar; here it is the ApplicationBar class
        /// itself.
        /// </summary>
        public ApplicationBar ApplicationBar { get; set; }
        public FrameworkElement Content { get; set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Content == null ? Enumerable.Empty<FrameworkElement>() : new[] { Content }; }
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    // As on the phone, a navigation takes effect after the handler that asked for it returns:
    // it is posted to the UI thread's queue.
    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<KeyValuePair<Uri, PhoneApplicationPage>> _backStack = new Stack<KeyValuePair<Uri, PhoneApplicationPage>>();

        public PhoneApplicationPage Content { get; private set; }
        public Uri CurrentSource { get; private set; }

        public bool CanGoBack
        {
            get { return _backStack.Count > 0; }
        }

        // "/Page.xaml?key=value&...": a new page of the class that the XAML's x:Class names.
        public bool Navigate(Uri source)
        {
            Application.Current.Dispatcher.Post(delegate
            {
                string[] parts = source.OriginalString.Split('?');
                Type type = XamlLoader.PageType(Application.Current.GetType().Assembly, parts[0]);
                PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(type);
                foreach (string pair in parts.Length > 1 ? parts[1].Split('&') : new string[0])
                {
                    string[] keyValue = pair.Split('=');
                    page.NavigationContext.QueryString[Uri.UnescapeDataString(keyValue[0])] = Uri.UnescapeDataString(keyValue.Length > 1 ? keyValue[1] : "");
                }
                if (Content != null)
                    _backStack.Push(new KeyValuePair<Uri, PhoneApplicationPage>(CurrentSource, Content));
                Show(source, page);
            }, null);
            return true;
        }

        // Back to the same page instance.
        public void GoBack()
        {
            Application.Current.Dispatcher.Post(delegate
            {
                KeyValuePair<Uri, PhoneApplicationPage> entry = _backStack.Pop();
                Show(entry.Key, entry.Value);
            }, null);
        }

        /// <summary>
        /// The page being left gets no OnNavigatingFrom or OnNavigatedFrom call here, which the
        /// phone would make before the new page's OnNavigatedTo.
        /// </summary>
        private void Show(Uri source, PhoneApplicationPage page)
        {
            CurrentSource = source;
            Content = page;
            page.NavigationService = new NavigationService(this);
            page.NavigatedTo(new NavigationEventArgs(source));
            page.RaiseLoaded();
            page.RaiseLayoutUpdated();
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        public Uri IconUri { get; set; }
        public string Text { get; set; }

        public event EventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Console.WriteLine("[store] the review page of this app");
        }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show()
        {
            Console.WriteLine("[mail] to: " + To + " | subject: " + Subject + " | body: " + Body);
        }
    }
}
