// Stand-in for DevExpress.XtraTab: a WinForms TabControl whose pages can be hidden (PageVisible) and whose
// tab headers can be switched off (ShowTabHeader); TabPages lists all pages, shown or not.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        bool _pageVisible = true;

        public XtraTabPage() { UseVisualStyleBackColor = true; }
        public XtraTabPage(string text) : this() { Text = text; }

        internal XtraTabControl Owner { get; set; }

        public bool PageVisible
        {
            get => _pageVisible;
            set { if (_pageVisible == value) return; _pageVisible = value; Owner?.SyncPages(); }
        }

        /// <summary>
        /// The appearance is only stored and nothing reads it, whereas DevExpress paints the page's
        /// header and client area with it.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraTabPageCollection : Collection<XtraTabPage>
    {
        readonly XtraTabControl _owner;
        internal XtraTabPageCollection(XtraTabControl owner) { _owner = owner; }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        protected override void InsertItem(int index, XtraTabPage item) { base.InsertItem(index, item); item.Owner = _owner; _owner.SyncPages(); }
        protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); _owner.SyncPages(); }
        protected override void ClearItems() { foreach (var p in this) p.Owner = null; base.ClearItems(); _owner.SyncPages(); }
    }

    /// <summary>
    /// These arguments hold only the new page; the DevExpress TabPageChangedEventArgs also carry
    /// the page selected before as PrevPage.
    /// </summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabControl : TabControl, System.ComponentModel.ISupportInitialize
    {
        XtraTabPage _selected;
        bool _syncing;
        DefaultBoolean _showTabHeader = DefaultBoolean.Default;

        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }

        /// <summary>All pages, hidden ones included.</summary>
        public new XtraTabPageCollection TabPages { get; }

        /// <summary>
        /// The appearance here is only stored and nothing reads it, whereas DevExpress paints the
        /// tab headers with it.
        /// </summary>
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Both border styles are only stored and change nothing that is drawn, whereas DevExpress
        /// draws the control's border and the pages' border with them.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        public BorderStyles BorderStylePage { get; set; }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get => base.SelectedTab as XtraTabPage;
            set { if (value != null && value.PageVisible && base.TabPages.Contains(value)) SelectedTab = value; }
        }

        public int SelectedTabPageIndex
        {
            get => TabPages.IndexOf(SelectedTabPage);
            set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; }
        }

        public DefaultBoolean ShowTabHeader
        {
            get => _showTabHeader;
            set
            {
                _showTabHeader = value;
                if (value == DefaultBoolean.False) { base.Appearance = TabAppearance.FlatButtons; ItemSize = new Size(0, 1); SizeMode = TabSizeMode.Fixed; }
                else { base.Appearance = TabAppearance.Normal; SizeMode = TabSizeMode.Normal; }
            }
        }

        /// <summary>Shows exactly the visible pages, in order.</summary>
        internal void SyncPages()
        {
            var wanted = TabPages.Where(p => p.PageVisible).Cast<TabPage>().ToList();
            var current = base.TabPages.Cast<TabPage>().ToList();
            if (wanted.SequenceEqual(current)) return;
            var selected = SelectedTab;
            _syncing = true;
            try
            {
                SuspendLayout();
                // Pages are put in place one by one and the surplus removed last, so the control never paints
                // an empty page list (Mono's tab control fails on that).
                for (int i = 0; i < wanted.Count; i++)
                {
                    if (i < base.TabPages.Count && base.TabPages[i] == wanted[i]) continue;
                    if (base.TabPages.Contains(wanted[i])) base.TabPages.Remove(wanted[i]);
                    base.TabPages.Insert(i, wanted[i]);
                }
                while (base.TabPages.Count > wanted.Count) base.TabPages.RemoveAt(base.TabPages.Count - 1);
                if (selected != null && wanted.Contains(selected)) SelectedTab = selected;
                ResumeLayout();
            }
            finally { _syncing = false; }
            RaiseIfChanged();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!_syncing) RaiseIfChanged();
        }

        void RaiseIfChanged()
        {
            var now = SelectedTabPage;
            if (now == _selected) return;
            _selected = now;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(now));
        }

        public void BeginInit() { }
        public void EndInit() { SyncPages(); }
    }
}
