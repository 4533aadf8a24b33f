using System;

namespace Dorrinex.Framework.Base
{
    /// <summary>
    /// Benachrichtigungen zwischen Rahmenprogramm und Sicht: Titel, geänderte Daten und Nummern, Schließen eines Verweises.
    /// </summary>
    public partial interface IApplication
    {
        bool IsUserAdmin { get; }
        event EventHandler<ChangeEventArgs<string>> TextChanged;
        event EventHandler<ChangeEventArgs<string>> ExternalDataChanged;
        event EventHandler<ChangeEventArgs<int>> NumberChanged;
        void OnRaiseTextChanged(object sender, ChangeEventArgs<string> e);
        void OnRaiseExternalDataChanged(object sender, ChangeEventArgs<string> e);
        void OnRaiseNumberChanged(object sender, ChangeEventArgs<int> e);
        bool CloseLink(string link);
    }

    public partial class DefaultApplication
    {
        /// <summary>Schließt die Sicht eines Verweises; ohne Rahmen bleibt sie offen.</summary>
        public Func<string, bool> CloseLinkHandler { get; set; }
        public bool IsUserAdmin { get; set; }
        public event EventHandler<ChangeEventArgs<string>> TextChanged;
        public event EventHandler<ChangeEventArgs<string>> ExternalDataChanged;
        public event EventHandler<ChangeEventArgs<int>> NumberChanged;

        public void OnRaiseTextChanged(object sender, ChangeEventArgs<string> e) => TextChanged?.Invoke(sender, e);
        public void OnRaiseExternalDataChanged(object sender, ChangeEventArgs<string> e) => ExternalDataChanged?.Invoke(sender, e);
        public void OnRaiseNumberChanged(object sender, ChangeEventArgs<int> e) => NumberChanged?.Invoke(sender, e);
        public bool CloseLink(string link) => CloseLinkHandler != null && CloseLinkHandler(link);
    }

    public partial class ChangeEventArgs<T>
    {
        public T ChangedValue => Value;
    }

    public static partial class ViewNames
    {
        public const string FirstView = "FirstView";
        public const string Active = "Active";
    }
}
