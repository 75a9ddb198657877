// Stand-in of the Silverlight runtime of Windows Phone 7 (System.Windows and the namespaces under
// it): only the members that the app and its views use, enough for the app's own code to run
// under .NET on the text screen of WindowsPhone.Phone. Nothing is laid out or drawn.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using WindowsPhone;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// "/Assembly;component/path" names a view embedded in the component's assembly.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var locator = resourceLocator.OriginalString;
            var path = locator.Substring(locator.IndexOf(";component/") + ";component/".Length);
            XamlReader.Load(component, XamlReader.Read(component.GetType().Assembly, path));
        }

        /// <summary>
        /// Runs a piece of the app's work as the phone's UI thread does: an exception goes to
        /// UnhandledException, and the app goes on when a handler marks it Handled.
        /// </summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                var e = new ApplicationUnhandledExceptionEventArgs(ex is TargetInvocationException ? ex.InnerException : ex, false);
                if (Current != null && Current.UnhandledException != null)
                {
                    Current.UnhandledException(Current, e);
                }
                if (!e.Handled)
                {
                    throw;
                }
            }
        }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2
    }

    /// <summary>
    /// Shows on the phone's screen; an OK/Cancel question takes the next line of the phone's input.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>
        /// The box is only printed. With OK the call returns OK at once instead of waiting for the
        /// user; with OKCancel the answer is the next ok or cancel line of the phone's input, and
        /// Cancel if the input ends.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Phone.Say("[MessageBox] " + (caption == "" ? "" : caption + ": ") + messageBoxText);
            return button == MessageBoxButton.OK ? MessageBoxResult.OK : Phone.Ask();
        }
    }

    public enum Visibility
    {
        Visible = 0,
        Collapsed = 1
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class DependencyProperty
    {
        internal DependencyProperty(Type propertyType)
        {
            PropertyType = propertyType;
        }

        internal Type PropertyType { get; private set; }
    }

    public class PropertyPath
    {
        public PropertyPath(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        private readonly Dictionary<DependencyProperty, Binding> _bindings = new Dictionary<DependencyProperty, Binding>();

        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Phone; }
        }

        /// <summary>
        /// A bound property is read through its binding each time, so it always shows its source.
        /// </summary>
        public object GetValue(DependencyProperty dp)
        {
            Binding binding;
            object value;
            // In Silverlight a binding updates its target only when the source raises
            // PropertyChanged. Here the binding is evaluated again on every read, so a change
            // shows even without that notification.
            if (_bindings.TryGetValue(dp, out binding))
            {
                value = binding.Evaluate(this, dp.PropertyType);
            }
            else
            {
                _values.TryGetValue(dp, out value);
            }
            return dp.PropertyType == typeof(string) && value != null ? value.ToString() : value;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            _bindings.Remove(dp);
            _values[dp] = value;
        }

        internal void SetBindingValue(DependencyProperty dp, Binding binding)
        {
            _bindings[dp] = binding;
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        public event MouseButtonEventHandler MouseLeftButtonDown;

        public event MouseButtonEventHandler MouseLeftButtonUp;

        /// <summary>
        /// A tap: MouseLeftButtonDown, then MouseLeftButtonUp, each bubbling up to the root.
        /// </summary>
        internal void Tap()
        {
            // Bubbling here always reaches every handler up to the root, because this stub's
            // MouseButtonEventArgs has no Handled flag that could stop it.
            for (var e = this; e != null; e = ((FrameworkElement)e).Parent as UIElement)
            {
                if (e.MouseLeftButtonDown != null) e.MouseLeftButtonDown(e, new MouseButtonEventArgs());
            }
            for (var e = this; e != null; e = ((FrameworkElement)e).Parent as UIElement)
            {
                if (e.MouseLeftButtonUp != null) e.MouseLeftButtonUp(e, new MouseButtonEventArgs());
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        private object _dataContext;

        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }

        public DependencyObject Parent { get; internal set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        /// <summary>
        /// Unless it is set here, the parent's DataContext is used.
        /// </summary>
        public object DataContext
        {
            get { return _dataContext ?? (Parent is FrameworkElement ? ((FrameworkElement)Parent).DataContext : null); }
            set { _dataContext = value; }
        }

        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        public object FindName(string name)
        {
            object element;
            return Names.TryGetValue(name, out element) ? element : null;
        }

        public void SetBinding(DependencyProperty dp, Binding binding)
        {
            SetBindingValue(dp, binding);
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Enumerable.Empty<FrameworkElement>(); }
        }

        /// <summary>
        /// Raises Loaded (or Unloaded) on this element and every element under it.
        /// </summary>
        internal void RaiseLoaded(bool loaded)
        {
            var handler = loaded ? Loaded : Unloaded;
            if (handler != null) handler(this, new RoutedEventArgs());
            foreach (var child in LogicalChildren.ToList())
            {
                child.RaiseLoaded(loaded);
            }
        }
    }

    public class DataTemplate
    {
        private readonly XamlReader _reader;

        private readonly Xml.Linq.XElement _content;

        internal DataTemplate(XamlReader reader, Xml.Linq.XElement content)
        {
            _reader = reader;
            _content = content;
        }

        public DependencyObject LoadContent()
        {
            return (DependencyObject)_reader.Create(_content);
        }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class Binding
    {
        public object Source { get; set; }

        public PropertyPath Path { get; set; }

        public IValueConverter Converter { get; set; }

        internal object Evaluate(DependencyObject target, Type targetType)
        {
            var value = Source ?? ((FrameworkElement)target).DataContext;
            if (value == null)
            {
                return null;
            }
            if (Path != null)
            {
                foreach (var step in Path.Path.Split('.'))
                {
                    // If a step names no public property, GetProperty returns null and the read
                    // throws, where a Silverlight binding fails quietly and leaves the target
                    // without the value.
                    value = value == null ? null : value.GetType().GetProperty(step).GetValue(value);
                }
            }
            return Converter == null ? value : Converter.Convert(value, targetType, null, CultureInfo.CurrentCulture);
        }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }

        public bool Handled { get; set; }
    }

    public class NavigationService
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
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The phone's UI thread: work posted from any thread runs when the phone pumps it.
    /// </summary>
    public class Dispatcher
    {
        internal static readonly Dispatcher Phone = new Dispatcher();

        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        /// <summary>
        /// The action only waits in the queue until the phone pumps it after a command, and nothing
        /// is returned, where Silverlight's BeginInvoke returns a DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            _work.Add(a);
        }

        /// <summary>
        /// Runs posted work until none has come for idleMilliseconds; true if any ran.
        /// </summary>
        internal bool Pump(int idleMilliseconds)
        {
            var ran = false;
            Action a;
            while (_work.TryTake(out a, idleMilliseconds))
            {
                Application.Run(a);
                ran = true;
            }
            return ran;
        }
    }
}
