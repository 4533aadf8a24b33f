namespace Common.App.ReWe.MachineLearning
{
   using System;
   using System.ComponentModel;
   using Business.ReWe.ML.Business.Statistic;
   using Business.ReWe.ML.Business.Tools;
   using DevExpress.XtraBars.Navigation;
   using DevExpress.XtraEditors;
   using Dorrinex.Framework.Base;


   /// <summary>
   /// The main UserControl for Machine-Learning-Arguing
   /// </summary>
   public class MainUserControl : XtraUserControl, ISupportControlNotification
   {
      private MandantIdent     _mandantIdent;
      private SystemStates     _systemStates;
      private MandantStates    _mandantStates;
      private StatisticAccess  _statisticAccess;
      private const string     RootUri   = "dorrinex-net://Common/App/Rewe/MachineLearning/MainUserControl";
      private const string     ViewTitle = "Dashboard Machine-Learning-System";

      private DevExpress.XtraBars.Navigation.TabPane tabPaneMain;
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Initializes a new instance of the <see cref="MainUserControl"/> class.
      /// </summary>
      [Navigation(Uri = RootUri, PreferredView = ViewNames.View1Panel)]
      public MainUserControl()
      {
         InitializeComponent();
      }
      
      /// <summary>
      /// Initializes this control with the specified mandant number.
      /// </summary>
      /// <param name="mandantenNr">
      /// The number of the mandant.
      /// </param>
      /// <param name="isKanzleiMandant">
      /// <see langword="true"/> for a Kanzleidaten-Mandant; otherwise <see langword="false"/> for a Rechnungsdaten-Mandant.
      /// </param>
      [Navigation(Uri = RootUri + "#Initialize", PreferredView = ViewNames.View1Panel)]
      public void Initialize(string mandantenNr, string isKanzleiMandant)
      {
         // If either string fails to parse, the control stays empty and every state field stays
         // null; TearDown copes with that through its null checks.
         if (uint.TryParse(mandantenNr, out uint mandantenNummer) &&
             bool.TryParse(isKanzleiMandant, out bool isKanzleiMandant2))
         {
            // All tab pages share these four instances, so TearDown writes and clears the state
            // only once for the whole dashboard.
            _mandantIdent     = new MandantIdent(mandantenNummer, isKanzleiMandant2);
            _mandantStates    = MandantStates.GetMandantStates(_mandantIdent);
            _systemStates     = SystemStates.GetSystemStates();
            _statisticAccess  = new StatisticAccess();

            TabNavigationPage tabNavigationPageToSelect = null;

            var activeMachineLearningSystems = Tools.GetAvailableMachineLearningSystems();
            foreach (var machineLearningSystem in activeMachineLearningSystems)
            {
               // add PageDashboardToTabPane
               var tabNavigationPage = new TabNavigationPage();
               // A number is added only when there are several systems to tell apart. The D format
               // prints the numeric value, so system 2 gives "Machine-Learning-System 2".
               if (activeMachineLearningSystems.Count > 1)
               {
                  tabNavigationPage.Caption = string.Format("Machine-Learning-System {0:D}", machineLearningSystem);
               }
               else
               {
                  tabNavigationPage.Caption = "Machine-Learning-System";
               }
               
               // The first system in the returned order gets the initial selection.
               if (tabNavigationPageToSelect == null)
               {
                  tabNavigationPageToSelect = tabNavigationPage;
               }

               var tabPageUserControl = new TabPageUserControl
               {
                  Dock = System.Windows.Forms.DockStyle.Fill,
                  MlSystem = machineLearningSystem,
                  MandantIdent = _mandantIdent,
                  MandantStates = _mandantStates,
                  SystemStates = _systemStates,
                  StatisticAccess = _statisticAccess
               };
               tabNavigationPage.Controls.Add(tabPageUserControl);

               /* Add tab page to tab pane. */
               this.tabPaneMain.Pages.Add(tabNavigationPage);
            }

            // This is null only when no system is available; the pane then stays empty with no
            // page selected.
            if (tabNavigationPageToSelect != null)
            {
               tabPaneMain.SelectedPage = tabNavigationPageToSelect;
            }
         }
      }

      /// <summary>
      /// Build up hook
      /// </summary>
      public void BuildUp()
      {
         ApplicationFactory.Application.OnRaiseTextChanged(this, new ChangeEventArgs<string>(RootUri, "name://Dorrinex.Framework.Base/controltitle", ViewTitle));

         // Both handlers must be removed again in TearDown, or the application keeps calling into
         // this control after it has closed.
         ApplicationFactory.Application.NumberChanged += Application_NumberChanged;
         ApplicationFactory.Application.DateTimeChanged += Application_DateTimeChanged;
      }

      /// <summary>
      ///     A callback method which permits to decide wether the GUI of control can be closed.
      ///     <para>
      ///     Returns false, when engaged to prevent loss of unsave data.
      ///     </para>
      /// </summary>
      /// <param name="parentSaveMode">The save mode set by parents.</param>
      /// <returns>
      ///     <true>Can close.</true>
      ///     <false>Vetos the closing.</false>
      /// </returns>
      System.Boolean ISupportControlNotification.CanClose(SaveMode parentSaveMode)
      {
         // This never vetoes closing, so the close calls in the handlers below always succeed.
         return true;
      }

      /// <summary>
      ///     Tear down hook
      /// </summary>
      public void TearDown()
      {
         // The system state is written before its cache is cleared. The null checks cover the case
         // where Initialize never set the fields.
         _systemStates?.Write();
         _mandantStates?.ClearCache();
         _systemStates?.ClearCache();

         ApplicationFactory.Application.NumberChanged -= Application_NumberChanged;
         ApplicationFactory.Application.DateTimeChanged -= Application_DateTimeChanged;
      }

      /// <summary>
      /// The view closes rather than reloading, for any number change.
      /// </summary>
      private void Application_NumberChanged(Object sender, ChangeEventArgs<Int32> e)
      {
         // Wewas auch immer sich hier ändert => wir müssen neu laden. Das Haupt-Fenster kann sich jeder Weise
         // neu finden und die entsprechende Seite aufmachen.
         ApplicationFactory.Application.CloseLink(RootUri);
      }

      private void Application_DateTimeChanged(Object sender, ChangeEventArgs<DateTime> e)
      {
         // Other date topics leave the view open.
         if (e.Topic == "name://Dorrinex.Framework.Base/fiscalyear")
         {
            ApplicationFactory.Application.CloseLink(RootUri);
         }
      }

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
         this.tabPaneMain = new DevExpress.XtraBars.Navigation.TabPane();
         ((System.ComponentModel.ISupportInitialize)(this.tabPaneMain)).BeginInit();
         this.SuspendLayout();
         // 
         // tabPaneMain
         // 
         this.tabPaneMain.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tabPaneMain.Location = new System.Drawing.Point(0, 0);
         this.tabPaneMain.Name = "tabPaneMain";
         this.tabPaneMain.RegularSize = new System.Drawing.Size(577, 420);
         this.tabPaneMain.SelectedPage = null;
         this.tabPaneMain.Size = new System.Drawing.Size(577, 420);
         this.tabPaneMain.TabIndex = 4;
         this.tabPaneMain.Text = "Machine-Learning System";
         // 
         // MainUserControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.tabPaneMain);
         this.Name = "MainUserControl";
         this.Size = new System.Drawing.Size(577, 420);
         ((System.ComponentModel.ISupportInitialize)(this.tabPaneMain)).EndInit();
         this.ResumeLayout(false);
      }
   }
}
