namespace Common.App.ReWe.MachineLearning
{
    partial class TabPageUserControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.StackedBarSeriesLabel stackedBarSeriesLabel1 = new DevExpress.XtraCharts.StackedBarSeriesLabel();
            DevExpress.XtraCharts.SideBySideStackedBarSeriesView sideBySideStackedBarSeriesView1 = new DevExpress.XtraCharts.SideBySideStackedBarSeriesView();
            DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.StackedBarSeriesLabel stackedBarSeriesLabel2 = new DevExpress.XtraCharts.StackedBarSeriesLabel();
            DevExpress.XtraCharts.SideBySideStackedBarSeriesView sideBySideStackedBarSeriesView2 = new DevExpress.XtraCharts.SideBySideStackedBarSeriesView();
            DevExpress.XtraCharts.XYDiagram xyDiagram2 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series3 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.StackedBarSeriesLabel stackedBarSeriesLabel3 = new DevExpress.XtraCharts.StackedBarSeriesLabel();
            DevExpress.XtraCharts.SideBySideStackedBarSeriesView sideBySideStackedBarSeriesView3 = new DevExpress.XtraCharts.SideBySideStackedBarSeriesView();
            DevExpress.XtraCharts.Series series4 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.StackedBarSeriesLabel stackedBarSeriesLabel4 = new DevExpress.XtraCharts.StackedBarSeriesLabel();
            DevExpress.XtraCharts.SideBySideStackedBarSeriesView sideBySideStackedBarSeriesView4 = new DevExpress.XtraCharts.SideBySideStackedBarSeriesView();
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControlMandant = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxMandantPhase = new DevExpress.XtraEditors.ComboBoxEdit();
            this.toggleSwitchMandantState = new DevExpress.XtraEditors.ToggleSwitch();
            this.chartControlMandant = new DevExpress.XtraCharts.ChartControl();
            this.monthlyQualityBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.textEditSupplySinceWjBeginn = new DevExpress.XtraEditors.TextEdit();
            this.labelControlSupplySinceWjBeginn = new DevExpress.XtraEditors.LabelControl();
            this.labelControlMandantPhase = new DevExpress.XtraEditors.LabelControl();
            this.groupControlMLSystem = new DevExpress.XtraEditors.GroupControl();
            this.chartControlSystem = new DevExpress.XtraCharts.ChartControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            this.splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMandant)).BeginInit();
            this.groupControlMandant.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMandantPhase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toggleSwitchMandantState.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControlMandant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideStackedBarSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideStackedBarSeriesView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthlyQualityBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSupplySinceWjBeginn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMLSystem)).BeginInit();
            this.groupControlMLSystem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartControlSystem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideStackedBarSeriesView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideStackedBarSeriesView4)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerControl.Horizontal = false;
            this.splitContainerControl.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.groupControlMandant);
            this.splitContainerControl.Panel1.Text = "Panel1";
            this.splitContainerControl.Panel2.Controls.Add(this.groupControlMLSystem);
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.Size = new System.Drawing.Size(860, 519);
            this.splitContainerControl.SplitterPosition = 244;
            this.splitContainerControl.TabIndex = 2;
            // 
            // groupControlMandant
            // 
            this.groupControlMandant.Controls.Add(this.comboBoxMandantPhase);
            this.groupControlMandant.Controls.Add(this.toggleSwitchMandantState);
            this.groupControlMandant.Controls.Add(this.chartControlMandant);
            this.groupControlMandant.Controls.Add(this.textEditSupplySinceWjBeginn);
            this.groupControlMandant.Controls.Add(this.labelControlSupplySinceWjBeginn);
            this.groupControlMandant.Controls.Add(this.labelControlMandantPhase);
            this.groupControlMandant.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControlMandant.Location = new System.Drawing.Point(0, 0);
            this.groupControlMandant.Name = "groupControlMandant";
            this.groupControlMandant.Size = new System.Drawing.Size(860, 244);
            this.groupControlMandant.TabIndex = 3;
            this.groupControlMandant.Text = "Mandantenbezogene Einstellungen und Statistik";
            // 
            // comboBoxMandantPhase
            // 
            this.comboBoxMandantPhase.Location = new System.Drawing.Point(16, 141);
            this.comboBoxMandantPhase.Name = "comboBoxMandantPhase";
            this.comboBoxMandantPhase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxMandantPhase.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxMandantPhase.Size = new System.Drawing.Size(152, 20);
            this.comboBoxMandantPhase.TabIndex = 10;
            this.comboBoxMandantPhase.SelectedIndexChanged += new System.EventHandler(this.comboBoxMandantPhase_SelectedIndexChanged);
            // 
            // toggleSwitchMandantState
            // 
            this.toggleSwitchMandantState.Location = new System.Drawing.Point(16, 35);
            this.toggleSwitchMandantState.Name = "toggleSwitchMandantState";
            this.toggleSwitchMandantState.Properties.NullText = "Init";
            this.toggleSwitchMandantState.Properties.OffText = "Inaktiv";
            this.toggleSwitchMandantState.Properties.OnText = "Aktiv";
            this.toggleSwitchMandantState.Size = new System.Drawing.Size(114, 24);
            this.toggleSwitchMandantState.TabIndex = 9;
            this.toggleSwitchMandantState.Toggled += new System.EventHandler(this.toggleSwitchMandantState_Toggled);
            // 
            // chartControlMandant
            // 
            this.chartControlMandant.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chartControlMandant.DataSource = this.monthlyQualityBindingSource;
            xyDiagram1.AxisX.DateTimeScaleOptions.ScaleMode = DevExpress.XtraCharts.ScaleMode.Automatic;
            xyDiagram1.AxisX.MinorCount = 2;
            xyDiagram1.AxisX.Tickmarks.MinorVisible = false;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.Label.Border.Color = System.Drawing.Color.Transparent;
            xyDiagram1.AxisY.Title.Alignment = System.Drawing.StringAlignment.Far;
            xyDiagram1.AxisY.Title.Text = "Anzahl Buchungen";
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.DefaultPane.EnableAxisXScrolling = DevExpress.Utils.DefaultBoolean.True;
            xyDiagram1.DefaultPane.Title.Alignment = System.Drawing.StringAlignment.Center;
            xyDiagram1.DefaultPane.Title.Text = "Vom Machine-Learning-System vorgeschlagene Buchungen des Mandanten";
            xyDiagram1.DefaultPane.Title.Visibility = DevExpress.Utils.DefaultBoolean.Default;
            this.chartControlMandant.Diagram = xyDiagram1;
            this.chartControlMandant.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartControlMandant.Legend.Direction = DevExpress.XtraCharts.LegendDirection.BottomToTop;
            this.chartControlMandant.Legend.DockTargetName = "Default Pane";
            this.chartControlMandant.Legend.Name = "Default Legend";
            this.chartControlMandant.Legend.Title.WordWrap = true;
            this.chartControlMandant.Location = new System.Drawing.Point(174, 37);
            this.chartControlMandant.Name = "chartControlMandant";
            series1.ArgumentDataMember = "MonthYear";
            series1.DateTimeSummaryOptions.MeasureUnit = DevExpress.XtraCharts.DateTimeMeasureUnit.Month;
            series1.DateTimeSummaryOptions.MeasureUnitMultiplier = 1;
            stackedBarSeriesLabel1.TextPattern = "{V}";
            series1.Label = stackedBarSeriesLabel1;
            series1.LabelsVisibility = DevExpress.Utils.DefaultBoolean.True;
            series1.Name = "korrekt vorgeschlagen";
            series1.ToolTipHintDataMember = "SuccessfullyValidatedMlBuchungen";
            series1.ValueDataMembersSerializable = "SuccessfullyValidatedMlBuchungen";
            sideBySideStackedBarSeriesView1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(208)))), ((int)(((byte)(80)))));
            sideBySideStackedBarSeriesView1.StackedGroupSerializable = "0";
            series1.View = sideBySideStackedBarSeriesView1;
            series2.ArgumentDataMember = "MonthYear";
            series2.DateTimeSummaryOptions.MeasureUnit = DevExpress.XtraCharts.DateTimeMeasureUnit.Month;
            series2.DateTimeSummaryOptions.MeasureUnitMultiplier = 1;
            stackedBarSeriesLabel2.TextPattern = "{V}";
            series2.Label = stackedBarSeriesLabel2;
            series2.LabelsVisibility = DevExpress.Utils.DefaultBoolean.True;
            series2.Name = "falsch vorgeschlagen";
            series2.ToolTipEnabled = DevExpress.Utils.DefaultBoolean.True;
            series2.ToolTipHintDataMember = "IncorrectValidatedMlBuchungen";
            series2.ToolTipPointPattern = "{V}";
            series2.ValueDataMembersSerializable = "IncorrectValidatedMlBuchungen";
            sideBySideStackedBarSeriesView2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            sideBySideStackedBarSeriesView2.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;
            sideBySideStackedBarSeriesView2.StackedGroupSerializable = "0";
            series2.View = sideBySideStackedBarSeriesView2;
            this.chartControlMandant.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series1,
        series2};
            this.chartControlMandant.Size = new System.Drawing.Size(671, 186);
            this.chartControlMandant.TabIndex = 7;
            this.chartControlMandant.CustomDrawSeriesPoint += new DevExpress.XtraCharts.CustomDrawSeriesPointEventHandler(this.chartControlSystem_CustomDrawSeriesPoint);
            // 
            // monthlyQualityBindingSource
            // 
            this.monthlyQualityBindingSource.DataSource = typeof(Common.Business.ReWe.ML.Business.Statistic.MonthlyQuality);
            // 
            // textEditSupplySinceWjBeginn
            // 
            this.textEditSupplySinceWjBeginn.EditValue = "22.22.2022";
            this.textEditSupplySinceWjBeginn.Enabled = false;
            this.textEditSupplySinceWjBeginn.Location = new System.Drawing.Point(16, 93);
            this.textEditSupplySinceWjBeginn.Name = "textEditSupplySinceWjBeginn";
            this.textEditSupplySinceWjBeginn.Properties.ReadOnly = true;
            this.textEditSupplySinceWjBeginn.Size = new System.Drawing.Size(67, 20);
            this.textEditSupplySinceWjBeginn.TabIndex = 3;
            // 
            // labelControlSupplySinceWjBeginn
            // 
            this.labelControlSupplySinceWjBeginn.Location = new System.Drawing.Point(16, 74);
            this.labelControlSupplySinceWjBeginn.Name = "labelControlSupplySinceWjBeginn";
            this.labelControlSupplySinceWjBeginn.Size = new System.Drawing.Size(104, 13);
            this.labelControlSupplySinceWjBeginn.TabIndex = 2;
            this.labelControlSupplySinceWjBeginn.Text = "Datenübertragung ab";
            this.labelControlSupplySinceWjBeginn.Click += new System.EventHandler(this.labelControlSupplySinceWjBeginn_Click);
            // 
            // labelControlMandantPhase
            // 
            this.labelControlMandantPhase.Location = new System.Drawing.Point(16, 122);
            this.labelControlMandantPhase.Name = "labelControlMandantPhase";
            this.labelControlMandantPhase.Size = new System.Drawing.Size(29, 13);
            this.labelControlMandantPhase.TabIndex = 5;
            this.labelControlMandantPhase.Text = "Phase";
            this.labelControlMandantPhase.Click += new System.EventHandler(this.labelControlMandantPhase_Click);
            // 
            // groupControlMLSystem
            // 
            this.groupControlMLSystem.Controls.Add(this.chartControlSystem);
            this.groupControlMLSystem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControlMLSystem.Location = new System.Drawing.Point(0, 0);
            this.groupControlMLSystem.Name = "groupControlMLSystem";
            this.groupControlMLSystem.Size = new System.Drawing.Size(860, 270);
            this.groupControlMLSystem.TabIndex = 2;
            this.groupControlMLSystem.Text = "Mandantenübergreifende Statistik";
            // 
            // chartControlSystem
            // 
            this.chartControlSystem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chartControlSystem.DataSource = this.monthlyQualityBindingSource;
            xyDiagram2.AxisX.DateTimeScaleOptions.ScaleMode = DevExpress.XtraCharts.ScaleMode.Automatic;
            xyDiagram2.AxisX.MinorCount = 2;
            xyDiagram2.AxisX.Tickmarks.MinorVisible = false;
            xyDiagram2.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram2.AxisY.Label.Border.Color = System.Drawing.Color.Transparent;
            xyDiagram2.AxisY.Title.Alignment = System.Drawing.StringAlignment.Far;
            xyDiagram2.AxisY.Title.Text = "Anzahl Buchungen";
            xyDiagram2.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram2.DefaultPane.EnableAxisXScrolling = DevExpress.Utils.DefaultBoolean.True;
            xyDiagram2.DefaultPane.Title.Alignment = System.Drawing.StringAlignment.Center;
            xyDiagram2.DefaultPane.Title.Text = "Vom Machine-Learning-System vorgeschlagene Buchungen";
            xyDiagram2.DefaultPane.Title.Visibility = DevExpress.Utils.DefaultBoolean.Default;
            this.chartControlSystem.Diagram = xyDiagram2;
            this.chartControlSystem.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            this.chartControlSystem.Legend.Direction = DevExpress.XtraCharts.LegendDirection.BottomToTop;
            this.chartControlSystem.Legend.DockTargetName = "Default Pane";
            this.chartControlSystem.Legend.Name = "Default Legend";
            this.chartControlSystem.Legend.Title.WordWrap = true;
            this.chartControlSystem.Location = new System.Drawing.Point(174, 43);
            this.chartControlSystem.Name = "chartControlSystem";
            series3.ArgumentDataMember = "MonthYear";
            series3.DateTimeSummaryOptions.MeasureUnit = DevExpress.XtraCharts.DateTimeMeasureUnit.Month;
            series3.DateTimeSummaryOptions.MeasureUnitMultiplier = 1;
            stackedBarSeriesLabel3.TextPattern = "{V}";
            series3.Label = stackedBarSeriesLabel3;
            series3.LabelsVisibility = DevExpress.Utils.DefaultBoolean.True;
            series3.Name = "korrekt vorgeschlagen";
            series3.ToolTipHintDataMember = "SuccessfullyValidatedMlBuchungen";
            series3.ValueDataMembersSerializable = "SuccessfullyValidatedMlBuchungen";
            sideBySideStackedBarSeriesView3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(208)))), ((int)(((byte)(80)))));
            sideBySideStackedBarSeriesView3.StackedGroupSerializable = "0";
            series3.View = sideBySideStackedBarSeriesView3;
            series4.ArgumentDataMember = "MonthYear";
            series4.DateTimeSummaryOptions.MeasureUnit = DevExpress.XtraCharts.DateTimeMeasureUnit.Month;
            series4.DateTimeSummaryOptions.MeasureUnitMultiplier = 1;
            stackedBarSeriesLabel4.TextPattern = "{V}";
            series4.Label = stackedBarSeriesLabel4;
            series4.LabelsVisibility = DevExpress.Utils.DefaultBoolean.True;
            series4.Name = "falsch vorgeschlagen";
            series4.ToolTipEnabled = DevExpress.Utils.DefaultBoolean.True;
            series4.ToolTipHintDataMember = "IncorrectValidatedMlBuchungen";
            series4.ToolTipPointPattern = "{V}";
            series4.ValueDataMembersSerializable = "IncorrectValidatedMlBuchungen";
            sideBySideStackedBarSeriesView4.Color = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            sideBySideStackedBarSeriesView4.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;
            sideBySideStackedBarSeriesView4.StackedGroupSerializable = "0";
            series4.View = sideBySideStackedBarSeriesView4;
            this.chartControlSystem.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series3,
        series4};
            this.chartControlSystem.Size = new System.Drawing.Size(667, 204);
            this.chartControlSystem.TabIndex = 2;
            this.chartControlSystem.CustomDrawSeriesPoint += new DevExpress.XtraCharts.CustomDrawSeriesPointEventHandler(this.chartControlSystem_CustomDrawSeriesPoint);
            // 
            // TabPageUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl);
            this.Name = "TabPageUserControl";
            this.Size = new System.Drawing.Size(860, 519);
            this.Load += new System.EventHandler(this.TabPageUserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMandant)).EndInit();
            this.groupControlMandant.ResumeLayout(false);
            this.groupControlMandant.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMandantPhase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toggleSwitchMandantState.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideStackedBarSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideStackedBarSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControlMandant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthlyQualityBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSupplySinceWjBeginn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMLSystem)).EndInit();
            this.groupControlMLSystem.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(xyDiagram2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideStackedBarSeriesView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideStackedBarSeriesView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControlSystem)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private System.Windows.Forms.BindingSource monthlyQualityBindingSource;
        private DevExpress.XtraEditors.GroupControl groupControlMandant;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxMandantPhase;
        private DevExpress.XtraEditors.ToggleSwitch toggleSwitchMandantState;
        private DevExpress.XtraCharts.ChartControl chartControlMandant;
        private DevExpress.XtraEditors.TextEdit textEditSupplySinceWjBeginn;
        private DevExpress.XtraEditors.LabelControl labelControlSupplySinceWjBeginn;
        private DevExpress.XtraEditors.LabelControl labelControlMandantPhase;
        private DevExpress.XtraEditors.GroupControl groupControlMLSystem;
        private DevExpress.XtraCharts.ChartControl chartControlSystem;
    }
}
