// Stand-in for Silverlight's browser plug-in: starts the application in the given assembly with the web site's
// address as its source, shows the page's grids (row count, ten rows) on the console, then the ten rows from
// each row number typed on standard input. Usage: Silverlight.exe <application assembly> <web site address>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;

namespace System.Windows
{
    static class Plugin
    {
        static void Main(string[] args)
        {
            // The first Application subclass found is the one started; Silverlight starts the
            // class that the application manifest names.
            var app = (Application)Activator.CreateInstance(Assembly.LoadFrom(args[0]).GetTypes().First(t => t.IsSubclassOf(typeof(Application))));
            app.Host.Source = new Uri(args[1]);
            Run(app, app.OnStartup);
            Run(app, () => Show(app.RootVisual, 0));
            for (string line; (line = Console.ReadLine()) != null;)
            {
                var start = int.Parse(line);
                Run(app, () => Show(app.RootVisual, start));
            }
            app.OnExit();
        }

        // What the application throws and does not catch goes to Application.UnhandledException, as in Silverlight.
        static void Run(Application app, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (!app.OnUnhandledException((e as TargetInvocationException)?.InnerException ?? e))
                {
                    throw;
                }
            }
        }

        static void Show(FrameworkElement element, int start)
        {
            if (element == null)
            {
                return;
            }
            var rows = (element as ItemsControl)?.ItemsSource as IReadOnlyList<object>;
            if (rows != null)
            {
                Console.WriteLine(element.GetType().Name + ": " + rows.Count + " rows");
                for (int i = start; i < Math.Min(start + 10, rows.Count); i++)
                {
                    var row = rows[i];
                    Console.WriteLine(i + ": " + string.Join(" ", row.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(row))));
                }
            }
            element.Children.ForEach(child => Show(child, start));
        }
    }
}
