// Stand-in for DevExpress.XtraBars.Navigation: a TabPane is a TabControl, its pages TabNavigationPages.
// Called members only.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public class TabNavigationPage : TabPage
    {
        public string Caption { get => Text; set => Text = value; }
    }

    public class TabPane : TabControl, ISupportInitialize
    {
        public TabControl.TabPageCollection Pages => TabPages;
        public Size RegularSize { get; set; }
        public TabNavigationPage SelectedPage { get => SelectedTab as TabNavigationPage; set { if (value != null) SelectedTab = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
