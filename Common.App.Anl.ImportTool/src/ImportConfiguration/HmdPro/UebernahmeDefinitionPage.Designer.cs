namespace Common.App.Anl.ImportTool.ImportConfiguration.HmdPro
{
	partial class UebernahmeDefinitionPage
	{
		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// UebernahmeDefinitionPage
			// 

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "UebernahmeDefinitionPage";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
