/*
 * Shows a WinForms list dialog over objects held as dictionaries of member values, and keeps the
 * confirmed choice for later queries by count and member name. The objects are loaded through a
 * delegate each time the dialog opens, and list positions map straight back to them.
 * ModelSystemServiceLocator hands out a provider whose "MandantKanzlei" picker fills such
 * dictionaries from the BO library.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WeldeVia.Definitions;

namespace Dorrinex.ModelSystem.Contracts.Core
{
    /// <summary>
    /// Liefert die Objektauswahlen (Picker) eines Modells nach Namen.
    /// </summary>
    public interface IObjectPickerProvider
    {
        IEnumerable<string> PickerNames { get; }
        ObjectPicker GetPicker(string pickerName);
    }

    /// <summary>
    /// Der Picker-Anbieter des Modellsystems, unter dem der Vollmachtsverwalter (Common.App.Global.Elster.VdbVvw) ihn anspricht.
    /// </summary>
    public interface IModelSystemObjectPickerProvider : IObjectPickerProvider
    {
    }

    /// <summary>
    /// Auswahldialog über eine Liste von Objekten, deren Werte unter Mitgliedsnamen abgefragt werden.
    /// </summary>
    public class ObjectPicker
    {
        private readonly string _caption;
        private readonly Func<IList<IDictionary<string, object>>> _loadObjects;
        private readonly Func<IDictionary<string, object>, string> _displayText;
        /// <summary>
        /// Empty until a dialog is confirmed, so GetSelectionCount is 0 before then; a cancelled
        /// dialog leaves the previous selection in place.
        /// </summary>
        private List<IDictionary<string, object>> _selection = new List<IDictionary<string, object>>();

        public ObjectPicker(string caption, Func<IList<IDictionary<string, object>>> loadObjects, Func<IDictionary<string, object>, string> displayText)
        {
            _caption = caption;
            _loadObjects = loadObjects;
            _displayText = displayText;
        }

        public bool MultiSelectMode { get; set; }

        /// <summary>Zeigt die Auswahl; true, wenn sie mit OK bestätigt wurde.</summary>
        public bool ShowDialog(IntPtr owner)
        {
            var objects = _loadObjects();
            using (var form = new Form { Text = _caption, Size = new Size(420, 460), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                ListBox list;
                // Multi-select uses check boxes, and CheckOnClick toggles a box on the first click
                // instead of the second.
                if (MultiSelectMode)
                    list = new CheckedListBox { CheckOnClick = true };
                else
                    list = new ListBox();
                list.Dock = DockStyle.Fill;
                list.IntegralHeight = false;
                // Items are added in the same order as the objects, so list index i stands for
                // objects[i].
                foreach (var o in objects)
                    list.Items.Add(_displayText(o));
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Name = "buttonOk" };
                var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
                // laid out from the right edge of the window, whatever its width
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
                // Cancel is added first, so in the right-to-left flow it sits at the right edge
                // with OK to its left.
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                form.Controls.Add(list);
                // The button panel is added last and is therefore docked first, so the filled list
                // takes only the space above it.
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // A zero handle, or one that belongs to no .NET control, leaves the dialog without
                // an owner.
                var parent = owner == IntPtr.Zero ? null : Control.FromHandle(owner);
                if (form.ShowDialog(parent) != DialogResult.OK)
                    return false;
                // In single mode nothing may be highlighted, which gives an empty selection even
                // though the result is true.
                var indices = list is CheckedListBox checkedList ? checkedList.CheckedIndices.Cast<int>() : list.SelectedIndices.Cast<int>();
                _selection = indices.Select(i => objects[i]).ToList();
                return true;
            }
        }

        public int GetSelectionCount() => _selection.Count;

        /// <summary>
        /// A missing member yields null for that object, so the result has one entry per selected
        /// object.
        /// </summary>
        public IEnumerable<object> GetMultiSelectionMember(string memberName) => _selection.Select(o => o.TryGetValue(memberName, out object v) ? v : null).ToList();
    }
}

namespace Dorrinex.ModelSystem.Runtime.Core
{
    using Dorrinex.ModelSystem.Contracts.Core;

    /// <summary>
    /// Findet die Dienste des Modellsystems. Die Objektauswahl "MandantKanzlei" listet die Mandanten und Kanzleien der BO-Library.
    /// </summary>
    public class ModelSystemServiceLocator
    {
        public static ModelSystemServiceLocator Instance { get; } = new ModelSystemServiceLocator();

        /// <summary>
        /// Creates a new provider on each call; the as-cast gives null when T is not a type that
        /// provider is or implements.
        /// </summary>
        public T GetSessionlessProviderOrDefault<T>(string providerName) where T : class
        {
            return new MandantPickerProvider() as T;
        }

        private sealed class MandantPickerProvider : IModelSystemObjectPickerProvider
        {
            public IEnumerable<string> PickerNames => new[] { "MandantKanzlei" };

            /// <summary>
            /// Example: mandantNr 42, Kurzbezeichnung "Muster" and IsKanzlei true give "42 Muster
            /// (Kanzlei)". The keys must match those filled in LadeMandanten, because a missing key
            /// throws.
            /// </summary>
            public ObjectPicker GetPicker(string pickerName) => new ObjectPicker("Mandanten / Kanzleien auswählen", LadeMandanten,
                o => string.Format("{0} {1}{2}", o["mandantNr"], o["Kurzbezeichnung"], (bool)o["IsKanzlei"] ? " (Kanzlei)" : ""));

            private static IList<IDictionary<string, object>> LadeMandanten()
            {
                var result = new List<IDictionary<string, object>>();
                using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                {
                    // Runs two passes, mandanten first and kanzleien second, so the list shows
                    // them in that order and IsKanzlei records which pass produced each entry.
                    foreach (bool kanzlei in new[] { false, true })
                    {
                        using (var mandanten = boLibrary.GetMandanten(kanzlei))
                        {
                            foreach (IMandant mandant in mandanten)
                            {
                                result.Add(new Dictionary<string, object> { { "mandantNr", mandant.MandantNr }, { "IsKanzlei", kanzlei }, { "Kurzbezeichnung", mandant.GetKurzbezeichnung() } });
                            }
                        }
                    }
                }
                return result;
            }
        }
    }
}
