// Stand-in of the phone itself, with a text screen. It launches an app as Windows Phone 7 does
// (makes no App of its own: it is handed one), then reads commands one a line and prints, after
// each step, what the page shows. Commands:
//   tap X       X an x:Name or a shown text: a Button's Click, a menu item's Click, or
//               MouseLeftButtonDown then Up on another element (a disabled button does nothing)
//   back        the Back key: the earlier page, or on the first page the app closes (Closing)
//   open URI    a page opened by its URI, as a tile would
//   start       the Start key: Deactivated, then the app's process ends (tombstoned)
//   ok, cancel  the answer to an OK/Cancel MessageBox
// The end of input presses Back until the app has closed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public class Phone
    {
        private readonly TextReader _input;

        private readonly TextWriter _output;

        private Application _app;

        public Phone(TextReader input, TextWriter output)
        {
            _input = input;
            _output = output;
            Current = this;
        }

        public static Phone Current { get; private set; }

        public bool IsRunning { get; private set; }

        public PhoneApplicationFrame Frame { get; private set; }

        /// <summary>
        /// Runs the app through the lines of a script and returns what the screen showed.
        /// </summary>
        public static string Run(Application app, string script)
        {
            var output = new StringWriter();
            new Phone(new StringReader(script), output).Run(app);
            return output.ToString();
        }

        public void Run(Application app)
        {
            Launch(app);
            string line;
            while (IsRunning && (line = _input.ReadLine()) != null)
            {
                Execute(line);
            }
            while (IsRunning)
            {
                Execute("back");
            }
        }

        /// <summary>
        /// Raises Launching through the app's PhoneApplicationService, then opens the DefaultTask
        /// page of its manifest, in the app's own folder.
        /// </summary>
        public void Launch(Application app)
        {
            _app = app;
            Frame = PhoneApplicationFrame.Created;
            Directory.SetCurrentDirectory(Path.GetDirectoryName(app.GetType().Assembly.Location));
            var task = XElement.Load("Properties/WMAppManifest.xml").Descendants().First(e => e.Name.LocalName == "DefaultTask");
            IsRunning = true;
            Step(() =>
            {
                Service.RaiseLaunching();
                Frame.Navigate(new Uri("/" + task.Attribute("NavigationPage").Value, UriKind.Relative));
            });
        }

        public void Execute(string command)
        {
            _output.WriteLine("> " + command);
            var words = command.Trim().Split(new[] { ' ' }, 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap":
                    Step(() => Tap(argument));
                    break;
                case "back":
                    Step(Back);
                    break;
                case "open":
                    Step(() => Frame.Navigate(new Uri(argument, UriKind.Relative)));
                    break;
                case "start":
                    Step(Service.RaiseDeactivated);
                    IsRunning = false;
                    break;
                default:
                    Say("commands: tap X, back, open URI, start; ok or cancel answer a question");
                    break;
            }
        }

        /// <summary>
        /// Shows a line on the screen of the phone that runs now.
        /// </summary>
        public static void Say(string text)
        {
            (Current == null ? Console.Out : Current._output).WriteLine(text);
        }

        /// <summary>
        /// The lines that an element shows: visible texts, buttons and list items.
        /// </summary>
        public static List<string> Render(FrameworkElement element)
        {
            var lines = new List<string>();
            Render(element, lines);
            return lines;
        }

        internal static MessageBoxResult Ask()
        {
            Say("(ok/cancel)");
            string line;
            while (Current != null && (line = Current._input.ReadLine()) != null)
            {
                Current._output.WriteLine("> " + line);
                if (line.Trim() == "ok") return MessageBoxResult.OK;
                if (line.Trim() == "cancel") return MessageBoxResult.Cancel;
                Say("answer ok or cancel");
            }
            return MessageBoxResult.Cancel;
        }

        private PhoneApplicationService Service
        {
            get { return _app.ApplicationLifetimeObjects.OfType<PhoneApplicationService>().First(); }
        }

        private void Step(Action action)
        {
            try
            {
                Application.Run(action);
            }
            catch (Exception ex)
            {
                Say("The app has stopped: " + ex);
                IsRunning = false;
            }
            Show();
            while (IsRunning && Dispatcher.Phone.Pump(200))
            {
                Show();
            }
        }

        private void Back()
        {
            if (Frame.CanGoBack)
            {
                Frame.GoBack();
                return;
            }
            Service.RaiseClosing();
            IsRunning = false;
        }

        private void Tap(string target)
        {
            var page = Frame.Content as PhoneApplicationPage;
            var item = page == null || page.ApplicationBar == null ? null
                : page.ApplicationBar.MenuItems.OfType<ApplicationBarMenuItem>().FirstOrDefault(x => x.Text == target);
            if (item != null)
            {
                item.RaiseClick();
                return;
            }
            var element = Find(page, target);
            if (element == null)
            {
                Say("nothing to tap: " + target);
            }
            else if (element is Button)
            {
                if (((Button)element).IsEnabled) ((Button)element).RaiseClick();
            }
            else
            {
                element.Tap();
            }
        }

        private static FrameworkElement Find(FrameworkElement element, string target)
        {
            if (element == null || element.Visibility != Visibility.Visible)
            {
                return null;
            }
            if (element.Name == target || Label(element) == target)
            {
                return element;
            }
            return element.LogicalChildren.Select(x => Find(x, target)).FirstOrDefault(x => x != null);
        }

        private static string Label(FrameworkElement element)
        {
            if (element is TextBlock)
            {
                return ((TextBlock)element).Text;
            }
            return element is Button || element is ToggleSwitch ? Convert.ToString(((ContentControl)element).Content) : null;
        }

        private static void Render(FrameworkElement element, List<string> lines)
        {
            if (element.Visibility != Visibility.Visible)
            {
                return;
            }
            var label = Label(element);
            if (element is Button || element is ToggleSwitch)
            {
                lines.Add("[" + label + "]" + (((Control)element).IsEnabled ? "" : " (disabled)"));
            }
            else if (!string.IsNullOrEmpty(label))
            {
                lines.Add(label);
            }
            var list = element as ListBox;
            if (list != null && list.ItemsSource != null)
            {
                foreach (var item in list.ItemsSource)
                {
                    var row = list.ItemTemplate == null ? null : (FrameworkElement)list.ItemTemplate.LoadContent();
                    if (row != null) row.DataContext = item;
                    lines.Add("  - " + (row == null ? item.ToString() : string.Join("  ", Render(row))));
                }
            }
            foreach (var child in element.LogicalChildren)
            {
                Render(child, lines);
            }
        }

        private void Show()
        {
            var page = Frame.Content as PhoneApplicationPage;
            if (!IsRunning || page == null)
            {
                return;
            }
            _output.WriteLine("---- " + Frame.CurrentSource + " ----");
            foreach (var line in Render(page))
            {
                _output.WriteLine(line);
            }
            if (page.ApplicationBar != null)
            {
                _output.WriteLine("menu: " + string.Join(" | ", page.ApplicationBar.MenuItems.OfType<ApplicationBarMenuItem>().Select(x => x.Text)));
            }
            _output.WriteLine();
        }
    }
}
