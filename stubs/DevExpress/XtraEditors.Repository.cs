// Stand-in for DevExpress.XtraEditors.Repository: the settings objects ("repository items") behind editors,
// used both by stand-alone editors and as in-cell / bar editors that create an editor control on demand.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// DevExpress also defines ExportMode.Value; this stub has only Default and DisplayText.
    /// </summary>
    public enum ExportMode { Default, DisplayText }

    /// <summary>Editor settings and editor events. An editor made from an item shares its handlers.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get; set; }
        public FormatInfo DisplayFormat { get; private set; } = new FormatInfo();
        public FormatInfo EditFormat { get; private set; } = new FormatInfo();
        public ExportMode ExportMode { get; set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event ConvertEditValueEventHandler ParseEditValue;

        /// <summary>The editor control that edits with these settings.</summary>
        /// <summary>The editor control that edits with these settings; the plain item has none (shows and edits nothing).</summary>
        internal virtual BaseEdit CreateEditor() => null;

        [ThreadStatic] static bool _shareNext;

        /// <summary>Editor that reads these settings themselves (bar editors follow later changes, e.g. Maximum).</summary>
        internal BaseEdit CreateSharedEditor()
        {
            _shareNext = true;
            try { return CreateEditor(); } finally { _shareNext = false; }
        }

        /// <summary>Copy for one editor: own values, same event handlers.</summary>
        protected internal RepositoryItem CloneFor()
        {
            if (_shareNext) { _shareNext = false; return this; }
            var copy = (RepositoryItem)MemberwiseClone();
            copy.DisplayFormat = DisplayFormat; copy.EditFormat = EditFormat;
            return copy;
        }

        /// <summary>Text shown for a value (display format, then CustomDisplayText).</summary>
        internal virtual string GetDisplayText(object value)
            => RaiseCustomDisplayText(this, value, GetType() == typeof(RepositoryItem) ? "" : DisplayFormat.Format(ValueToDisplay(value)));

        protected virtual object ValueToDisplay(object value) => value;

        internal string RaiseCustomDisplayText(object sender, object value, string text)
        {
            if (CustomDisplayText == null) return text;
            var e = new CustomDisplayTextEventArgs(value, text);
            CustomDisplayText(sender, e);
            return e.DisplayText;
        }

        internal bool RaiseEditValueChanging(object sender, ChangingEventArgs e) { EditValueChanging?.Invoke(sender, e); return !e.Cancel; }
        internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);
        internal object RaiseParseEditValue(object sender, object value)
        {
            if (ParseEditValue == null) return value;
            var e = new ConvertEditValueEventArgs(value);
            ParseEditValue(sender, e);
            return e.Value;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCollection : ChangeNotifyingCollection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; private set; } = new MaskProperties();
        public char PasswordChar { get; set; }
        public int MaxLength { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        internal override BaseEdit CreateEditor() => new TextEdit((RepositoryItemTextEdit)CloneFor());
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        internal override BaseEdit CreateEditor() => new MemoEdit((RepositoryItemMemoEdit)CloneFor());
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; private set; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public event ButtonPressedEventHandler ButtonClick;
        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) => ButtonClick?.Invoke(sender, e);
        internal override BaseEdit CreateEditor() => new ButtonEdit((RepositoryItemButtonEdit)CloneFor());
    }

    /// <summary>
    /// DevExpress ShowDropDown also has DoubleClick; only SingleClick and Never exist here.
    /// </summary>
    public enum ShowDropDown { SingleClick, Never }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
        public int DropDownRows { get; set; } = 7;
        public event CancelEventHandler QueryPopUp;
        public event EventHandler Popup;
        internal bool RaiseQueryPopUp(object sender) { var e = new CancelEventArgs(); QueryPopUp?.Invoke(sender, e); return !e.Cancel; }
        internal void RaisePopup(object sender) => Popup?.Invoke(sender, EventArgs.Empty);
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public ComboBoxItemCollection Items { get; private set; } = new ComboBoxItemCollection();
        public event EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object sender) => SelectedIndexChanged?.Invoke(sender, EventArgs.Empty);
        internal override BaseEdit CreateEditor() => new ComboBoxEdit((RepositoryItemComboBox)CloneFor());
    }

    /// <summary>Lookup settings: the rows of DataSource; the value is the chosen row, its text the row's text.</summary>
    public partial class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        public object DataSource { get; set; }

        internal IList GetRows() => DataSource == null ? null : ListBindingHelper.GetList(DataSource) as IList;
        internal object GetRowValue(object row) => MemberValue(row, ValueMember);

        internal object FindRowByValue(object value)
        {
            var rows = GetRows();
            if (rows == null || value == null) return null;
            foreach (var row in rows)
                if (Equals(GetRowValue(row), value)) return row;
            return null;
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        internal override BaseEdit CreateEditor() => new LookUpEdit((RepositoryItemLookUpEdit)CloneFor());
    }

    /// <summary>Lookup whose popup is a grid view (View) over the data source.</summary>
    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
        GridView _view;
        public GridView View { get => _view ?? (_view = new GridView()); set => _view = value; }
        internal override BaseEdit CreateEditor() => new GridLookUpEdit((RepositoryItemGridLookUpEdit)CloneFor());
    }

    public class RepositoryItemSearchLookUpEdit : RepositoryItemGridLookUpEdit
    {
        public GridView PopupView { get => View; set => View = value; }
        internal override BaseEdit CreateEditor() => new SearchLookUpEdit((RepositoryItemSearchLookUpEdit)CloneFor());
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        internal override BaseEdit CreateEditor() => new PopupContainerEdit((RepositoryItemPopupContainerEdit)CloneFor());
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; } = "";
        public event EventHandler CheckedChanged;
        internal void RaiseCheckedChanged(object sender) => CheckedChanged?.Invoke(sender, EventArgs.Empty);
        internal override BaseEdit CreateEditor() => new CheckEdit((RepositoryItemCheckEdit)CloneFor());
    }

    public class RepositoryItemToggleSwitch : RepositoryItemCheckEdit
    {
        string _onText = "On", _offText = "Off";
        public string OnText { get => _onText; set { _onText = value; CaptionChanged?.Invoke(); } }
        public string OffText { get => _offText; set { _offText = value; CaptionChanged?.Invoke(); } }
        /// <summary>Set by the switch editing with these settings: its caption follows OnText and OffText.</summary>
        internal Action CaptionChanged;
        public string NullText { get; set; }
        internal override BaseEdit CreateEditor() => new ToggleSwitch((RepositoryItemToggleSwitch)CloneFor());
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RadioGroupItemCollection Items { get; private set; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
        internal override BaseEdit CreateEditor() => new RadioGroup((RepositoryItemRadioGroup)CloneFor());
        protected override object ValueToDisplay(object value)
        {
            int i = Items.GetItemIndexByValue(value);
            return i >= 0 ? Items[i].Description : value;
        }
    }

    public partial class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        internal override BaseEdit CreateEditor() => new SpinEdit((RepositoryItemSpinEdit)CloneFor());
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        /// <summary>
        /// Maximum defaults to 100, as in DevExpress, but this stub has no Minimum, which
        /// DevExpress provides with a default of 0.
        /// </summary>
        public int Maximum { get; set; } = 100;
        internal override BaseEdit CreateEditor() => new ProgressBarControl((RepositoryItemProgressBar)CloneFor());
    }

    public partial class RepositoryItemPictureEdit : RepositoryItem
    {
        internal override BaseEdit CreateEditor() => new PictureEdit((RepositoryItemPictureEdit)CloneFor());
    }
}
