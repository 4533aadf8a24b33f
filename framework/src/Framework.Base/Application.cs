/*
 * Gives the process one replaceable IApplication through ApplicationFactory, which starts out as a
 * DefaultApplication. DefaultApplication raises its events synchronously on the caller's thread,
 * hands link requests to delegates the host sets, and keeps named objects in an in-memory
 * dictionary. Without those delegates, links are neither opened nor closed. The event argument
 * classes carry the sender's URI and a topic, together with either a value or a progress message
 * with counts.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dorrinex.Framework.Base
{
    /// <summary>
    /// Zugang zur laufenden Anwendung (dem Rahmenprogramm, das die Sichten beherbergt).
    /// </summary>
    public static class ApplicationFactory
    {
        /// <summary>
        /// Static and settable, so assigning a host implementation affects every caller that reads
        /// it afterwards; callers that stored the earlier instance keep using it.
        /// </summary>
        public static IApplication Application { get; set; } = new DefaultApplication();
    }

    public partial interface IApplication
    {
        string UserName { get; }
        event EventHandler<ChangeEventArgs<int>> NumberChanging;
        event EventHandler<ChangeEventArgs<DateTime>> DateTimeChanged;
        event EventHandler<ProgressEventArgs> Progress;
        event EventHandler<ChangeEventArgs<int>> NumberChanged;
        event EventHandler<ChangeEventArgs<string>> ExternalDataChanged;
        event EventHandler<ChangeEventArgs<string>> TextChanged;
        void OnRaiseProgress(object sender, ProgressEventArgs e);
        void OnRaiseTextChanged(object sender, ChangeEventArgs<string> e);
        bool HandleLink(string link);
        void CloseLink(string link);
        void DestroyLink(string link);
        void ShowMessage(string message);
        SynchronizationContext UISynchronizationContext { get; }
        void AddNamedObject(Guid id, object value);
        object GetNamedObject(Guid id);
    }

    /// <summary>
    /// Die Anwendung eines eigenständigen Programms: Fortschritt und benannte Objekte im Prozess;
    /// Verweise führt der Link-Handler des Rahmens aus, ohne ihn werden sie nicht geöffnet.
    /// </summary>
    public partial class DefaultApplication : IApplication
    {
        /// <summary>
        /// Lives as long as this application instance; storing under an existing id replaces the
        /// earlier object.
        /// </summary>
        private readonly Dictionary<Guid, object> _namedObjects = new Dictionary<Guid, object>();

        public Func<string, bool> LinkHandler { get; set; }
        /// <summary>Schließt (oder zerstört) die Sicht zu einem Verweis; setzt der Rahmen.</summary>
        public Action<string> CloseLinkHandler { get; set; }
        public string UserName => Environment.UserName;
        public event EventHandler<ChangeEventArgs<int>> NumberChanging;
        public event EventHandler<ChangeEventArgs<DateTime>> DateTimeChanged;
        public event EventHandler<ProgressEventArgs> Progress;
        public event EventHandler<ChangeEventArgs<int>> NumberChanged;
        public event EventHandler<ChangeEventArgs<string>> ExternalDataChanged;
        public event EventHandler<ChangeEventArgs<string>> TextChanged;

        /// <summary>
        /// Each OnRaise method invokes the handlers directly on the calling thread and does nothing
        /// when no handler is attached.
        /// </summary>
        public void OnRaiseProgress(object sender, ProgressEventArgs e) => Progress?.Invoke(sender, e);
        public void OnRaiseTextChanged(object sender, ChangeEventArgs<string> e) => TextChanged?.Invoke(sender, e);
        public void OnRaiseNumberChanged(object sender, ChangeEventArgs<int> e) => NumberChanged?.Invoke(sender, e);
        public void OnRaiseDateTimeChanged(object sender, ChangeEventArgs<DateTime> e) => DateTimeChanged?.Invoke(sender, e);
        /// <summary>
        /// Returns false while no LinkHandler is set; otherwise returns whatever the handler
        /// answers for the link.
        /// </summary>
        public bool HandleLink(string link) => LinkHandler != null && LinkHandler(link);
        public void CloseLink(string link) => CloseLinkHandler?.Invoke(link);
        /// <summary>
        /// Goes through the same CloseLinkHandler as CloseLink; without a handler both calls do
        /// nothing.
        /// </summary>
        public void DestroyLink(string link) => CloseLinkHandler?.Invoke(link);
        /// <summary>
        /// The message box is modal and blocks the calling thread until it is dismissed.
        /// </summary>
        public void ShowMessage(string message) => System.Windows.Forms.MessageBox.Show(message);
        /// <summary>
        /// On a thread without a current context this returns a fresh base SynchronizationContext,
        /// whose Post runs work on the thread pool rather than on a UI thread.
        /// </summary>
        public SynchronizationContext UISynchronizationContext => SynchronizationContext.Current ?? new SynchronizationContext();
        public void AddNamedObject(Guid id, object value) => _namedObjects[id] = value;
        /// <summary>
        /// An unknown id and an id stored with null both give null, so callers cannot tell them
        /// apart.
        /// </summary>
        public object GetNamedObject(Guid id) => _namedObjects.TryGetValue(id, out object value) ? value : null;
    }

    public partial class ChangeEventArgs<T> : EventArgs
    {
        /// <summary>
        /// SenderUri, Topic and Value are fixed here and cannot be changed afterwards.
        /// </summary>
        public ChangeEventArgs(string senderUri, string topic, T value)
        {
            SenderUri = senderUri;
            Topic = topic;
            Value = value;
        }

        public string SenderUri { get; }
        public string Topic { get; }
        public T Value { get; }
    }

    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// A message-only progress report sets Current and MaxCount to 0.
        /// </summary>
        public ProgressEventArgs(string senderUri, string topic, string message)
            : this(senderUri, topic, message, 0, 0)
        {
        }

        public ProgressEventArgs(string senderUri, string topic, string message, int current, int maxCount)
        {
            SenderUri = senderUri;
            Topic = topic;
            Message = message;
            Current = current;
            MaxCount = maxCount;
        }

        public string SenderUri { get; }
        public string Topic { get; }
        /// <summary>
        /// Unlike SenderUri and Topic, the message and the counts can be changed after
        /// construction.
        /// </summary>
        public string Message { get; set; }
        public int Current { get; set; }
        public int MaxCount { get; set; }
    }

    /// <summary>
    /// Ein Ereignis des nativen Rahmenprogramms.
    /// </summary>
    public class CppEventArgs : EventArgs
    {
        public string EventName { get; set; }
    }

    /// <summary>
    /// Verknüpft eine Sicht (Konstruktor) oder eine ihrer Methoden mit einem Verweis (Uri).
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = true)]
    public class NavigationAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple lets one constructor or method carry several Navigation attributes, each
        /// with its own Uri.
        /// </summary>
        public string Uri { get; set; }
        public string Text { get; set; }
        public string PreferredView { get; set; }
    }

    /// <summary>
    /// Namen der Bereiche, in denen das Rahmenprogramm eine Sicht zeigt.
    /// </summary>
    public static class ViewNames
    {
        public const string Dialog = "Dialog";
        /// <summary>
        /// An alias with the same string value as Dialog.
        /// </summary>
        public const string DIALOG = Dialog;
        public const string TaskBar = "TaskBar";
        public const string ContentView = "ContentView";
        public const string DefaultView = "DefaultView";
        public const string View = "View";
        public const string FirstView = "FirstView";
        public const string Active = "Active";
        public const string ControlView = "ControlView";
        public const string View1Panel = "View1Panel";
        public const string Secondary = "Secondary";
        public const string ExtraView = "ExtraView";
        public const string WorkSpace = "WorkSpace";
    }

    public enum SaveMode
    {
        Ask,
        Save,
        NoSave
    }

    /// <summary>
    /// Eine Sicht, die das Rahmenprogramm über Aufbau, Schließen und Abbau benachrichtigt.
    /// </summary>
    public interface ISupportControlNotification
    {
        void BuildUp();
        bool CanClose(SaveMode parentSaveMode);
        void TearDown();
    }
}
