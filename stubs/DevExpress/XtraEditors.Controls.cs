// Stand-in for DevExpress.XtraEditors.Controls, .Mask and .DXErrorProvider: editor buttons, radio items,
// editor event arguments and enums, on plain .NET types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Ellipsis, Combo, Close, Right, Left, Up, Down, OK, Plus, Minus, Delete, Search, Clear }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    /// <summary>A button shown at the right edge of a ButtonEdit.</summary>
    public partial class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }

        internal string GlyphText
        {
            get
            {
                // DevExpress paints these button kinds as skin images; the stub shows a text
                // character instead, and "…" for Ellipsis, Glyph and any kind not listed.
                switch (Kind)
                {
                    case ButtonPredefines.Combo: case ButtonPredefines.Down: return "▾";
                    case ButtonPredefines.Up: return "▴";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "×";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "−";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Search: return "?";
                    case ButtonPredefines.Left: return "◂";
                    case ButtonPredefines.Right: return "▸";
                    default: return "…";
                }
            }
        }
    }

    public class EditorButtonCollection : ChangeNotifyingCollection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
    }

    /// <summary>List that tells its owner when it changes.</summary>
    public class ChangeNotifyingCollection<T> : System.Collections.ObjectModel.Collection<T>
    {
        internal event EventHandler CollectionChanged;
        protected void Changed() => CollectionChanged?.Invoke(this, EventArgs.Empty);
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
    }

    public class RadioGroupItem
    {
        bool _enabled = true;
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        internal RadioGroupItemCollection Owner { get; set; }
        public bool Enabled { get => _enabled; set { _enabled = value; Owner?.OnItemChanged(); } }
        public override string ToString() => Description;
    }

    public class RadioGroupItemCollection : ChangeNotifyingCollection<RadioGroupItem>
    {
        protected override void InsertItem(int index, RadioGroupItem item) { item.Owner = this; base.InsertItem(index, item); }
        internal void OnItemChanged() => Changed();
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Add(i); }
        public int GetItemIndexByValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
            return -1;
        }
    }

    public class ComboBoxItemCollection : ChangeNotifyingCollection<object>
    {
        public void AddRange(ICollection items) { foreach (var i in items) Add(i); }
    }

    /// <summary>Button arguments of ButtonClick / ButtonPressed.</summary>
    public partial class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    /// <summary>Turns text typed into an editor into its value (ParseEditValue).</summary>
    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
        public int Index { get; }
        public CheckState State { get; }
    }
    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class ItemCheckingEventArgs : CancelEventArgs
    {
        public ItemCheckingEventArgs(int index, CheckState newValue) { Index = index; NewValue = newValue; }
        public int Index { get; }
        /// <summary>
        /// Internal here, so handlers outside the stub cannot read the new check state, while in
        /// DevExpress NewValue is public.
        /// </summary>
        internal CheckState NewValue { get; }
    }
    public delegate void ItemCheckingEventHandler(object sender, ItemCheckingEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    /// <summary>Input mask of a text editor; Numeric lets only numbers be typed.</summary>
    public partial class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }

        internal bool Accepts(char c)
        {
            if (char.IsControl(c)) return true;
            // Only a Numeric mask filters keys here, one character at a time: digits and '-'
            // anywhere, plus the culture's decimal separator unless EditMask is exactly d, D, n0
            // or N0. Every other mask type accepts every character, while DevExpress enforces each
            // mask type's pattern.
            if (MaskType == MaskType.Numeric)
            {
                var nf = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
                bool integral = EditMask == "d" || EditMask == "n0" || EditMask == "N0" || EditMask == "D";
                return char.IsDigit(c) || c == '-' || (!integral && (nf.NumberDecimalSeparator.IndexOf(c) >= 0));
            }
            return true;
        }

        internal bool Matches(string text)
        {
            // A RegEx mask is checked only against the whole text, and empty text passes, while
            // DevExpress's regular expression mask blocks typing that can no longer match.
            if (MaskType != MaskType.RegEx || string.IsNullOrEmpty(EditMask) || string.IsNullOrEmpty(text)) return true;
            return System.Text.RegularExpressions.Regex.IsMatch(text, "^(" + EditMask + ")$");
        }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Error icons next to controls, the WinForms ErrorProvider (the code only imports the namespace).</summary>
    public partial class DXErrorProvider : ErrorProvider { }
}
