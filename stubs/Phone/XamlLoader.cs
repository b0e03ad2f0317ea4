// Stand-in for the XAML parser behind Application.LoadComponent: builds a page's elements from the
// XAML packed with the app. Attributes that match a property are set, those that match an event
// are hooked to the page's method of that name, {Binding Path} is bound to the DataContext, and
// whatever no stand-in member holds (resources, styles, attached properties, ...) is passed over.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static XElement Read(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path.TrimStart('/')))
            {
                if (stream == null)
                    throw new FileNotFoundException("No XAML packed as " + path);
                return XElement.Load(stream);
            }
        }

        // The page type that a XAML file's x:Class names.
        internal static Type PageType(Assembly assembly, string path)
        {
            return assembly.GetType((string)Read(assembly, path).Attribute(X + "Class"), true);
        }

        internal static void Load(object component, XElement root)
        {
            ((FrameworkElement)component).Names = new Dictionary<string, object>();
            Fill(component, root, (FrameworkElement)component);
        }

        private static void Fill(object target, XElement element, FrameworkElement page)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name")
                {
                    page.Names[attribute.Value] = target;
                    name = "Name";
                }
                else if (attribute.Name.Namespace != XNamespace.None || name.Contains("."))
                {
                    continue;
                }

                EventInfo e = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (e != null)
                {
                    MethodInfo handler = page.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, page, handler));
                }
                else if (property != null && property.CanWrite && attribute.Value.StartsWith("{Binding "))
                {
                    ((FrameworkElement)target).Bindings.Add(new KeyValuePair<PropertyInfo, string>(property, attribute.Value.Substring(9).TrimEnd('}').Trim()));
                }
                else if (property != null && property.CanWrite && !attribute.Value.StartsWith("{"))
                {
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }

            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains("."))
                {
                    // A property element, such as PhoneApplicationPage.ApplicationBar.
                    PropertyInfo property = type.GetProperty(name.Substring(name.IndexOf('.') + 1));
                    foreach (XElement valueElement in child.Elements())
                    {
                        object value = Create(valueElement, page);
                        if (property != null && value != null)
                        {
                            property.SetValue(target, value);
                            Fill(value, valueElement, page);
                        }
                    }
                    continue;
                }

                object item = Create(child, page);
                if (item == null)
                    continue;
                if (item is FrameworkElement)
                    ((FrameworkElement)item).Parent = target as FrameworkElement;

                if (target is Panel)
                    ((Panel)target).Children.Add((FrameworkElement)item);
                else if (target is ListBox)
                    ((ListBox)target).Items.Add(item);
                else if (target is ApplicationBar)
                    ((ApplicationBar)target).Buttons.Add(item);
                else if (target is PhoneApplicationPage)
                    ((PhoneApplicationPage)target).Content = (FrameworkElement)item;
                Fill(item, child, page);
            }
        }

        // The presentation namespace holds the controls; clr-namespace:N;assembly=A names N in the
        // stand-ins or in the app. Elements of no known type give null and are passed over.
        private static object Create(XElement element, FrameworkElement page)
        {
            string ns = element.Name.NamespaceName;
            string typeName = (ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "System.Windows.Controls") + "." + element.Name.LocalName;
            Type type = typeof(XamlLoader).Assembly.GetType(typeName) ?? page.GetType().Assembly.GetType(typeName);
            return type == null ? null : Activator.CreateInstance(type);
        }

        private static object Convert(string value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(Uri))
                return new Uri(value, UriKind.RelativeOrAbsolute);
            if (type.IsEnum)
                return Enum.Parse(type, value);
            // A value such as Height="Auto", which Silverlight's type converters accept, makes
            // ChangeType throw a FormatException here.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
