// Stand-in for the product's desktop shell (the host program of the parts' views): it takes a
// dorrinex-net:// link, creates the view whose [Navigation] Uri matches, calls the link's #Method with
// the query values, shows the view in a window and raises the host's OK event; its one menu "Rahmen" raises a
// change of client or fiscal year to the views. No more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dorrinex.Framework.Base;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace Dorrinex.Shell
{
    /// <summary>
    /// Link forms:
    /// dorrinex-net://&lt;Navigation Uri&gt;[#Method][?name=value&amp;...] - the view whose constructor (or any
    /// method) carries the Uri, the method with the attribute Uri#Method, else the public method Method;
    /// dorrinex-net://&lt;Namespace.Type&gt;#Method?... - a class without [Navigation], by type and method name.
    /// Query values (URL-escaped) go to the parameters of the same name; an open view of the same type
    /// (or an object without a window) is reused, so several links can work on one object.
    /// </summary>
    public static class Shell
    {
        public const string Scheme = "dorrinex-net://";
        public const string CppEventTopic = "event://Dorrinex.Framework.Base/HandleCppEvent";
        public const string LinkData = "dorrinex-net.link";
        private static readonly string[] DialogViews = { ViewNames.Dialog, ViewNames.Secondary, ViewNames.ExtraView };
        private static readonly Dictionary<Type, object> Views = new Dictionary<Type, object>();
        private static List<Assembly> _parts;

        /// <summary>The part assemblies: the dlls beside the shell that use the framework.</summary>
        public static List<Assembly> Parts => _parts ??= Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")
            .Select(file => { try { return Assembly.LoadFrom(file); } catch (BadImageFormatException) { return null; } })
            .Where(a => a != null && a.GetReferencedAssemblies().Any(r => r.Name == "Dorrinex.Framework")).ToList();

        /// <summary>Sets the application's link handler to this shell.</summary>
        public static void Register()
        {
            if (!(ApplicationFactory.Application is DefaultApplication application))
                ApplicationFactory.Application = application = new DefaultApplication();
            application.LinkHandler = HandleLink;
            application.CloseLinkHandler = CloseLink;
            // The shell is the engine's host process: its connection type is the one the product's own process has.
            WeldeVia.Definitions.ResourceConnection.CurrentConnectionType ??= WeldeVia.Definitions.ResourceConnection.ConnectionType.DORRINEX;
            // The host hands its bookkeeping (the engine's) to the views.
            Dorrinex.Business.ReWe.Base.FibuFactory.Create = () => new Dorrinex.Cli.Anl.CliFibu();
        }

        /// <summary>Closes the open view whose constructor carries the Navigation Uri <paramref name="link"/>.</summary>
        public static void CloseLink(string link)
        {
            foreach (Control view in Views.Values.OfType<Control>().ToList())
                if (view.GetType().GetConstructors().Any(c => Navigation(c, link) != null))
                    view.FindForm()?.Close();
        }

        /// <summary>The host's change of client (topic "mandant") or date (e.g. "fiscalyear"), raised to the open views.</summary>
        public static void RaiseNumberChanged(int number) =>
            (ApplicationFactory.Application as DefaultApplication)?.OnRaiseNumberChanged(null, new ChangeEventArgs<int>(Scheme + "Shell", "name://Dorrinex.Framework.Base/mandant", number));

        public static void RaiseDateTimeChanged(DateTime date) =>
            (ApplicationFactory.Application as DefaultApplication)?.OnRaiseDateTimeChanged(null, new ChangeEventArgs<DateTime>(Scheme + "Shell", "name://Dorrinex.Framework.Base/fiscalyear", date));

        public static bool HandleLink(string link)
        {
            if (!link.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase))
            {
                Console.Error.WriteLine("Shell: Verweis wird nicht geöffnet: " + link);
                return false;
            }
            int queryStart = link.IndexOf('?');
            string query = queryStart < 0 ? "" : link.Substring(queryStart + 1);
            string target = queryStart < 0 ? link : link.Substring(0, queryStart);
            int hash = target.IndexOf('#');
            string uri = hash < 0 ? target : target.Substring(0, hash);
            string methodName = hash < 0 ? null : target.Substring(hash + 1);
            var values = query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "", StringComparer.OrdinalIgnoreCase);

            Type type = FindType(uri, out ConstructorInfo ctor);
            if (type == null)
            {
                Console.Error.WriteLine("Shell: keine Sicht zu " + link);
                return false;
            }
            MethodInfo method = methodName == null ? (ctor == null ? NavigationMethod(type, uri) : null) : FindMethod(type, uri + "#" + methodName, methodName, values);
            if (methodName != null && method == null)
            {
                Console.Error.WriteLine("Shell: keine Methode " + methodName + " in " + type.FullName);
                return false;
            }
            string preferredView = (method != null ? Navigation(method, target) : null)?.PreferredView
                                   ?? (ctor != null ? Navigation(ctor, uri) : null)?.PreferredView;

            bool created = !Views.TryGetValue(type, out object view);
            if (created)
            {
                view = (ctor ?? type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)).Invoke(null);
                Views[type] = view;
            }
            bool shownByMethod = false;
            object outerLink = AppDomain.CurrentDomain.GetData(LinkData);
            if (view is Form form)
                form.Shown += (s, e) => shownByMethod = true;
            try
            {
                // while its method runs, the link is the AppDomain's data "dorrinex-net.link": the host's parts read
                // the mode the view is opened in (the engine prepares the AfA run the posting dialog shows)
                AppDomain.CurrentDomain.SetData(LinkData, link);
                if (method != null)
                    Call(view, method, values);
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine("Shell: " + methodName + ": " + ex.InnerException);
                if (created && !(view is Control))
                    Views.Remove(type);
                return false;
            }
            finally
            {
                AppDomain.CurrentDomain.SetData(LinkData, outerLink);
            }
            if (!(view is Control control) || !created)
                return true;
            if (shownByMethod || control.IsDisposed)
            {
                // a dialog the method showed stays for the links that read its result, until it is disposed
                if (control.IsDisposed)
                    Views.Remove(type);
                else
                    control.Disposed += (s, e) => Views.Remove(type);
                return true;
            }
            (view as ISupportControlNotification)?.BuildUp();
            Show(control, preferredView != null && DialogViews.Contains(preferredView));
            return true;
        }

        /// <summary>The method whose [Navigation] Uri is the link's Uri itself.</summary>
        private static MethodInfo NavigationMethod(Type type, string uri) =>
            type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => Navigation(m, uri) != null);

        private static NavigationAttribute Navigation(MemberInfo member, string uri) =>
            member.GetCustomAttributes(typeof(NavigationAttribute), false).Cast<NavigationAttribute>()
                .FirstOrDefault(a => string.Equals(a.Uri, uri, StringComparison.OrdinalIgnoreCase));

        private static Type FindType(string uri, out ConstructorInfo ctor)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var types = Parts.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null).ToArray(); } }).ToList();
            ctor = types.SelectMany(t => t.GetConstructors(all)).FirstOrDefault(c => Navigation(c, uri) != null);
            if (ctor != null)
                return ctor.DeclaringType;
            Type type = types.FirstOrDefault(t => t.GetMethods(all).Any(m => m.GetCustomAttributes(typeof(NavigationAttribute), false)
                .Cast<NavigationAttribute>().Any(a => a.Uri != null && (a.Uri.StartsWith(uri + "#", StringComparison.OrdinalIgnoreCase) || string.Equals(a.Uri, uri, StringComparison.OrdinalIgnoreCase)))));
            string typeName = uri.Substring(Scheme.Length).Trim('/');
            return type ?? types.FirstOrDefault(t => t.FullName == typeName);
        }

        /// <summary>The method with the Navigation Uri, else the public method of that name whose
        /// parameters the query names best.</summary>
        private static MethodInfo FindMethod(Type type, string uri, string name, Dictionary<string, string> values)
        {
            var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public);
            return methods.FirstOrDefault(m => Navigation(m, uri) != null)
                   ?? methods.Where(m => m.Name == name)
                       .Where(m => m.GetParameters().All(p => p.IsOut || p.IsOptional || values.ContainsKey(p.Name)))
                       .OrderByDescending(m => m.GetParameters().Count(p => values.ContainsKey(p.Name)))
                       .FirstOrDefault();
        }

        /// <summary>Calls the method with the query values by parameter name and prints its results.</summary>
        private static void Call(object view, MethodInfo method, Dictionary<string, string> values)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = parameters.Select(p =>
            {
                Type type = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                if (!p.IsOut && values.TryGetValue(p.Name, out string value))
                    return type == typeof(string) ? value : Convert.ChangeType(value, type);
                if (p.IsOptional)
                    return p.DefaultValue;
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }).ToArray();
            object result = method.Invoke(view, arguments);
            if (method.ReturnType != typeof(void))
                Console.WriteLine(method.Name + " = " + result);
            for (int i = 0; i < parameters.Length; i++)
                if (parameters[i].IsOut)
                    Console.WriteLine(method.Name + ": " + parameters[i].Name + " = " + arguments[i]);
        }

        private static void Show(Control view, bool dialog)
        {
            Form window = view as Form ?? new ShellWindow(view);
            window.FormClosing += (s, e) =>
            {
                if (e.CloseReason != CloseReason.ApplicationExitCall && view is ISupportControlNotification notification && !notification.CanClose(SaveMode.Ask))
                    e.Cancel = true;
            };
            window.FormClosed += (s, e) =>
            {
                (view as ISupportControlNotification)?.TearDown();
                Views.Remove(view.GetType());
            };
            if (dialog)
                window.ShowDialog();
            else
                window.Show();
        }

        /// <summary>Raises an event topic of the host to the methods of the view and its controls
        /// that subscribe to it.</summary>
        public static void RaiseEvent(Control view, string topic, EventArgs args)
        {
            foreach (Control subscriber in new[] { view }.Concat(Descendants(view)))
                foreach (MethodInfo method in subscriber.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true).Cast<EventSubscriptionAttribute>().Any(a => a.Topic == topic))
                        method.Invoke(subscriber, new object[] { view, args });
        }

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        internal static bool Subscribes(Control view, string topic) =>
            new[] { view }.Concat(Descendants(view)).Any(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Any(m => m.GetCustomAttributes(typeof(EventSubscriptionAttribute), true).Cast<EventSubscriptionAttribute>().Any(a => a.Topic == topic)));
    }

    /// <summary>
    /// The shell's window around a view; a view that subscribes to the host's events gets the host's
    /// OK button, which raises "ON_OK" and closes the window.
    /// </summary>
    public class ShellWindow : Form
    {
        public ShellWindow(Control view)
        {
            Text = "DORRINEX - " + view.GetType().Name;
            View = view;
            var viewSize = view.Size;
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
            // The host's client and fiscal-year selection, as far as the views see it: a change is raised to them.
            var menu = new MenuStrip { Dock = DockStyle.Top };
            var rahmen = new ToolStripMenuItem("Rahmen");
            rahmen.DropDownItems.Add("Mandant wechseln", null, (s, e) => Shell.RaiseNumberChanged(0));
            rahmen.DropDownItems.Add("Wirtschaftsjahr wechseln", null, (s, e) => Shell.RaiseDateTimeChanged(DateTime.Today));
            menu.Items.Add(rahmen);
            Controls.Add(menu);
            if (Shell.Subscribes(view, Shell.CppEventTopic))
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
                OkButton = new Button { Text = "OK", Name = "btnShellOk" };
                OkButton.Click += (s, e) =>
                {
                    Shell.RaiseEvent(View, Shell.CppEventTopic, new CppEventArgs { EventName = "ON_OK" });
                    Close();
                };
                buttons.Controls.Add(OkButton);
                Controls.Add(buttons);
            }
            // The view keeps its own height: the menu and the OK row come on top of it.
            ClientSize = new System.Drawing.Size(Math.Max(viewSize.Width, 400), viewSize.Height + menu.PreferredSize.Height + (OkButton?.Parent.Height ?? 0));
        }

        public Control View { get; }
        public Button OkButton { get; }
    }
}
