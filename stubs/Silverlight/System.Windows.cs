// Stand-in for Silverlight's runtime (System.Windows), which does not run here: the application, its page
// elements and the XAML loading behind InitializeComponent. Plugin.cs stands in for the browser plug-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public FrameworkElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        protected void InitializeComponent()
        {
            Xaml.Load(this);
        }

        internal void OnStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        internal bool OnUnhandledException(Exception exception)
        {
            var e = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public sealed class SilverlightHost
    {
        public Uri Source { get; internal set; }
    }

    public sealed class StartupEventArgs : EventArgs
    {
    }

    public sealed class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public sealed class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class FrameworkElement
    {
        internal readonly List<FrameworkElement> Children = new List<FrameworkElement>();
        internal readonly Dictionary<PropertyInfo, string> Bindings = new Dictionary<PropertyInfo, string>();
        internal FrameworkElement Parent;
        object dataContext;

        public string Name { get; set; }

        // Inherited from the parent; setting it updates the {Binding} properties of this element and those below.
        public object DataContext
        {
            get { return dataContext ?? Parent?.DataContext; }
            set { dataContext = value; UpdateBindings(); }
        }

        void UpdateBindings()
        {
            var source = DataContext;
            foreach (var binding in Bindings)
            {
                // Bound values are copied only when DataContext is set, unlike Silverlight, whose
                // bindings also follow the source's PropertyChanged events; and a path that the
                // source lacks throws here, where a Silverlight binding error fails silently.
                binding.Key.SetValue(this, source?.GetType().GetProperty(binding.Value).GetValue(source));
            }
            Children.ForEach(child => child.UpdateBindings());
        }
    }

    // Builds an element's XAML, an embedded resource named after its class, into the element.
    static class Xaml
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static void Load(object component)
        {
            var type = component.GetType();
            using (var stream = type.Assembly.GetManifestResourceStream(type, type.Name + ".xaml"))
            {
                Fill(component, XElement.Load(stream));
            }
        }

        static void Fill(object target, XElement xaml)
        {
            var element = target as FrameworkElement;
            // Only x:Name and a plain {Binding} attribute are used; other attributes are ignored
            // and property elements (names with a dot) are skipped, unlike Silverlight's XAML
            // parser, which applies them.
            foreach (var attribute in xaml.Attributes())
            {
                var binding = Regex.Match(attribute.Value, @"^\{Binding (?:Path=)?(\w+)\}$");
                if (attribute.Name == X + "Name")
                {
                    element.Name = attribute.Value;
                }
                else if (attribute.Name.Namespace == XNamespace.None && binding.Success)
                {
                    element.Bindings[target.GetType().GetProperty(attribute.Name.LocalName)] = binding.Groups[1].Value;
                }
            }
            foreach (var child in xaml.Elements().Where(e => !e.Name.LocalName.Contains(".")))
            {
                var namespaceName = Regex.Match(child.Name.NamespaceName, "^clr-namespace:(.+);assembly=(.+)$");
                var childElement = (FrameworkElement)Activator.CreateInstance(namespaceName.Success
                    ? Type.GetType(namespaceName.Groups[1] + "." + child.Name.LocalName + ", " + namespaceName.Groups[2], true)
                    : typeof(Xaml).Assembly.GetType("System.Windows.Controls." + child.Name.LocalName, true));
                childElement.Parent = element;
                element.Children.Add(childElement);
                Fill(childElement, child);
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        protected void InitializeComponent()
        {
            Xaml.Load(this);
        }
    }

    public class Grid : FrameworkElement
    {
    }

    public class ItemsControl : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }
    }
}

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        // The plug-in stand-in has one thread: the action runs at once.
        public void BeginInvoke(Action action)
        {
            action();
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public sealed class HtmlWindow
    {
        // The page's script engine: a script shows on standard error, where a browser reports a script error.
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

// App.xaml.cs and MainPage.xaml.cs import these namespaces.
namespace System.Windows.Ink
{
    public sealed class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public sealed class Storyboard
    {
    }
}
