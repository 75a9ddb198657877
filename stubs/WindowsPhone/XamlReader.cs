// Stand-in of the Silverlight XAML parser: turns a view into the stand-in's elements at run time.
// Default-namespace elements are the stand-in's controls, clr-namespace prefixes name classes of
// any loaded assembly. An attribute sets a property that the element has or hooks one of its
// events to the component's handler of that name; {Binding ...} becomes a binding, x:Name a name
// for FindName, x:Key a resource. What the stand-in does not model (layout, styles, theme
// resources, attached properties, unknown elements) is passed over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace WindowsPhone
{
    internal class XamlReader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The component whose handlers and names the view fills; null for a template's content.
        private readonly object _component;

        // The resources in scope, innermost first.
        private readonly List<ResourceDictionary> _scopes;

        private XamlReader(object component, List<ResourceDictionary> scopes)
        {
            _component = component;
            _scopes = scopes;
        }

        internal static XElement Read(Assembly assembly, string path)
        {
            using (var stream = assembly.GetManifestResourceStream(path))
            {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        internal static void Load(object component, XElement view)
        {
            new XamlReader(component, new List<ResourceDictionary>()).Fill(component, view);
        }

        internal object Create(XElement e)
        {
            var type = TypeOf(e.Name);
            if (type == typeof(DataTemplate))
            {
                return new DataTemplate(new XamlReader(null, new List<ResourceDictionary>(_scopes)), e.Elements().FirstOrDefault());
            }
            // An element whose type is found in no loaded assembly gives null here and the caller
            // skips it, while Silverlight's XAML parser throws a XamlParseException for an unknown
            // type.
            if (type == null)
            {
                return null;
            }
            var o = Activator.CreateInstance(type);
            Fill(o, e);
            return o;
        }

        private void Fill(object o, XElement e)
        {
            var element = o as FrameworkElement;
            if (element != null) _scopes.Insert(0, element.Resources);
            foreach (var a in e.Attributes())
            {
                Set(o, a);
            }
            foreach (var c in e.Elements())
            {
                var dot = c.Name.LocalName.IndexOf('.');
                if (dot > 0)
                {
                    SetProperty(o, c.Name.LocalName.Substring(dot + 1), c);
                    continue;
                }
                var child = Create(c) as FrameworkElement;
                if (child == null) continue;
                child.Parent = element;
                if (o is Panel) ((Panel)o).Children.Add(child);
                else if (o is ContentControl) ((ContentControl)o).Content = child;
            }
            if (element != null) _scopes.RemoveAt(0);
        }

        private void Set(object o, XAttribute a)
        {
            if (a.Name == X + "Name")
            {
                ((FrameworkElement)o).Name = a.Value;
                if (_component is FrameworkElement) ((FrameworkElement)_component).Names[a.Value] = o;
                return;
            }
            if (a.IsNamespaceDeclaration || a.Name.Namespace != XNamespace.None || a.Name.LocalName.Contains("."))
            {
                return;
            }
            var type = o.GetType();
            var ev = type.GetEvent(a.Name.LocalName);
            if (ev != null)
            {
                var handler = _component.GetType().GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, _component, handler));
                return;
            }
            var p = type.GetProperty(a.Name.LocalName);
            // An attribute that names no event and no writable property is dropped in this stub,
            // whereas Silverlight's parser rejects an unknown attribute with a XamlParseException.
            if (p == null || !p.CanWrite)
            {
                return;
            }
            if (a.Value.StartsWith("{Binding"))
            {
                var dp = type.GetField(p.Name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                ((FrameworkElement)o).SetBinding((DependencyProperty)dp.GetValue(null), ParseBinding(a.Value));
            }
            else if (!a.Value.StartsWith("{"))
            {
                var target = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                p.SetValue(o, target.IsEnum ? Enum.Parse(target, a.Value)
                    : target == typeof(object) ? a.Value : Convert.ChangeType(a.Value, target, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// A property element: a dictionary takes its children by x:Key, a list adds them, any
        /// other property takes the child itself.
        /// </summary>
        private void SetProperty(object o, string name, XElement c)
        {
            var p = o.GetType().GetProperty(name);
            if (p == null)
            {
                return;
            }
            var current = p.GetValue(o);
            foreach (var ce in c.Elements())
            {
                var value = Create(ce);
                if (value == null) continue;
                if (current is IDictionary) ((IDictionary)current)[ce.Attribute(X + "Key").Value] = value;
                else if (current is IList) ((IList)current).Add(value);
                else p.SetValue(o, value);
            }
        }

        private Binding ParseBinding(string text)
        {
            var binding = new Binding();
            // Only a bare path, Path= and Converter= are read here; other binding settings such as
            // Mode or ConverterParameter are ignored, while Silverlight applies them.
            foreach (var part in text.Substring("{Binding".Length, text.Length - "{Binding}".Length).Split(','))
            {
                var pair = part.Split(new[] { '=' }, 2);
                var key = pair[0].Trim();
                if (pair.Length == 1 && key != "") binding.Path = new PropertyPath(key);
                else if (key == "Path") binding.Path = new PropertyPath(pair[1].Trim());
                else if (key == "Converter") binding.Converter = (IValueConverter)Resource(pair[1].Trim('{', '}', ' ').Split(' ')[1]);
            }
            return binding;
        }

        private object Resource(string key)
        {
            foreach (var scope in _scopes)
            {
                if (scope.ContainsKey(key)) return scope[key];
            }
            return Application.Current.Resources[key];
        }

        private static Type TypeOf(XName name)
        {
            var ns = name.NamespaceName;
            var namespaces = ns.StartsWith("clr-namespace:")
                ? new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows" };
            foreach (var n in namespaces)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var type = assembly.GetType(n + "." + name.LocalName);
                    if (type != null) return type;
                }
            }
            return null;
        }
    }
}
