/*
 * Sets up an import validation view. Init builds a VistaDB file path from the data directory and
 * config file name, then records whether that file already exists before the worker saves its
 * configuration to the same path. It then sets the target client. It converts the source data into
 * the file only if the file was missing, and otherwise opens a converter on the existing file.
 * Validation then runs through the worker with that converter.
 */
using System;
using System.IO;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Convert;


namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
	public class PruefProgramm : DevExpress.XtraEditors.XtraUserControl
	{
		private Worker _worker;
		private string _path;
		private VistaDBConverter _converter;

		public PruefProgramm()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public void Init(Worker worker, string dataDirectory, string configFileName, ulong currentMandant)
		{
			_worker = worker;
			_path = Path.Combine(dataDirectory, configFileName);
			// Only the extension of the file name is replaced, whatever its case or text.
			_path = Path.ChangeExtension(_path, "." + Worker.VistaDbFileExtension);
			// The check is made before SaveConfigurationToVistaDb, so the choice below reflects
			// the file as it was before this call.
			bool vistadbFileExists = false;
			if (File.Exists(_path))
			{
				vistadbFileExists = true;
			}

			_worker.SaveConfigurationToVistaDb(_path);

			// currentMandant is already a ulong, so the conversion leaves the value unchanged; it
			// is wrapped as a nullable to set the target client.
			_worker.Configuration.ImportOptions.ZielMandant = new Nullable<ulong>(Convert.ToUInt64(currentMandant));

			if (!vistadbFileExists)
			{
				_worker.ConvertDataToVistaDB(_path, new AddProgressbar(), out _converter);
			}
			else
			{
				_converter = new VistaDBConverter(_path);
			}
			ValidateImport();
		}

		private void ValidateImport()
		{
			_worker.ValidateImport(_converter);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>		
		private void InitializeComponent()
		{
			this.pruefProtokollGrid = new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProtokollGrid();
			this.SuspendLayout();
			// 
			// pruefProtokollGrid
			// 
			this.pruefProtokollGrid.AllowJumpToWg = false;
			this.pruefProtokollGrid.Location = new System.Drawing.Point(3, 3);
			this.pruefProtokollGrid.Name = "pruefProtokollGrid";
			this.pruefProtokollGrid.Size = new System.Drawing.Size(744, 421);
			this.pruefProtokollGrid.TabIndex = 0;
			// 
			// PruefProgramm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pruefProtokollGrid);
			this.Name = "PruefProgramm";
			this.Size = new System.Drawing.Size(750, 427);
			this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private PruefProtokollGrid pruefProtokollGrid;

    }
}
