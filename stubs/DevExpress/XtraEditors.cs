// Stand-in for DevExpress.XtraEditors: forms and editor controls built on the matching WinForms controls
// (TextBox, Button, CheckBox, RadioButton, NumericUpDown, Label, GroupBox, CheckedListBox, ProgressBar,
// PictureBox); popup editors open a drop-down with a list or a grid of their data source.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;

namespace DevExpress.XtraEditors
{
    public partial class XtraForm : Form { }

    public partial class XtraUserControl : UserControl { }

    /// <summary>Something editors take their look from (a layout control).</summary>
    public interface IStyleController { }

    public enum ImageLocation { Default, TopCenter, MiddleCenter }
    public enum LabelAutoSizeMode { Default, Vertical }

    public class ImageOptions
    {
        public int ImageIndex { get; set; } = -1;
        public object ImageList { get; set; }
        public ImageLocation Location { get; set; }
        internal Image Resolve() => ImageCollection.GetImage(ImageList, ImageIndex);
    }

    /// <summary>Base of all editors: an edit value with EditValueChanging (cancelable) and EditValueChanged.</summary>
    /// <summary>Base of the editor controls.</summary>
    public class BaseControl : Control
    {
        public IStyleController StyleController { get; set; }
        /// <summary>Shown as the control's tool tip when set.</summary>
        public string ToolTip { get => _toolTip; set { _toolTip = value; new ToolTip().SetToolTip(this, value); } }
        string _toolTip;
    }

    public class BaseEdit : BaseControl
    {
        object _editValue;
        protected bool Updating;

        internal BaseEdit(RepositoryItem properties)
        {
            PropertiesCore = properties;
            SetStyle(ControlStyles.Selectable, true);
        }

        internal RepositoryItem PropertiesCore { get; }
        public bool EnterMoveNextControl { get; set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        [Bindable(true)]
        public virtual object EditValue { get => _editValue; set => SetEditValue(value); }

        /// <summary>Sets the value without events (an in-cell editor taking the cell value).</summary>
        internal void SetEditValueSilently(object value) { _editValue = value; SyncDisplay(); }

        /// <summary>Sets the value as the user would: EditValueChanging may refuse it.</summary>
        internal bool SetEditValue(object value)
        {
            if (Equals(_editValue, value)) { SyncDisplay(); return true; }
            var e = new ChangingEventArgs(_editValue, value);
            EditValueChanging?.Invoke(this, e);
            if (!e.Cancel) PropertiesCore.RaiseEditValueChanging(this, e);
            if (e.Cancel) { SyncDisplay(); return false; }
            _editValue = e.NewValue;
            SyncDisplay();
            OnEditValueChanged();
            return true;
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            PropertiesCore.RaiseEditValueChanged(this);
        }

        /// <summary>Shows the edit value in the inner control.</summary>
        protected virtual void SyncDisplay() { }

        /// <summary>Re-reads settings the designer may set after construction.</summary>
        protected virtual void SyncProperties() { }

        protected override void OnCreateControl() { base.OnCreateControl(); SyncProperties(); SyncDisplay(); }

        /// <summary>Mono binds DataBindings added before the editor had a parent only when its BindingContext
        /// changes; the context inherited on creation is taken here, as the WinForms of .NET does.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (DataBindings.Count > 0 && BindingContext != null) OnBindingContextChanged(EventArgs.Empty);
        }

