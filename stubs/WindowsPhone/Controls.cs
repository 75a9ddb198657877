// Stand-in of the Silverlight controls that the app's views use (System.Windows.Controls), and of
// the Windows Phone SDK's and toolkits' classes that the app calls: Microsoft.Phone.Controls,
// Microsoft.Phone.Shell, Microsoft.Phone.Tasks and Coding4Fun's ToastPrompt. Their state is kept,
// and what the phone would show goes to the text screen of WindowsPhone.Phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using WindowsPhone;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty = new DependencyProperty(typeof(object));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Content is FrameworkElement ? new[] { (FrameworkElement)Content } : base.LogicalChildren; }
        }
    }

    public class UserControl : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Children.OfType<FrameworkElement>(); }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty(typeof(string));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }

    public class ListBox : Control
    {
        public IEnumerable ItemsSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void RaiseNavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public Microsoft.Phone.Shell.ApplicationBar ApplicationBar { get; set; }
    }

    public class ToggleSwitch : ContentControl
    {
        public bool? IsChecked { get; set; }
    }

    /// <summary>
    /// Maps "/Pages/X.xaml" to the class that the view embedded under that path names in x:Class,
    /// and keeps the pages it has left for GoBack.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<Tuple<PhoneApplicationPage, Uri>> _history = new Stack<Tuple<PhoneApplicationPage, Uri>>();

        public PhoneApplicationFrame()
        {
            Created = this;
        }

        /// <summary>
        /// The frame that the app made, which the phone navigates at launch.
        /// </summary>
        internal static PhoneApplicationFrame Created { get; private set; }

        public Uri CurrentSource { get; private set; }

        public bool CanGoBack
        {
            get { return _history.Count > 0; }
        }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Navigation here finishes inside the call, so the new page is shown and Navigated is
        /// raised before it returns; on the phone, Navigate only starts an asynchronous navigation.
        /// </summary>
        public bool Navigate(Uri source)
        {
            var assembly = Application.Current.GetType().Assembly;
            var view = XamlReader.Read(assembly, source.OriginalString.Split('?')[0].TrimStart('/'));
            if (view == null)
            {
                var failed = new NavigationFailedEventArgs(new InvalidOperationException("No page at " + source));
                if (NavigationFailed != null) NavigationFailed(this, failed);
                if (!failed.Handled) throw failed.Exception;
                return false;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(view.Attribute(XamlReader.X + "Class").Value));
            if (Content != null)
            {
                _history.Push(Tuple.Create((PhoneApplicationPage)Content, CurrentSource));
            }
            Show(page, source);
            return true;
        }

        public void GoBack()
        {
            var earlier = _history.Pop();
            Show(earlier.Item1, earlier.Item2);
        }

        private void Show(PhoneApplicationPage page, Uri source)
        {
            var left = Content as FrameworkElement;
            if (left != null) left.RaiseLoaded(false);
            Content = page;
            page.Parent = this;
            CurrentSource = source;
            page.NavigationService = new NavigationService(this);
            var e = new NavigationEventArgs();
            page.RaiseNavigatedTo(e);
            if (Navigated != null) Navigated(this, e);
            page.RaiseLoaded(true);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void RaiseLaunching()
        {
            if (Launching != null) Launching(this, new LaunchingEventArgs());
        }

        internal void RaiseClosing()
        {
            if (Closing != null) Closing(this, new ClosingEventArgs());
        }

        internal void RaiseDeactivated()
        {
            if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs());
        }
    }

    public class ApplicationBar
    {
        public IList MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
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
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        /// <summary>
        /// This only prints the address, where the phone would open it in the web browser.
        /// </summary>
        public void Show()
        {
            WindowsPhone.Phone.Say("[WebBrowserTask] " + Uri);
        }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// This only prints the recipient and subject, where the phone would open the email app
        /// with them filled in.
        /// </summary>
        public void Show()
        {
            WindowsPhone.Phone.Say("[EmailComposeTask] to " + To + ", subject " + Subject);
        }
    }
}

namespace Coding4Fun.Phone.Controls
{
    public class ToastPrompt
    {
        public string Title { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// This prints one line and returns, where the toolkit would show the toast over the page.
        /// </summary>
        public void Show()
        {
            WindowsPhone.Phone.Say("[Toast] " + Title + ": " + Message);
        }
    }
}
