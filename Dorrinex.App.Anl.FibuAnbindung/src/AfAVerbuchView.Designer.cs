namespace Dorrinex.App.Anl.FibuAnbindung
{
    partial class AfAVerbuchView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode2 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode3 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode4 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode5 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridViewKost = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControlBuchungen = new DevExpress.XtraGrid.GridControl();
            this.gridViewHerkunft = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridViewHerkunftKost = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridViewHerkunftIAB = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridViewBuchungenMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridViewKostHerkunft = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.lblBottomMessage = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemBottom = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKost)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlBuchungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHerkunft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHerkunftKost)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHerkunftIAB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBuchungenMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKostHerkunft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            this.SuspendLayout();
            // 
            // gridViewKost
            // 
            this.gridViewKost.ActiveFilterEnabled = false;
            this.gridViewKost.DetailHeight = 100000;
            this.gridViewKost.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewKost.GridControl = this.gridControlBuchungen;
            this.gridViewKost.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewKost.Name = "gridViewKost";
            this.gridViewKost.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridViewKost.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewKost.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridViewKost.OptionsView.RowAutoHeight = true;
            this.gridViewKost.OptionsView.ShowColumnHeaders = false;
            this.gridViewKost.OptionsView.ShowGroupPanel = false;
            this.gridViewKost.OptionsView.ShowIndicator = false;
            this.gridViewKost.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.None;
            this.gridViewKost.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewKost.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewAll_CustomDrawCell);
            this.gridViewKost.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewKost_MasterRowEmpty);
            this.gridViewKost.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewKost_MasterRowGetChildList);
            this.gridViewKost.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewKost_MasterRowGetRelationName);
            this.gridViewKost.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridViewKost_MasterRowGetRelationCount);
            // 
            // gridControlBuchungen
            // 
            this.gridControlBuchungen.Anchor = System.Windows.Forms.AnchorStyles.None;
            gridLevelNode1.LevelTemplate = this.gridViewKost;
            gridLevelNode2.LevelTemplate = this.gridViewKostHerkunft;
            gridLevelNode2.RelationName = "KostHerkunft";
            gridLevelNode1.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode2});
            gridLevelNode1.RelationName = "KostVerteilung";
            gridLevelNode3.LevelTemplate = this.gridViewHerkunft;
            gridLevelNode4.LevelTemplate = this.gridViewHerkunftKost;
            gridLevelNode4.RelationName = "HerkunftKost";
            gridLevelNode3.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode4});
            gridLevelNode3.RelationName = "Herkunft";
            gridLevelNode5.LevelTemplate = this.gridViewHerkunftIAB;
            gridLevelNode5.RelationName = "HerkunftIAB";
            this.gridControlBuchungen.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1,
            gridLevelNode3,
            gridLevelNode5});
            this.gridControlBuchungen.Location = new System.Drawing.Point(-4, -5);
            this.gridControlBuchungen.MainView = this.gridViewBuchungenMain;
            this.gridControlBuchungen.Name = "gridControlBuchungen";
            this.gridControlBuchungen.Size = new System.Drawing.Size(768, 425);
            this.gridControlBuchungen.TabIndex = 0;
            this.gridControlBuchungen.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewHerkunft,
            this.gridViewHerkunftKost,
            this.gridViewHerkunftIAB,
            this.gridViewBuchungenMain,
            this.gridViewKostHerkunft,
            this.gridViewKost});
            // 
            // gridViewHerkunft
            // 
            this.gridViewHerkunft.DetailHeight = 1000000;
            this.gridViewHerkunft.GridControl = this.gridControlBuchungen;
            this.gridViewHerkunft.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewHerkunft.Name = "gridViewHerkunft";
            this.gridViewHerkunft.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewHerkunft.OptionsView.RowAutoHeight = true;
            this.gridViewHerkunft.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.None;
            this.gridViewHerkunft.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewHerkunft.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewAll_CustomDrawCell);
            this.gridViewHerkunft.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewHerkunft_MasterRowEmpty);
            this.gridViewHerkunft.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewHerkunft_MasterRowGetChildList);
            this.gridViewHerkunft.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewHerkunft_MasterRowGetRelationName);
            this.gridViewHerkunft.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridViewHerkunft_MasterRowGetRelationCount);
            // 
            // gridViewHerkunftKost
            // 
            this.gridViewHerkunftKost.DetailHeight = 1000000;
            this.gridViewHerkunftKost.GridControl = this.gridControlBuchungen;
            this.gridViewHerkunftKost.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewHerkunftKost.Name = "gridViewHerkunftKost";
            this.gridViewHerkunftKost.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewHerkunftKost.OptionsView.RowAutoHeight = true;
            this.gridViewHerkunftKost.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.None;
            this.gridViewHerkunftKost.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewHerkunftKost.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewAll_CustomDrawCell);
            // 
            // gridViewHerkunftIAB
            // 
            this.gridViewHerkunftIAB.DetailHeight = 1000000;
            this.gridViewHerkunftIAB.GridControl = this.gridControlBuchungen;
            this.gridViewHerkunftIAB.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewHerkunftIAB.Name = "gridViewHerkunftIAB";
            this.gridViewHerkunftIAB.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewHerkunftIAB.OptionsView.RowAutoHeight = true;
            this.gridViewHerkunftIAB.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.None;
            this.gridViewHerkunftIAB.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            // 
            // gridViewBuchungenMain
            // 
            this.gridViewBuchungenMain.DetailHeight = 100000;
            this.gridViewBuchungenMain.GridControl = this.gridControlBuchungen;
            this.gridViewBuchungenMain.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewBuchungenMain.Name = "gridViewBuchungenMain";
            this.gridViewBuchungenMain.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridViewBuchungenMain.OptionsBehavior.SmartVertScrollBar = false;
            this.gridViewBuchungenMain.OptionsCustomization.AllowFilter = false;
            this.gridViewBuchungenMain.OptionsDetail.DetailMode = DevExpress.XtraGrid.Views.Grid.DetailMode.Embedded;
            this.gridViewBuchungenMain.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewBuchungenMain.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewBuchungenMain.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewBuchungenMain.OptionsView.RowAutoHeight = true;
            this.gridViewBuchungenMain.OptionsView.ShowGroupPanel = false;
            this.gridViewBuchungenMain.OptionsView.ShowIndicator = false;
            this.gridViewBuchungenMain.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
            this.gridViewBuchungenMain.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewAll_CustomDrawCell);
            this.gridViewBuchungenMain.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridViewBuchungenMain_MasterRowEmpty);
            this.gridViewBuchungenMain.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridViewBuchungenMain_MasterRowGetChildList);
            this.gridViewBuchungenMain.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridViewBuchungenMain_MasterRowGetRelationName);
            this.gridViewBuchungenMain.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridViewBuchungenMain_MasterRowGetRelationCount);
            this.gridViewBuchungenMain.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridViewBuchungenMain_CustomColumnSort);
            // 
            // gridViewKostHerkunft
            // 
            this.gridViewKostHerkunft.DetailHeight = 1000000;
            this.gridViewKostHerkunft.GridControl = this.gridControlBuchungen;
            this.gridViewKostHerkunft.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewKostHerkunft.Name = "gridViewKostHerkunft";
            this.gridViewKostHerkunft.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewKostHerkunft.OptionsView.RowAutoHeight = true;
            this.gridViewKostHerkunft.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.None;
            this.gridViewKostHerkunft.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewKostHerkunft.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewAll_CustomDrawCell);
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(63, 13);
            this.lblMessage.StyleController = this.layoutControl1;
            this.lblMessage.TabIndex = 6;
            this.lblMessage.Text = "labelControl1";
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Controls.Add(this.lblBottomMessage);
            this.layoutControl1.Controls.Add(this.lblMessage);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(785, 469);
            this.layoutControl1.TabIndex = 8;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl1.Controls.Add(this.gridControlBuchungen);
            this.panelControl1.Location = new System.Drawing.Point(12, 29);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(761, 411);
            this.panelControl1.TabIndex = 7;
            // 
            // lblBottomMessage
            // 
            this.lblBottomMessage.Location = new System.Drawing.Point(12, 444);
            this.lblBottomMessage.Name = "lblBottomMessage";
            this.lblBottomMessage.Size = new System.Drawing.Size(63, 13);
            this.lblBottomMessage.StyleController = this.layoutControl1;
            this.lblBottomMessage.TabIndex = 1;
            this.lblBottomMessage.Text = "labelControl1";
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItemBottom,
            this.layoutControlItem3});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(785, 469);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.lblMessage;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(765, 17);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItemBottom
            // 
            this.layoutControlItemBottom.Control = this.lblBottomMessage;
            this.layoutControlItemBottom.Location = new System.Drawing.Point(0, 432);
            this.layoutControlItemBottom.Name = "layoutControlItemBottom";
            this.layoutControlItemBottom.Size = new System.Drawing.Size(765, 17);
            this.layoutControlItemBottom.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemBottom.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.panelControl1;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 17);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(765, 415);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // AfAVerbuchView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "AfAVerbuchView";
            this.Size = new System.Drawing.Size(785, 469);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKost)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlBuchungen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHerkunft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHerkunftKost)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewHerkunftIAB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBuchungenMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKostHerkunft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblMessage;
        private DevExpress.XtraGrid.GridControl gridControlBuchungen;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewKost;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewKostHerkunft;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewHerkunft;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewHerkunftKost;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewBuchungenMain;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.LabelControl lblBottomMessage;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewHerkunftIAB;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemBottom;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
    }
}