        /// <summary>
        /// DoValidate here commits the typed text, raises only Validated and always returns true;
        /// in DevExpress it runs the editor's validation, raising Validating, and returns false
        /// when that validation fails.
        /// </summary>
        public bool DoValidate() { CommitText(); OnValidated(EventArgs.Empty); return true; }
        internal virtual void CommitText() { }
        public virtual void SelectAll() { }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (EnterMoveNextControl && e.KeyCode == Keys.Enter) { CommitText(); Parent?.SelectNextControl(this, true, true, true, true); }
        }
    }

    /// <summary>Single-line text editor on a TextBox. Typing changes EditValue; the value keeps its former type where the text parses.</summary>
    public class TextEdit : BaseEdit
    {
        internal readonly TextBox Box;

        public TextEdit() : this(new RepositoryItemTextEdit()) { }
        internal TextEdit(RepositoryItemTextEdit properties) : base(properties)
        {
            Box = CreateTextBox();
            Box.Dock = DockStyle.Fill;
            Box.TextChanged += (s, e) => { if (!Updating && TextIsValue) { _typing = true; try { SetEditValue(ParseText(Box.Text)); } finally { _typing = false; } } OnTextChanged(EventArgs.Empty); };
            Box.KeyPress += (s, e) => { if (!Properties.Mask.Accepts(e.KeyChar)) e.Handled = true; };
            Box.KeyDown += (s, e) => OnKeyDown(e);
            Box.Leave += (s, e) => SyncDisplay();
            Box.Enter += (s, e) => SyncDisplay();
            Box.Click += (s, e) => OnClick(e);
            Box.DoubleClick += (s, e) => OnDoubleClick(e);
            Box.MouseDown += (s, e) => OnMouseDown(e);
            Controls.Add(Box);
            Size = new Size(100, 20);
        }

        protected virtual TextBox CreateTextBox() => new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };

        public RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)PropertiesCore;

        /// <summary>Whether typed text is the value (false for lookups, whose value comes from the list).</summary>
        protected virtual bool TextIsValue => true;

        /// <summary>Set while the typed text is taken: the box keeps it as typed, Enter and Leave show the value formatted.</summary>
        bool _typing;

        /// <summary>Text that does not parse into the type of a typed value (",", "2,5x") leaves the value as it is.</summary>
        object ParseText(string text)
        {
            object value = text;
            var old = EditValue;
            if (old != null && !(old is string) && old is IConvertible)
            {
                value = old;
                try { value = Convert.ChangeType(text, old.GetType(), CultureInfo.CurrentCulture); } catch (FormatException) { } catch (OverflowException) { } catch (InvalidCastException) { }
            }
            else if (Properties.Mask.MaskType == Mask.MaskType.Numeric && decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var d))
                value = d;
            return Properties.RaiseParseEditValue(this, value);
        }

        protected virtual string GetDisplayText()
        {
            var v = EditValue;
            if (v is string s) return s;
            if (Box.Focused && v != null && Properties.EditFormat.FormatType == FormatType.None) return Convert.ToString(v, CultureInfo.CurrentCulture);
            return Properties.GetDisplayText(v);
        }

        protected override void SyncDisplay()
        {
            string text = GetDisplayText() ?? "";
            if (Box.Text == text || _typing) return;
            Updating = true;
            try { Box.Text = text; } finally { Updating = false; }
            OnTextChanged(EventArgs.Empty);
        }

        protected override void SyncProperties()
        {
            Box.ReadOnly = Properties.ReadOnly || !TextIsValue;
            if (Properties.PasswordChar != '\0') Box.PasswordChar = Properties.PasswordChar;
            if (Properties.MaxLength > 0) Box.MaxLength = Properties.MaxLength;
        }

        [Bindable(true)]
        public override string Text { get => Box.Text; set => Box.Text = value ?? ""; }

        internal override void CommitText() { if (TextIsValue && !Updating) SetEditValue(ParseText(Box.Text)); }
        public override void SelectAll() => Box.SelectAll();
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Box.Focus(); }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() : this(new RepositoryItemMemoEdit()) { }
        internal MemoEdit(RepositoryItemMemoEdit properties) : base(properties) { }
        protected override TextBox CreateTextBox() => new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, WordWrap = true, AcceptsReturn = true, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)PropertiesCore;
    }

    /// <summary>Text editor with buttons at its right edge; a click raises ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        readonly Panel _buttonPanel = new Panel { Dock = DockStyle.Right, Width = 0 };

        public ButtonEdit() : this(new RepositoryItemButtonEdit()) { }
        internal ButtonEdit(RepositoryItemButtonEdit properties) : base(properties)
        {
            Controls.Add(_buttonPanel);
            _buttonPanel.SendToBack();
            Box.BringToFront();
            properties.Buttons.CollectionChanged += (s, e) => BuildButtons();
            BuildButtons();
        }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)PropertiesCore;

        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>Buttons shown; popup editors always have a drop-down button.</summary>
        protected virtual System.Collections.Generic.IList<EditorButton> GetButtons() => Properties.Buttons;

        internal void BuildButtons()
        {
            _buttonPanel.Controls.Clear();
            int x = 0;
            foreach (var button in GetButtons())
            {
                var b = new Button { Width = 20, Dock = DockStyle.Left, FlatStyle = FlatStyle.Flat, TabStop = false, Tag = button, Margin = Padding.Empty, Padding = Padding.Empty, Enabled = button.Enabled };
                b.FlatAppearance.BorderSize = 1;
                if (!string.IsNullOrEmpty(button.ToolTip)) new ToolTip { ShowAlways = true }.SetToolTip(b, button.ToolTip);
                var captured = button;
                b.Paint += (s, e) => DrawGlyph(e.Graphics, b.ClientRectangle, captured, b.Enabled);
                b.Click += (s, e) => PerformClick(captured);
                _buttonPanel.Controls.Add(b);
                b.BringToFront();
                x += b.Width;
            }
            _buttonPanel.Width = x;
        }

        /// <summary>
        /// Only the Combo kind gets its own glyph here; every other button kind is drawn as three
        /// dots, and no button caption or image is drawn. DevExpress draws each predefined kind's
        /// own glyph and shows a button's caption or image.
        /// </summary>
        static void DrawGlyph(Graphics g, Rectangle r, EditorButton button, bool enabled)
        {
            int cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2;
            using (var brush = new SolidBrush(enabled ? SystemColors.ControlText : SystemColors.GrayText))
            {
                if (button.Kind == ButtonPredefines.Combo) g.FillPolygon(brush, new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) });
                else for (int i = -1; i <= 1; i++) g.FillRectangle(brush, cx + i * 4 - 1, cy + 2, 2, 2);
            }
        }

        /// <summary>What a button press does (popup editors open their list).</summary>
        protected internal virtual void PerformClick(EditorButton button)
        {
            CommitText();
            var e = new ButtonPressedEventArgs(button);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(this, e);
        }

        protected override void SyncProperties()
        {
            base.SyncProperties();
            var style = Properties.TextEditStyle;
            // a drop-down editor without its text editor still shows its value (read-only; a click opens the list)
            Box.Visible = style != TextEditStyles.HideTextEditor || this is PopupBaseEdit;
            if (style != TextEditStyles.Standard) Box.ReadOnly = true;
            if (!Box.Visible) _buttonPanel.Dock = DockStyle.Fill;
        }
    }

    /// <summary>Editor whose value is chosen in a drop-down (ToolStripDropDown holding the list control).</summary>
    public abstract class PopupBaseEdit : ButtonEdit
    {
        ToolStripDropDown _dropDown;
        static ToolStripDropDown _closedDropDown;

        internal PopupBaseEdit(RepositoryItemPopupBase properties) : base(properties)
        {
            Box.MouseDown += (s, e) =>
            {
                if (Box.ReadOnly && Properties.ShowDropDown != ShowDropDown.Never) ShowPopup();
            };
        }

        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)PropertiesCore;

        protected override System.Collections.Generic.IList<EditorButton> GetButtons()
        {
            var list = new System.Collections.Generic.List<EditorButton>(base.GetButtons());
            if (!list.Exists(b => b.Kind == ButtonPredefines.Combo)) list.Insert(0, new EditorButton(ButtonPredefines.Combo));
            return list;
        }

        protected internal override void PerformClick(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo) ShowPopup();
            else base.PerformClick(button);
        }

        bool IsPopupOpen => _dropDown != null && _dropDown.Visible;

        /// <summary>Creates the control shown in the drop-down.</summary>
        protected abstract Control CreatePopupContent();

        internal void ShowPopup()
        {
            if (Properties.ReadOnly || IsPopupOpen) return;
            if (!Properties.RaiseQueryPopUp(this)) return;
            var content = CreatePopupContent();
            if (content == null) return;
            content.Width = Math.Max(content.Width, Width);
            var host = new ToolStripControlHost(content) { AutoSize = false, Size = content.Size, Margin = Padding.Empty, Padding = Padding.Empty };
            var dropDown = _dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = true };
            dropDown.Items.Add(host);
            // the drop-down and its list are made anew for each opening and thrown away when it closes
            // Mono's message loop may still hold a closed drop-down as keyboard capture until the next click, so a
            // closed drop-down is disposed only with the next opening of any drop-down, even after its editor is gone.
            _closedDropDown?.Dispose();
            _closedDropDown = null;
            dropDown.Closed += (s, e) =>
            {
                if (_dropDown == dropDown) _dropDown = null;
                _closedDropDown = dropDown;
                ReleaseKeyboard(dropDown);
            };
            Properties.RaisePopup(this);
            _dropDown.Show(this, new Point(0, Height));
            content.Focus();
        }

        internal void ClosePopup() { _dropDown?.Close(); }

        /// <summary>Mono keeps a drop-down closed by a pick in its list as the keyboard's capture, so keys typed into the
        /// next editor went to it: a closed drop-down lets the keyboard go.</summary>
        static void ReleaseKeyboard(ToolStripDropDown dropDown)
        {
            var capture = typeof(Application).GetField("keyboard_capture", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            if (capture != null && capture.GetValue(null) == dropDown)
                typeof(ToolStripManager).GetMethod("SetActiveToolStrip", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.Invoke(null, new object[] { null, false });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { _dropDown?.Close(); _dropDown = null; }
            base.Dispose(disposing);
        }

        /// <summary>Takes the value picked in the drop-down and closes it.</summary>
        protected void Accept(object value)
        {
            ClosePopup();
            SetEditValue(value);
            Box.Focus();
        }
    }

    /// <summary>Text editor with a drop-down of Properties.Items.</summary>
    public partial class ComboBoxEdit : PopupBaseEdit
    {
        public ComboBoxEdit() : this(new RepositoryItemComboBox()) { }
        internal ComboBoxEdit(RepositoryItemComboBox properties) : base(properties)
        {
            EditValueChanging += (s, e) => _oldIndex = Properties.Items.IndexOf(e.OldValue);
        }

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)PropertiesCore;

        /// <summary>Raised when a new value moves the selection to another item (or off the list), not for every value.</summary>
        public event EventHandler SelectedIndexChanged;
        int _oldIndex = -1;

        [Bindable(true)]
        public int SelectedIndex
        {
            get => Properties.Items.IndexOf(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
        }

        protected override void OnEditValueChanged()
        {
            int oldIndex = _oldIndex;
            base.OnEditValueChanged();
            if (SelectedIndex == oldIndex) return;
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this);
        }

        protected override Control CreatePopupContent()
        {
            var list = new ListBox { IntegralHeight = false, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            foreach (var item in Properties.Items) list.Items.Add(item);
            list.Height = Math.Max(1, Math.Min(Properties.Items.Count, Properties.DropDownRows)) * list.ItemHeight + 4;
            list.SelectedIndex = SelectedIndex;
            list.MouseClick += (s, e) => { if (list.SelectedIndex >= 0) Accept(Properties.RaiseParseEditValue(this, list.SelectedItem)); };
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter && list.SelectedIndex >= 0) Accept(Properties.RaiseParseEditValue(this, list.SelectedItem)); };
            return list;
        }
    }

    /// <summary>Base of lookups: the value is a row's ValueMember, the text its DisplayMember.</summary>
    public abstract class LookUpEditBase : PopupBaseEdit
    {
        internal LookUpEditBase(RepositoryItemLookUpEditBase properties) : base(properties) { }
        public new RepositoryItemLookUpEditBase Properties => (RepositoryItemLookUpEditBase)PropertiesCore;
        protected override bool TextIsValue => false;
        internal object GetSelectedDataRow() => Properties.FindRowByValue(EditValue);
        protected void AcceptRow(object row) => Accept(Properties.GetRowValue(row));
    }

    /// <summary>Lookup with a plain list of the data source rows.</summary>
    public class LookUpEdit : LookUpEditBase
    {
        public LookUpEdit() : this(new RepositoryItemLookUpEdit()) { }
        internal LookUpEdit(RepositoryItemLookUpEdit properties) : base(properties) { }
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)PropertiesCore;

        protected override Control CreatePopupContent()
        {
            var rows = Properties.GetRows();
            var list = new ListBox { IntegralHeight = false, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            if (rows != null) foreach (var row in rows) list.Items.Add(row);
            list.DisplayMember = Properties.DisplayMember ?? "";
            list.Height = Math.Max(1, Math.Min(list.Items.Count, Properties.DropDownRows)) * list.ItemHeight + 4;
            list.MouseClick += (s, e) => { if (list.SelectedItem != null) AcceptRow(list.SelectedItem); };
            list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter && list.SelectedItem != null) AcceptRow(list.SelectedItem); };
            return list;
        }
    }

    /// <summary>Lookup whose drop-down is a grid showing Properties.View over the data source.</summary>
    public class GridLookUpEdit : LookUpEditBase
    {
        public GridLookUpEdit() : this(new RepositoryItemGridLookUpEdit()) { }
        internal GridLookUpEdit(RepositoryItemGridLookUpEdit properties) : base(properties) { }
        public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)PropertiesCore;

        protected override Control CreatePopupContent()
        {
            var grid = new GridControl { Size = new Size(Math.Max(Width, 300), 300) };
            var view = Properties.View;
            grid.MainView = view;
            grid.DataSource = Properties.DataSource;
            if (view.Columns.Count == 0) view.PopulateColumns();
            view.RowPicked += OnRowPicked;
            grid.Disposed += (s, e) => view.RowPicked -= OnRowPicked;
            var current = GetSelectedDataRow();
            if (current != null) view.FocusRowObject(current);
            return grid;
        }

        void OnRowPicked(object sender, EventArgs e)
        {
            var row = Properties.View.GetFocusedRow();
            if (row != null) AcceptRow(row);
        }
    }

    /// <summary>
    /// The drop-down here is the same grid as GridLookUpEdit's, with no search box; DevExpress
    /// shows a search panel above the grid of a SearchLookUpEdit.
    /// </summary>
    public class SearchLookUpEdit : GridLookUpEdit
    {
        public SearchLookUpEdit() : this(new RepositoryItemSearchLookUpEdit()) { }
        internal SearchLookUpEdit(RepositoryItemSearchLookUpEdit properties) : base(properties) { }
        public new RepositoryItemSearchLookUpEdit Properties => (RepositoryItemSearchLookUpEdit)PropertiesCore;
    }

    /// <summary>Button editor whose drop-down would hold a popup control (the code sets none).</summary>
    public class PopupContainerEdit : ButtonEdit
    {
        /// <summary>
        /// Deriving from ButtonEdit, this editor gets no drop-down button of its own and opens
        /// nothing; a click only raises ButtonClick. In DevExpress, PopupContainerEdit is a popup
        /// editor whose drop-down shows the control set in Properties.PopupControl.
        /// </summary>
        public PopupContainerEdit() : this(new RepositoryItemPopupContainerEdit()) { }
        internal PopupContainerEdit(RepositoryItemPopupContainerEdit properties) : base(properties) { }
        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)PropertiesCore;
    }

    /// <summary>Check box editor; EditValue is ValueChecked / ValueUnchecked.</summary>
    public class CheckEdit : BaseEdit
    {
        internal readonly CheckBox Box;

        public CheckEdit() : this(new RepositoryItemCheckEdit()) { }
        internal CheckEdit(RepositoryItemCheckEdit properties) : base(properties)
        {
            Box = CreateCheckBox();
            Box.Dock = DockStyle.Fill;
            // A click stores a plain bool, and Checked reads true only for a bool true. DevExpress
            // stores Properties.ValueChecked or ValueUnchecked (or ValueGrayed for a third state)
            // and compares the edit value against them.
            Box.CheckedChanged += (s, e) => { if (!Updating) EditValue = Box.Checked; };
            Box.KeyDown += (s, e) => OnKeyDown(e);
            Controls.Add(Box);
            Size = new Size(100, 19);
            base.EditValue = false;
        }

        protected virtual CheckBox CreateCheckBox() => new CheckBox();

        public RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)PropertiesCore;

        public event EventHandler CheckedChanged;

        [Bindable(true)]
        public bool Checked { get => EditValue is bool b && b; set => EditValue = value; }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this);
        }

        protected override void SyncDisplay()
        {
            Updating = true;
            try { Box.Checked = Checked; } finally { Updating = false; }
        }

        protected override void SyncProperties()
        {
            Box.Text = Properties.Caption;
            Box.Enabled = !Properties.ReadOnly;
        }

        public override string Text { get => Properties.Caption; set { Properties.Caption = value; Box.Text = value; } }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Box.Focus(); }
    }

    /// <summary>On/off switch: a check box captioned OnText / OffText.</summary>
    public class ToggleSwitch : CheckEdit
    {
        public ToggleSwitch() : this(new RepositoryItemToggleSwitch()) { }
        internal ToggleSwitch(RepositoryItemToggleSwitch properties) : base(properties) { properties.CaptionChanged = () => SyncDisplay(); }
        public new RepositoryItemToggleSwitch Properties => (RepositoryItemToggleSwitch)PropertiesCore;
        public bool IsOn { get => Checked; set => Checked = value; }
        public event EventHandler Toggled;
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); Box.Text = Checked ? Properties.OnText : Properties.OffText; Toggled?.Invoke(this, EventArgs.Empty); }
        protected override void SyncDisplay() { base.SyncDisplay(); Box.Text = Checked ? Properties.OnText : Properties.OffText; }
        protected override void SyncProperties() { base.SyncProperties(); Box.Text = Checked ? Properties.OnText : Properties.OffText; }
    }

    /// <summary>Group of radio buttons, one per Properties.Items; EditValue is the chosen item's Value.</summary>
    public class RadioGroup : BaseEdit
    {
        readonly System.Collections.Generic.List<RadioButton> _buttons = new System.Collections.Generic.List<RadioButton>();

        public RadioGroup() : this(new RepositoryItemRadioGroup()) { }
        internal RadioGroup(RepositoryItemRadioGroup properties) : base(properties)
        {
            properties.Items.CollectionChanged += (s, e) => BuildButtons();
            Size = new Size(100, 96);
        }

        public RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)PropertiesCore;

        public event EventHandler SelectedIndexChanged;

        int _selectedIndex = -1;

        /// <summary>The chosen item; kept apart from EditValue, since items may share a value (e.g. all null).</summary>
        [Bindable(true)]
        public int SelectedIndex
        {
            get => _selectedIndex >= 0 && _selectedIndex < Properties.Items.Count && Equals(Properties.Items[_selectedIndex].Value, EditValue)
                ? _selectedIndex : Properties.Items.GetItemIndexByValue(EditValue);
            set
            {
                int index = value >= 0 && value < Properties.Items.Count ? value : -1;
                object itemValue = index >= 0 ? Properties.Items[index].Value : null;
                bool changed = index != SelectedIndex;
                _selectedIndex = index;
                if (!Equals(EditValue, itemValue)) EditValue = itemValue;
                else if (changed) { SyncDisplay(); SelectedIndexChanged?.Invoke(this, EventArgs.Empty); }
            }
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void BuildButtons()
        {
            foreach (var b in _buttons) { Controls.Remove(b); b.Dispose(); }
            _buttons.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                var item = Properties.Items[i];
                var rb = new RadioButton { Text = item.Description, AutoSize = false, Tag = i, Enabled = item.Enabled && !Properties.ReadOnly };
                rb.CheckedChanged += (s, e) => { if (!Updating && rb.Checked) SelectedIndex = (int)rb.Tag; };
                _buttons.Add(rb);
                Controls.Add(rb);
            }
            ArrangeButtons();
            SyncDisplay();
        }

        void ArrangeButtons()
        {
            int n = _buttons.Count;
            if (n == 0) return;
            int columns = Properties.Columns > 0 ? Properties.Columns : (ClientSize.Height >= n * 20 ? 1 : n);
            int rows = (n + columns - 1) / columns;
            int w = Math.Max(1, (ClientSize.Width - 4) / columns), h = Math.Max(1, (ClientSize.Height - 4) / rows);
            for (int i = 0; i < n; i++)
                _buttons[i].Bounds = new Rectangle(2 + (i % columns) * w, 2 + (i / columns) * h, w, h);
        }

        protected override void OnLayout(LayoutEventArgs levent) { base.OnLayout(levent); ArrangeButtons(); }

        protected override void SyncDisplay()
        {
            int index = SelectedIndex;
            Updating = true;
            try { for (int i = 0; i < _buttons.Count; i++) _buttons[i].Checked = i == index; } finally { Updating = false; }
        }

        protected override void SyncProperties()
        {
            foreach (var b in _buttons) b.Enabled = !Properties.ReadOnly && Properties.Items[(int)b.Tag].Enabled;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>Number editor on a NumericUpDown; EditValue and Value are decimals.</summary>
    public class SpinEdit : BaseEdit
    {
        readonly NumericUpDown _box = new NumericUpDown { Dock = DockStyle.Fill };

        public SpinEdit() : this(new RepositoryItemSpinEdit()) { }
        internal SpinEdit(RepositoryItemSpinEdit properties) : base(properties)
        {
            _box.Minimum = decimal.MinValue; _box.Maximum = decimal.MaxValue;
            _box.ValueChanged += (s, e) => { if (!Updating) EditValue = _box.Value; };
            _box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) CommitText(); OnKeyDown(e); };
            _box.Leave += (s, e) => CommitText();
            Controls.Add(_box);
            Size = new Size(100, 20);
            base.EditValue = 0m;
        }

        public RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)PropertiesCore;

        [Bindable(true)]
        public decimal Value { get => EditValue == null ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture); set => EditValue = value; }

        protected override void SyncDisplay()
        {
            Updating = true;
            try { var v = Value; _box.Value = Math.Max(_box.Minimum, Math.Min(_box.Maximum, v)); } finally { Updating = false; }
        }

        protected override void SyncProperties()
        {
            var mask = Properties.Mask.EditMask ?? "";
            _box.DecimalPlaces = mask.Length > 1 && int.TryParse(mask.Substring(1), out int places) ? places : 0;
            _box.ReadOnly = Properties.ReadOnly;
            if (Properties.MaxValue > Properties.MinValue) { _box.Minimum = Properties.MinValue; _box.Maximum = Properties.MaxValue; }
        }

        /// <summary>A typed number counts with Enter or when the editor is left (the arrows count at once).</summary>
        internal override void CommitText()
        {
            if (!Updating && decimal.TryParse(_box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal typed))
                _box.Value = Math.Max(_box.Minimum, Math.Min(_box.Maximum, Math.Round(typed, _box.DecimalPlaces)));
        }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); _box.Focus(); }
    }

    public class ProgressBarControl : BaseEdit
    {
        readonly ProgressBar _bar = new ProgressBar { Dock = DockStyle.Fill };

        public ProgressBarControl() : this(new RepositoryItemProgressBar()) { }
        internal ProgressBarControl(RepositoryItemProgressBar properties) : base(properties)
        {
            Controls.Add(_bar);
            Size = new Size(100, 18);
            SetStyle(ControlStyles.Selectable, false);
        }

        public RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)PropertiesCore;
        /// <summary>
        /// Position is private here and only derived from EditValue; in DevExpress,
        /// ProgressBarControl.Position is a public property.
        /// </summary>
        int Position => EditValue == null ? 0 : Convert.ToInt32(EditValue, CultureInfo.InvariantCulture);

        protected override void SyncDisplay()
        {
            SyncProperties();
            _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, Position));
        }

        protected override void SyncProperties()
        {
            // The minimum is fixed at 0 in this stub, whereas DevExpress takes it from
            // Properties.Minimum. A Properties.Maximum below 0 is raised to 0, so the bar then
            // stays empty.
            _bar.Minimum = 0;
            _bar.Maximum = Math.Max(0, Properties.Maximum);
        }
    }

    public class PictureEdit : BaseEdit
    {
        readonly PictureBox _box = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public PictureEdit() : this(new RepositoryItemPictureEdit()) { }
        internal PictureEdit(RepositoryItemPictureEdit properties) : base(properties) { Controls.Add(_box); }

        public RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)PropertiesCore;
        /// <summary>
        /// Only an Image edit value is shown; any other value, such as a byte array of image data,
        /// leaves the box empty. DevExpress PictureEdit also displays images held as byte arrays.
        /// </summary>
        protected override void SyncDisplay() => _box.Image = EditValue as Image;
    }

    /// <summary>Text label; AutoSizeMode Vertical wraps the text and grows the height.</summary>
    public partial class LabelControl : Label
    {
        LabelAutoSizeMode _mode;

        public LabelControl() { AutoSize = true; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public LabelAutoSizeMode AutoSizeMode
        {
            get => _mode;
            set { _mode = value; AutoSize = value == LabelAutoSizeMode.Default; FitHeight(); }
        }

        void FitHeight()
        {
            if (_mode != LabelAutoSizeMode.Vertical || Width <= 0) return;
            var size = TextRenderer.MeasureText(Text ?? "", Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak);
            if (Height != size.Height + 2) Height = size.Height + 2;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); FitHeight(); }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Appearance.Font != null) Font = Appearance.Font;
            if (!Appearance.ForeColor.IsEmpty) ForeColor = Appearance.ForeColor;
            if (!Appearance.BackColor.IsEmpty) BackColor = Appearance.BackColor;
            if (Appearance.TextOptions.HAlignment == HorzAlignment.Center) TextAlign = ContentAlignment.MiddleCenter;
            FitHeight();
        }
    }

    public class GroupControl : GroupBox, System.ComponentModel.ISupportInitialize { public void BeginInit() { } public void EndInit() { } }

    /// <summary>Push button; the image comes from ImageOptions (image or index into an image list).</summary>
    public class SimpleButton : Button
    {
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public object ImageList { get => ImageOptions.ImageList; set => ImageOptions.ImageList = value; }
        public new int ImageIndex { get => ImageOptions.ImageIndex; set => ImageOptions.ImageIndex = value; }
        public ImageLocation ImageLocation { get => ImageOptions.Location; set => ImageOptions.Location = value; }
        public string ToolTip { get; set; }
        public IStyleController StyleController { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            var image = ImageOptions.Resolve();
            if (image != null)
            {
                Image = image;
                switch (ImageOptions.Location)
                {
                    case ImageLocation.TopCenter: ImageAlign = ContentAlignment.TopCenter; TextImageRelation = TextImageRelation.ImageAboveText; break;
                    case ImageLocation.MiddleCenter: ImageAlign = ContentAlignment.MiddleCenter; break;
                    default: ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; break;
                }
            }
            // The tool tip is read once, when the control is created, so a ToolTip set later is
            // not shown here; in DevExpress, a change to SimpleButton.ToolTip takes effect at any
            // time.
            if (!string.IsNullOrEmpty(ToolTip)) new ToolTip().SetToolTip(this, ToolTip);
        }

        /// <summary>A low button (e.g. 19 px) gets no caption from the WinForms painter under Mono; it is drawn centred here.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Image == null && TextRenderer.MeasureText(Text, Font).Height > Height - 8)
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoClipping);
        }
    }

    /// <summary>List with check boxes; ItemChecking (cancelable) comes before, ItemCheck after a change.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        bool _raising;

        public bool ShowFocusRect { get; set; }
        public int ItemCount => Items.Count;

        public event ItemCheckingEventHandler ItemChecking;
        public new event Controls.ItemCheckEventHandler ItemCheck;

        public string GetItemText(int index) => index >= 0 && index < Items.Count ? GetItemText(Items[index]) : null;

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            var e = new ItemCheckingEventArgs(ice.Index, ice.NewValue);
            ItemChecking?.Invoke(this, e);
            if (e.Cancel) { ice.NewValue = ice.CurrentValue; return; }
            base.OnItemCheck(ice);
            int index = ice.Index; var state = ice.NewValue;
            if (IsHandleCreated && !_raising) BeginInvoke((Action)(() => RaiseItemCheck(index, state)));
            else RaiseItemCheck(index, state);
        }

        void RaiseItemCheck(int index, CheckState state)
        {
            _raising = true;
            try { ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(index, state)); } finally { _raising = false; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
