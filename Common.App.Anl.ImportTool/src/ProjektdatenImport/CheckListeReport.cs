/*
 * Builds a landscape DevExpress checklist report for one import run, with a page header and three
 * table sections. The constructor takes a validation report from the worker and keeps it with the
 * source number, target number and external-system type. It then creates the layout, fills the
 * header texts and binds the three sections. The sections are fiscal years from the validation
 * report, the AfA variants still marked for transfer, and the caller's list of last actions. Two
 * cells in each fiscal-year row replace their bound value at print time with counts looked up for
 * that year.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Common.Business.Anl.ImportTool.Configuration;

using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Common.App.Anl.ImportTool.Model;

#endregion

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{

	public class CheckListeReport : XtraReport
	{
		private ulong _zielMandant;
		private ulong _quellMandant;
		/// <summary>
		/// Validation data read by InitHeader and by both EvaluateBinding handlers, so it is set
		/// before either runs.
		/// </summary>
		private BindValidationReport _report;
		private ImportConfigurationBase.FremdsystemTyp _fremdSystem;

		private IContainer components;
		private DetailBand Detail;
		private TopMarginBand TopMargin;
		private BottomMarginBand BottomMargin;
		private XRTable xrTableMandant;
		private XRTableRow xrTableRow1;
		private XRTableCell xrTableCell1;
		private XRTableCell xrTableCellMandantHeaderNummer;
		private XRTableCell xrTableCellMandantHeaderKurzBez;
		private XRTableRow xrTableRow2;
		private XRTableCell xrTableCellCaptionMandantFremdsystem;
		private XRTableCell xrTableCellMandantExtern;
		private XRTableCell xrTableCellMandantKurzBez;
		private XRTableRow xrTableRow3;
		private XRTableCell xrTableCell5;
		private XRTableCell xrTableCellMandantDorrinex;
		private XRTableCell xrTableCell7;
		private XRLabel xrLabelDatum;
		private XRLabel xrLabelMandantNr;
		private XRLabel xrLabelMandantName;
		private XRLabel xrLabel3;
		private XRLabel xrLabelFremdsystem;
		private XRTable xrTableWirtschaftsjahre;
		private XRTableRow xrTableRow5;
		private XRTableCell xrTableCell8;
		private XRTableRow xrTableRow4;
		private XRTableCell xrTableCell3;
		private XRTableCell xrTableCell4;
		private XRTableCell xrTableCell6;
		private XRTableCell xrTableCell10;
		private BindingSource bindingSourceWjInfo;
		private DetailReportBand DetailReportWirtschaftsjahre;
		private DetailBand DetailWirtschaftsjahre;
		private XRTable xrTable1;
		private XRTableRow xrTableRow9;
		private XRTableCell xrTableCell19;
		private XRTableCell xrTableCell20;
		private XRTableCell xrTableCell21;
		private XRTableCell xrTableCell22;
		private ReportHeaderBand ReportHeaderWirtschaftsjahre;
		private XRTable xrTable2;
		private XRTableRow xrTableRow6;
		private XRTableCell xrTableCell9;
		private XRTableRow xrTableRow7;
		private XRTableCell xrTableCellCaptionWgFrendsysten;
		private XRTableCell xrTableCell12;
		private XRTableCell xrTableCell13;
		private XRTableCell xrTableCell14;
		private XRTableCell xrTableCell16;
		private XRTable xrTable3;
		private XRTableRow xrTableRow10;
		private XRTableCell xrTableCell17;
		private XRTableCell xrTableCell18;
		private XRTableCell xrTableCell23;
		private XRTableCell xrTableCellWgsMitDiff;
		private XRTableCell xrTableCellWgMitHinweisen;
		private DetailReportBand DetailReportAfAVarianten;
		private DetailBand DetailAfAVarianten;
		private ReportHeaderBand ReportHeaderAfAVarianten;
		private XRTable xrTable4;
		private XRTableRow xrTableRow8;
		private XRTableCell xrTableCell15;
		private XRTableRow xrTableRow11;
		private XRTableCell xrTableCell24;
		private XRTableCell xrTableCell26;
		private XRTableCell xrTableCell28;
		private XRTableCell xrTableCell32;
		private XRTable xrTable5;
		private XRTableRow xrTableRow13;
		private XRTableCell xrTableCell27;
		private XRTableCell xrTableCell29;
		private XRTableCell xrTableCell31;
		private XRTableCell xrTableCell35;
		private BindingSource bindingSourceVariante;
		private DetailReportBand DetailReportLetzteAktionen;
		private DetailBand DetailLetzteAktionen;
		private ReportHeaderBand ReportHeaderLetzteAktionen;
		private XRTable xrTable6;
		private XRTableRow xrTableRow12;
		private XRTableCell xrTableCell25;
		private XRTableCell xrTableCell37;
		private XRTableCell xrTableCell38;
		private XRTableCell xrTableCell39;
		private XRTableRow xrTableRow14;
		private XRTableCell xrTableCell40;
		private XRTable xrTable7;
		private XRTableRow xrTableRow16;
		private XRTableCell xrTableCell42;
		private XRTableCell xrTableCell43;
		private XRTableCell xrTableCell44;
		private XRTableCell xrTableCell45;
		private BindingSource bindingSourceLetzteAktionen;
		private PageFooterBand PageFooter;
		private XRLine xrLine1;
		private XRPageInfo xrPageInfo1;

		public CheckListeReport(Worker worker, 
							    ulong quellMandant, 
								ulong zielMandant, 
								ImportConfigurationBase.FremdsystemTyp fremdSystem,
								List<BindLetzteAktion> letzteAktionen)
		{
			// _report must be assigned before InitHeader, which reads MandantKurzBez from it.
			_report = worker.GetBindValidationReport(0);
			_zielMandant = zielMandant;
			_quellMandant = quellMandant;
			_fremdSystem = fremdSystem;
			// Creates every band and control; InitHeader and the DataSource assignments below
			// would hit null fields if they ran before it.
			InitializeComponent();
			InitHeader();
			// Replaces the type-only binding source from the designer with the real list; because
			// PrintOnEmptyDataSource is false, an empty list drops the section.
			DetailReportWirtschaftsjahre.DataSource = _report.WjList;

			var varianten = worker.InitAvailableAfAVariations(false, 0, false);
			// Keeps only variants whose Uebernehmen is not false, so the section lists just the
			// transferred variants.
			varianten.RemoveAll(p => p.Uebernehmen == false);
			DetailReportAfAVarianten.DataSource = varianten;

			// The caller's list is bound as given; an empty list suppresses the section in the
			// same way.
			DetailReportLetzteAktionen.DataSource = letzteAktionen;
		}

		private void InitHeader()
		{
			// The target number goes in the bottom row and the source number in the middle row of
			// the header table.
			xrTableCellMandantDorrinex.Text = _zielMandant.ToString();
			xrTableCellMandantExtern.Text = _quellMandant.ToString();
			xrTableCellMandantKurzBez.Text = _report.MandantKurzBez;
			xrLabelMandantName.Text =_report.MandantKurzBez;
			// A source number of 4711 gives "Firmen-Nr. 4711"; the date is taken once, when the
			// report is built, not when it prints.
			xrLabelMandantNr.Text = string.Format("Firmen-Nr. {0}", _quellMandant);
			xrLabelDatum.Text = DateTime.Now.ToString("dd.MM.yyyy");
			string headerText = null;
			string headerTextWgs = null;
			// Any system type without a case leaves both texts null.
			switch (_fremdSystem)
			{
				case ImportConfigurationBase.FremdsystemTyp.Hmd3:
					headerText = "HMD³";
					headerTextWgs = "HMD³";
					break;
				case ImportConfigurationBase.FremdsystemTyp.Torderel:
					headerText = "Torderel Kanzlei-Rechnungswesen pro";
					headerTextWgs = "TORDEREL";
					break;
			}

			// With no name, the label is hidden, and the two captions keep their designer texts
			// "Fremdsystem" and "Wirtschaftsgüter Fremdsystem".
			if (!String.IsNullOrEmpty(headerText))
			{
				xrLabelFremdsystem.Text = String.Format("{0} -> DORRINEX", headerText);
			}
			else
			{
				xrLabelFremdsystem.Visible = false;
			}
			if (!String.IsNullOrEmpty(headerTextWgs))
			{
				xrTableCellCaptionMandantFremdsystem.Text = headerTextWgs;
				xrTableCellCaptionWgFrendsysten.Text = "Wirtschaftsgüter " + headerTextWgs;
			}
		}

		/// <summary>
		/// The designer binds this cell to AnzahlWgSoftware, and this handler overwrites that value
		/// with the count of assets with differences for the fiscal year being printed, looked up
		/// by its Beginn. If the current row is not a BindValidationWjInfo, the bound value is
		/// shown.
		/// </summary>
		private void xrTableCellWgsMitDiff_EvaluateBinding(object sender, BindingEventArgs e)
		{
			var wj = DetailReportWirtschaftsjahre.GetCurrentRow() as BindValidationWjInfo;
			if (wj != null)
			{
				e.Value = _report.GetAnzahlWgsMitDiff(wj.Beginn);
			}
		}

		/// <summary>
		/// Same as above, but it writes the count of assets with hints; the bound
		/// AnzahlWgFremdsystem value stays only when no fiscal-year row is current.
		/// </summary>
		private void xrTableCellWgMitHinweisen_EvaluateBinding(object sender, BindingEventArgs e)
		{
			var wj = DetailReportWirtschaftsjahre.GetCurrentRow() as BindValidationWjInfo;
			if (wj != null)
			{
				e.Value = _report.GetAnzahlWgsMitHinweisen(wj.Beginn);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the three binding sources created in InitializeComponent.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a point-sized font with a GdiCharSet property of 0.
		/// </summary>
		private static DXFont CreateFont(string name, float size, DXFontStyle style)
		{
			return new DXFont(name, size, style, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte)0) });
		}

		/// <summary>
		/// Levels 0, 1 and 2 print the fiscal-year, variant and last-action sections in that order.
		/// The 151-unit top margin holds the header band, and the 1100 x 850 page is printed
		/// landscape.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Detail = new DetailBand();
			xrTableWirtschaftsjahre = new XRTable();
			xrTableRow5 = new XRTableRow();
			xrTableCell8 = new XRTableCell();
			xrTableRow4 = new XRTableRow();
			xrTableCell3 = new XRTableCell();
			xrTableCell4 = new XRTableCell();
			xrTableCell6 = new XRTableCell();
			xrTableCell10 = new XRTableCell();
			TopMargin = new TopMarginBand();
			xrTableMandant = new XRTable();
			xrTableRow1 = new XRTableRow();
			xrTableCell1 = new XRTableCell();
			xrTableCellMandantHeaderNummer = new XRTableCell();
			xrTableCellMandantHeaderKurzBez = new XRTableCell();
			xrTableRow2 = new XRTableRow();
			xrTableCellCaptionMandantFremdsystem = new XRTableCell();
			xrTableCellMandantExtern = new XRTableCell();
			xrTableCellMandantKurzBez = new XRTableCell();
			xrTableRow3 = new XRTableRow();
			xrTableCell5 = new XRTableCell();
			xrTableCellMandantDorrinex = new XRTableCell();
			xrTableCell7 = new XRTableCell();
			xrLabelDatum = new XRLabel();
			xrLabelMandantNr = new XRLabel();
			xrLabelMandantName = new XRLabel();
			xrLabel3 = new XRLabel();
			xrLabelFremdsystem = new XRLabel();
			BottomMargin = new BottomMarginBand();
			bindingSourceWjInfo = new BindingSource(components);
			DetailReportWirtschaftsjahre = new DetailReportBand();
			DetailWirtschaftsjahre = new DetailBand();
			xrTable3 = new XRTable();
			xrTableRow10 = new XRTableRow();
			xrTableCell17 = new XRTableCell();
			xrTableCell18 = new XRTableCell();
			xrTableCell23 = new XRTableCell();
			xrTableCellWgsMitDiff = new XRTableCell();
			xrTableCellWgMitHinweisen = new XRTableCell();
			xrTable1 = new XRTable();
			xrTableRow9 = new XRTableRow();
			xrTableCell19 = new XRTableCell();
			xrTableCell20 = new XRTableCell();
			xrTableCell21 = new XRTableCell();
			xrTableCell22 = new XRTableCell();
			ReportHeaderWirtschaftsjahre = new ReportHeaderBand();
			xrTable2 = new XRTable();
			xrTableRow6 = new XRTableRow();
			xrTableCell9 = new XRTableCell();
			xrTableRow7 = new XRTableRow();
			xrTableCellCaptionWgFrendsysten = new XRTableCell();
			xrTableCell12 = new XRTableCell();
			xrTableCell13 = new XRTableCell();
			xrTableCell14 = new XRTableCell();
			xrTableCell16 = new XRTableCell();
			DetailReportAfAVarianten = new DetailReportBand();
			DetailAfAVarianten = new DetailBand();
			xrTable5 = new XRTable();
			xrTableRow13 = new XRTableRow();
			xrTableCell27 = new XRTableCell();
			xrTableCell29 = new XRTableCell();
			xrTableCell31 = new XRTableCell();
			xrTableCell35 = new XRTableCell();
			ReportHeaderAfAVarianten = new ReportHeaderBand();
			xrTable4 = new XRTable();
			xrTableRow8 = new XRTableRow();
			xrTableCell15 = new XRTableCell();
			xrTableRow11 = new XRTableRow();
			xrTableCell24 = new XRTableCell();
			xrTableCell26 = new XRTableCell();
			xrTableCell28 = new XRTableCell();
			xrTableCell32 = new XRTableCell();
			bindingSourceVariante = new BindingSource(components);
			DetailReportLetzteAktionen = new DetailReportBand();
			DetailLetzteAktionen = new DetailBand();
			xrTable7 = new XRTable();
			xrTableRow16 = new XRTableRow();
			xrTableCell42 = new XRTableCell();
			xrTableCell43 = new XRTableCell();
			xrTableCell44 = new XRTableCell();
			xrTableCell45 = new XRTableCell();
			ReportHeaderLetzteAktionen = new ReportHeaderBand();
			xrTable6 = new XRTable();
			xrTableRow14 = new XRTableRow();
			xrTableCell40 = new XRTableCell();
			xrTableRow12 = new XRTableRow();
			xrTableCell25 = new XRTableCell();
			xrTableCell37 = new XRTableCell();
			xrTableCell38 = new XRTableCell();
			xrTableCell39 = new XRTableCell();
			PageFooter = new PageFooterBand();
			xrLine1 = new XRLine();
			bindingSourceLetzteAktionen = new BindingSource(components);
			xrPageInfo1 = new XRPageInfo();
			((ISupportInitialize)xrTableWirtschaftsjahre).BeginInit();
			((ISupportInitialize)xrTableMandant).BeginInit();
			((ISupportInitialize)bindingSourceWjInfo).BeginInit();
			((ISupportInitialize)xrTable3).BeginInit();
			((ISupportInitialize)xrTable1).BeginInit();
			((ISupportInitialize)xrTable2).BeginInit();
			((ISupportInitialize)xrTable5).BeginInit();
			((ISupportInitialize)xrTable4).BeginInit();
			((ISupportInitialize)bindingSourceVariante).BeginInit();
			((ISupportInitialize)xrTable7).BeginInit();
			((ISupportInitialize)xrTable6).BeginInit();
			((ISupportInitialize)bindingSourceLetzteAktionen).BeginInit();
			((ISupportInitialize)this).BeginInit();
			// 
			// Detail
			// 
			Detail.HeightF = 33.33333F;
			Detail.Name = "Detail";
			Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
			Detail.TextAlignment = TextAlignment.TopLeft;
			// 
			// xrTableWirtschaftsjahre
			// 
			xrTableWirtschaftsjahre.BackColor = SystemColors.Control;
			xrTableWirtschaftsjahre.Borders = BorderSide.All;
			xrTableWirtschaftsjahre.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTableWirtschaftsjahre.LocationFloat = new PointFloat(0F, 18.75002F);
			xrTableWirtschaftsjahre.Name = "xrTableWirtschaftsjahre";
			xrTableWirtschaftsjahre.Rows.AddRange(new XRTableRow[] { xrTableRow5, xrTableRow4 });
			xrTableWirtschaftsjahre.SizeF = new SizeF(385.2534F, 69.58334F);
			xrTableWirtschaftsjahre.StylePriority.UseBackColor = false;
			xrTableWirtschaftsjahre.StylePriority.UseBorders = false;
			xrTableWirtschaftsjahre.StylePriority.UseFont = false;
			xrTableWirtschaftsjahre.StylePriority.UseTextAlignment = false;
			xrTableWirtschaftsjahre.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrTableRow5
			// 
			xrTableRow5.Cells.AddRange(new XRTableCell[] { xrTableCell8 });
			xrTableRow5.Name = "xrTableRow5";
			xrTableRow5.Weight = 1D;
			// 
			// xrTableCell8
			// 
			xrTableCell8.Borders = BorderSide.Left | BorderSide.Top | BorderSide.Right;
			xrTableCell8.Font = new DXFont("Arial", 8F, DXFontStyle.Bold);
			xrTableCell8.Name = "xrTableCell8";
			xrTableCell8.StylePriority.UseBorders = false;
			xrTableCell8.StylePriority.UseFont = false;
			xrTableCell8.Text = "Übernommene Wirtschaftsjahre";
			xrTableCell8.Weight = 3D;
			// 
			// xrTableRow4
			// 
			xrTableRow4.Cells.AddRange(new XRTableCell[] { xrTableCell3, xrTableCell4, xrTableCell6, xrTableCell10 });
			xrTableRow4.Name = "xrTableRow4";
			xrTableRow4.Weight = 1D;
			// 
			// xrTableCell3
			// 
			xrTableCell3.Borders = BorderSide.Left | BorderSide.Top | BorderSide.Bottom;
			xrTableCell3.Name = "xrTableCell3";
			xrTableCell3.StylePriority.UseBorders = false;
			xrTableCell3.Text = "Beginn";
			xrTableCell3.Weight = 0.7211894422879445D;
			// 
			// xrTableCell4
			// 
			xrTableCell4.Borders = BorderSide.Top | BorderSide.Bottom;
			xrTableCell4.Name = "xrTableCell4";
			xrTableCell4.StylePriority.UseBorders = false;
			xrTableCell4.Text = "Ende";
			xrTableCell4.Weight = 0.7823949325116777D;
			// 
			// xrTableCell6
			// 
			xrTableCell6.Borders = BorderSide.Top | BorderSide.Bottom;
			xrTableCell6.Name = "xrTableCell6";
			xrTableCell6.StylePriority.UseBorders = false;
			xrTableCell6.Text = "Status";
			xrTableCell6.Weight = 0.7803370039288037D;
			// 
			// xrTableCell10
			// 
			xrTableCell10.Borders = BorderSide.Top | BorderSide.Right | BorderSide.Bottom;
			xrTableCell10.Name = "xrTableCell10";
			xrTableCell10.StylePriority.UseBorders = false;
			xrTableCell10.Text = "abgeschlossen bis";
			xrTableCell10.Weight = 0.7160786212715743D;
			// 
			// TopMargin
			// 
			TopMargin.Controls.AddRange(new XRControl[] { xrTableMandant, xrLabelDatum, xrLabelMandantNr, xrLabelMandantName, xrLabel3, xrLabelFremdsystem });
			TopMargin.HeightF = 151.0417F;
			TopMargin.Name = "TopMargin";
			TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
			TopMargin.TextAlignment = TextAlignment.TopLeft;
			// 
			// xrTableMandant
			// 
			xrTableMandant.AnchorVertical = VerticalAnchorStyles.Bottom;
			xrTableMandant.BackColor = SystemColors.Control;
			xrTableMandant.Borders = BorderSide.All;
			xrTableMandant.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTableMandant.LocationFloat = new PointFloat(0F, 84.375F);
			xrTableMandant.Name = "xrTableMandant";
			xrTableMandant.Rows.AddRange(new XRTableRow[] { xrTableRow1, xrTableRow2, xrTableRow3 });
			xrTableMandant.SizeF = new SizeF(900F, 62.5F);
			xrTableMandant.StylePriority.UseBackColor = false;
			xrTableMandant.StylePriority.UseBorders = false;
			xrTableMandant.StylePriority.UseFont = false;
			// 
			// xrTableRow1
			// 
			xrTableRow1.Cells.AddRange(new XRTableCell[] { xrTableCell1, xrTableCellMandantHeaderNummer, xrTableCellMandantHeaderKurzBez });
			xrTableRow1.Name = "xrTableRow1";
			xrTableRow1.Weight = 1D;
			// 
			// xrTableCell1
			// 
			xrTableCell1.Borders = BorderSide.Left | BorderSide.Top;
			xrTableCell1.CanGrow = false;
			xrTableCell1.Name = "xrTableCell1";
			xrTableCell1.StylePriority.UseBorders = false;
			xrTableCell1.Weight = 0.4439933426132624D;
			// 
			// xrTableCellMandantHeaderNummer
			// 
			xrTableCellMandantHeaderNummer.Borders = BorderSide.Top;
			xrTableCellMandantHeaderNummer.CanGrow = false;
			xrTableCellMandantHeaderNummer.Name = "xrTableCellMandantHeaderNummer";
			xrTableCellMandantHeaderNummer.StylePriority.UseBorders = false;
			xrTableCellMandantHeaderNummer.Text = "Nummer";
			xrTableCellMandantHeaderNummer.Weight = 0.36056992992968956D;
			// 
			// xrTableCellMandantHeaderKurzBez
			// 
			xrTableCellMandantHeaderKurzBez.Borders = BorderSide.Top | BorderSide.Right;
			xrTableCellMandantHeaderKurzBez.CanGrow = false;
			xrTableCellMandantHeaderKurzBez.Multiline = true;
			xrTableCellMandantHeaderKurzBez.Name = "xrTableCellMandantHeaderKurzBez";
			xrTableCellMandantHeaderKurzBez.StylePriority.UseBorders = false;
			xrTableCellMandantHeaderKurzBez.Text = "Kurzebzeichnung\r\n";
			xrTableCellMandantHeaderKurzBez.Weight = 2.1954367274570483D;
			// 
			// xrTableRow2
			// 
			xrTableRow2.Cells.AddRange(new XRTableCell[] { xrTableCellCaptionMandantFremdsystem, xrTableCellMandantExtern, xrTableCellMandantKurzBez });
			xrTableRow2.Name = "xrTableRow2";
			xrTableRow2.Weight = 1D;
			// 
			// xrTableCellCaptionMandantFremdsystem
			// 
			xrTableCellCaptionMandantFremdsystem.Borders = BorderSide.Left;
			xrTableCellCaptionMandantFremdsystem.CanGrow = false;
			xrTableCellCaptionMandantFremdsystem.Multiline = true;
			xrTableCellCaptionMandantFremdsystem.Name = "xrTableCellCaptionMandantFremdsystem";
			xrTableCellCaptionMandantFremdsystem.Padding = new PaddingInfo(0, 2, 0, 0, 100F);
			xrTableCellCaptionMandantFremdsystem.StylePriority.UseBorders = false;
			xrTableCellCaptionMandantFremdsystem.StylePriority.UsePadding = false;
			xrTableCellCaptionMandantFremdsystem.StylePriority.UseTextAlignment = false;
			xrTableCellCaptionMandantFremdsystem.Text = "Fremdsystem\r\n";
			xrTableCellCaptionMandantFremdsystem.TextAlignment = TextAlignment.TopRight;
			xrTableCellCaptionMandantFremdsystem.Weight = 0.4439933426132624D;
			// 
			// xrTableCellMandantExtern
			// 
			xrTableCellMandantExtern.Borders = BorderSide.None;
			xrTableCellMandantExtern.CanGrow = false;
			xrTableCellMandantExtern.Font = new DXFont("Arial", 8F, DXFontStyle.Bold);
			xrTableCellMandantExtern.Name = "xrTableCellMandantExtern";
			xrTableCellMandantExtern.StylePriority.UseBorders = false;
			xrTableCellMandantExtern.StylePriority.UseFont = false;
			xrTableCellMandantExtern.Text = "xrTableCellMandantExtern";
			xrTableCellMandantExtern.Weight = 0.36056992992968956D;
			// 
			// xrTableCellMandantKurzBez
			// 
			xrTableCellMandantKurzBez.Borders = BorderSide.Right;
			xrTableCellMandantKurzBez.CanGrow = false;
			xrTableCellMandantKurzBez.Font = new DXFont("Arial", 8F, DXFontStyle.Bold);
			xrTableCellMandantKurzBez.Name = "xrTableCellMandantKurzBez";
			xrTableCellMandantKurzBez.StylePriority.UseBorders = false;
			xrTableCellMandantKurzBez.StylePriority.UseFont = false;
			xrTableCellMandantKurzBez.Text = "xrTableCellMandantKurzBez";
			xrTableCellMandantKurzBez.Weight = 2.1954367274570483D;
			// 
			// xrTableRow3
			// 
			xrTableRow3.Cells.AddRange(new XRTableCell[] { xrTableCell5, xrTableCellMandantDorrinex, xrTableCell7 });
			xrTableRow3.Name = "xrTableRow3";
			xrTableRow3.Weight = 1D;
			// 
			// xrTableCell5
			// 
			xrTableCell5.Borders = BorderSide.Left | BorderSide.Bottom;
			xrTableCell5.CanGrow = false;
			xrTableCell5.Name = "xrTableCell5";
			xrTableCell5.Padding = new PaddingInfo(0, 2, 0, 0, 100F);
			xrTableCell5.StylePriority.UseBorders = false;
			xrTableCell5.StylePriority.UsePadding = false;
			xrTableCell5.StylePriority.UseTextAlignment = false;
			xrTableCell5.Text = "DORRINEX";
			xrTableCell5.TextAlignment = TextAlignment.TopRight;
			xrTableCell5.Weight = 0.4439933426132624D;
			// 
			// xrTableCellMandantDorrinex
			// 
			xrTableCellMandantDorrinex.Borders = BorderSide.Bottom;
			xrTableCellMandantDorrinex.CanGrow = false;
			xrTableCellMandantDorrinex.Font = new DXFont("Arial", 8F, DXFontStyle.Bold);
			xrTableCellMandantDorrinex.Name = "xrTableCellMandantDorrinex";
			xrTableCellMandantDorrinex.StylePriority.UseBorders = false;
			xrTableCellMandantDorrinex.StylePriority.UseFont = false;
			xrTableCellMandantDorrinex.Text = "xrTableCellMandantDorrinex";
			xrTableCellMandantDorrinex.Weight = 0.36056992992968956D;
			// 
			// xrTableCell7
			// 
			xrTableCell7.Borders = BorderSide.Right | BorderSide.Bottom;
			xrTableCell7.CanGrow = false;
			xrTableCell7.Name = "xrTableCell7";
			xrTableCell7.StylePriority.UseBorders = false;
			xrTableCell7.Weight = 2.1954367274570483D;
			// 
			// xrLabelDatum
			// 
			xrLabelDatum.AnchorVertical = VerticalAnchorStyles.Top;
			xrLabelDatum.Font = CreateFont("Microsoft Sans Serif", 8.25F, DXFontStyle.Bold);
			xrLabelDatum.LocationFloat = new PointFloat(742.7083F, 24.58334F);
			xrLabelDatum.Name = "xrLabelDatum";
			xrLabelDatum.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
			xrLabelDatum.SizeF = new SizeF(157.2917F, 23F);
			xrLabelDatum.StylePriority.UseFont = false;
			xrLabelDatum.StylePriority.UseTextAlignment = false;
			xrLabelDatum.Text = "xrLabelDatum";
			xrLabelDatum.TextAlignment = TextAlignment.MiddleRight;
			// 
			// xrLabelMandantNr
			// 
			xrLabelMandantNr.AnchorVertical = VerticalAnchorStyles.Top;
			xrLabelMandantNr.Font = CreateFont("Microsoft Sans Serif", 8.25F, DXFontStyle.Bold);
			xrLabelMandantNr.LocationFloat = new PointFloat(0F, 47.58334F);
			xrLabelMandantNr.Name = "xrLabelMandantNr";
			xrLabelMandantNr.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
			xrLabelMandantNr.SizeF = new SizeF(132.7396F, 23F);
			xrLabelMandantNr.StylePriority.UseFont = false;
			xrLabelMandantNr.StylePriority.UseTextAlignment = false;
			xrLabelMandantNr.Text = "xrLabelMandantNr";
			xrLabelMandantNr.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrLabelMandantName
			// 
			xrLabelMandantName.AnchorVertical = VerticalAnchorStyles.Top;
			xrLabelMandantName.Font = CreateFont("Microsoft Sans Serif", 8.25F, DXFontStyle.Bold);
			xrLabelMandantName.LocationFloat = new PointFloat(0F, 24.58334F);
			xrLabelMandantName.Name = "xrLabelMandantName";
			xrLabelMandantName.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
			xrLabelMandantName.SizeF = new SizeF(132.7396F, 23F);
			xrLabelMandantName.StylePriority.UseFont = false;
			xrLabelMandantName.StylePriority.UseTextAlignment = false;
			xrLabelMandantName.Text = "xrLabelMandantName";
			xrLabelMandantName.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrLabel3
			// 
			xrLabel3.AnchorVertical = VerticalAnchorStyles.Top;
			xrLabel3.Font = CreateFont("Microsoft Sans Serif", 14.25F, DXFontStyle.Bold);
			xrLabel3.LocationFloat = new PointFloat(370.3745F, 24.58334F);
			xrLabel3.Multiline = true;
			xrLabel3.Name = "xrLabel3";
			xrLabel3.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
			xrLabel3.SizeF = new SizeF(189.5833F, 23F);
			xrLabel3.StylePriority.UseFont = false;
			xrLabel3.StylePriority.UseTextAlignment = false;
			xrLabel3.Text = "Checkliste\r\n";
			xrLabel3.TextAlignment = TextAlignment.MiddleCenter;
			// 
			// xrLabelFremdsystem
			// 
			xrLabelFremdsystem.AnchorVertical = VerticalAnchorStyles.Top;
			xrLabelFremdsystem.Font = CreateFont("Microsoft Sans Serif", 8.25F, DXFontStyle.Bold);
			xrLabelFremdsystem.LocationFloat = new PointFloat(308.0121F, 47.58334F);
			xrLabelFremdsystem.Name = "xrLabelFremdsystem";
			xrLabelFremdsystem.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
			xrLabelFremdsystem.SizeF = new SizeF(318.6124F, 23F);
			xrLabelFremdsystem.StylePriority.UseFont = false;
			xrLabelFremdsystem.StylePriority.UseTextAlignment = false;
			xrLabelFremdsystem.Text = "xrLabelFremdsystem";
			xrLabelFremdsystem.TextAlignment = TextAlignment.MiddleCenter;
			// 
			// BottomMargin
			// 
			BottomMargin.HeightF = 0F;
			BottomMargin.Name = "BottomMargin";
			BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
			BottomMargin.TextAlignment = TextAlignment.TopLeft;
			// 
			// bindingSourceWjInfo
			// 
			bindingSourceWjInfo.DataSource = typeof(BindValidationWjInfo);
			// 
			// DetailReportWirtschaftsjahre
			// 
			DetailReportWirtschaftsjahre.Bands.AddRange(new Band[] { DetailWirtschaftsjahre, ReportHeaderWirtschaftsjahre });
			DetailReportWirtschaftsjahre.Level = 0;
			DetailReportWirtschaftsjahre.Name = "DetailReportWirtschaftsjahre";
			DetailReportWirtschaftsjahre.ReportPrintOptions.PrintOnEmptyDataSource = false;
			// 
			// DetailWirtschaftsjahre
			// 
			DetailWirtschaftsjahre.Controls.AddRange(new XRControl[] { xrTable3, xrTable1 });
			DetailWirtschaftsjahre.HeightF = 34.79167F;
			DetailWirtschaftsjahre.Name = "DetailWirtschaftsjahre";
			// 
			// xrTable3
			// 
			xrTable3.BackColor = Color.White;
			xrTable3.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTable3.LocationFloat = new PointFloat(395.8956F, 0F);
			xrTable3.Name = "xrTable3";
			xrTable3.Rows.AddRange(new XRTableRow[] { xrTableRow10 });
			xrTable3.SizeF = new SizeF(504.1044F, 34.79167F);
			xrTable3.StylePriority.UseBackColor = false;
			xrTable3.StylePriority.UseFont = false;
			xrTable3.StylePriority.UseTextAlignment = false;
			xrTable3.TextAlignment = TextAlignment.MiddleCenter;
			// 
			// xrTableRow10
			// 
			xrTableRow10.Cells.AddRange(new XRTableCell[] { xrTableCell17, xrTableCell18, xrTableCell23, xrTableCellWgsMitDiff, xrTableCellWgMitHinweisen });
			xrTableRow10.Name = "xrTableRow10";
			xrTableRow10.Weight = 1D;
			// 
			// xrTableCell17
			// 
			xrTableCell17.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "AnzahlWgFremdsystem") });
			xrTableCell17.Multiline = true;
			xrTableCell17.Name = "xrTableCell17";
			xrTableCell17.Weight = 0.5285091529699002D;
			// 
			// xrTableCell18
			// 
			xrTableCell18.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "AnzahlWgSoftware") });
			xrTableCell18.Multiline = true;
			xrTableCell18.Name = "xrTableCell18";
			xrTableCell18.Weight = 0.5209592123539643D;
			// 
			// xrTableCell23
			// 
			xrTableCell23.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "DifferenzUebernommeneWG") });
			xrTableCell23.Multiline = true;
			xrTableCell23.Name = "xrTableCell23";
			xrTableCell23.Weight = 0.7467495465771385D;
			// 
			// xrTableCellWgsMitDiff
			// 
			xrTableCellWgsMitDiff.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "AnzahlWgSoftware") });
			xrTableCellWgsMitDiff.Multiline = true;
			xrTableCellWgsMitDiff.Name = "xrTableCellWgsMitDiff";
			xrTableCellWgsMitDiff.Weight = 0.6293194465566102D;
			xrTableCellWgsMitDiff.EvaluateBinding += new BindingEventHandler(xrTableCellWgsMitDiff_EvaluateBinding);
			// 
			// xrTableCellWgMitHinweisen
			// 
			xrTableCellWgMitHinweisen.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "AnzahlWgFremdsystem") });
			xrTableCellWgMitHinweisen.Name = "xrTableCellWgMitHinweisen";
			xrTableCellWgMitHinweisen.Weight = 0.5744626415423871D;
			xrTableCellWgMitHinweisen.EvaluateBinding += new BindingEventHandler(xrTableCellWgMitHinweisen_EvaluateBinding);
			// 
			// xrTable1
			// 
			xrTable1.BackColor = Color.White;
			xrTable1.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTable1.LocationFloat = new PointFloat(0F, 0F);
			xrTable1.Name = "xrTable1";
			xrTable1.Rows.AddRange(new XRTableRow[] { xrTableRow9 });
			xrTable1.SizeF = new SizeF(385.2534F, 34.79166F);
			xrTable1.StylePriority.UseBackColor = false;
			xrTable1.StylePriority.UseFont = false;
			xrTable1.StylePriority.UseTextAlignment = false;
			xrTable1.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrTableRow9
			// 
			xrTableRow9.Cells.AddRange(new XRTableCell[] { xrTableCell19, xrTableCell20, xrTableCell21, xrTableCell22 });
			xrTableRow9.Name = "xrTableRow9";
			xrTableRow9.Weight = 1D;
			// 
			// xrTableCell19
			// 
			xrTableCell19.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Beginn", "{0:dd.MM.yyyy}") });
			xrTableCell19.Name = "xrTableCell19";
			xrTableCell19.Weight = 0.6876770047973635D;
			// 
			// xrTableCell20
			// 
			xrTableCell20.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Ende", "{0:dd.MM.yyyy}") });
			xrTableCell20.Name = "xrTableCell20";
			xrTableCell20.Weight = 0.7460381488349388D;
			// 
			// xrTableCell21
			// 
			xrTableCell21.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "WjStatus") });
			xrTableCell21.Name = "xrTableCell21";
			xrTableCell21.Weight = 0.7440762485240949D;
			// 
			// xrTableCell22
			// 
			xrTableCell22.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "AbgeschlBis") });
			xrTableCell22.Name = "xrTableCell22";
			xrTableCell22.Weight = 0.6828037274012786D;
			// 
			// ReportHeaderWirtschaftsjahre
			// 
			ReportHeaderWirtschaftsjahre.Controls.AddRange(new XRControl[] { xrTable2, xrTableWirtschaftsjahre });
			ReportHeaderWirtschaftsjahre.HeightF = 88.33337F;
			ReportHeaderWirtschaftsjahre.Name = "ReportHeaderWirtschaftsjahre";
			// 
			// xrTable2
			// 
			xrTable2.BackColor = SystemColors.Control;
			xrTable2.Borders = BorderSide.All;
			xrTable2.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTable2.LocationFloat = new PointFloat(395.8956F, 18.75002F);
			xrTable2.Name = "xrTable2";
			xrTable2.Rows.AddRange(new XRTableRow[] { xrTableRow6, xrTableRow7 });
			xrTable2.SizeF = new SizeF(501.7469F, 69.58334F);
			xrTable2.StylePriority.UseBackColor = false;
			xrTable2.StylePriority.UseBorders = false;
			xrTable2.StylePriority.UseFont = false;
			xrTable2.StylePriority.UseTextAlignment = false;
			xrTable2.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrTableRow6
			// 
			xrTableRow6.Cells.AddRange(new XRTableCell[] { xrTableCell9 });
			xrTableRow6.Name = "xrTableRow6";
			xrTableRow6.Weight = 1D;
			// 
			// xrTableCell9
			// 
			xrTableCell9.Borders = BorderSide.Left | BorderSide.Top | BorderSide.Right;
			xrTableCell9.Font = new DXFont("Arial", 8F, DXFontStyle.Bold);
			xrTableCell9.Name = "xrTableCell9";
			xrTableCell9.StylePriority.UseBorders = false;
			xrTableCell9.StylePriority.UseFont = false;
			xrTableCell9.Text = "Prüfungsprotokoll";
			xrTableCell9.Weight = 2.9853228736016537D;
			// 
			// xrTableRow7
			// 
			xrTableRow7.Cells.AddRange(new XRTableCell[] { xrTableCellCaptionWgFrendsysten, xrTableCell12, xrTableCell13, xrTableCell14, xrTableCell16 });
			xrTableRow7.Name = "xrTableRow7";
			xrTableRow7.Weight = 1D;
			// 
			// xrTableCellCaptionWgFrendsysten
			// 
			xrTableCellCaptionWgFrendsysten.Borders = BorderSide.Left | BorderSide.Top | BorderSide.Bottom;
			xrTableCellCaptionWgFrendsysten.Multiline = true;
			xrTableCellCaptionWgFrendsysten.Name = "xrTableCellCaptionWgFrendsysten";
			xrTableCellCaptionWgFrendsysten.StylePriority.UseBorders = false;
			xrTableCellCaptionWgFrendsysten.Text = "Wirtschaftsgüter\r\nFremdsystem";
			xrTableCellCaptionWgFrendsysten.Weight = 0.5285095329553088D;
			// 
			// xrTableCell12
			// 
			xrTableCell12.Borders = BorderSide.Top | BorderSide.Bottom;
			xrTableCell12.Multiline = true;
			xrTableCell12.Name = "xrTableCell12";
			xrTableCell12.StylePriority.UseBorders = false;
			xrTableCell12.Text = "Wirtschaftsgüter \r\nDORRINEX";
			xrTableCell12.Weight = 0.5207315405378858D;
			// 
			// xrTableCell13
			// 
			xrTableCell13.Borders = BorderSide.Top | BorderSide.Bottom;
			xrTableCell13.Multiline = true;
			xrTableCell13.Name = "xrTableCell13";
			xrTableCell13.StylePriority.UseBorders = false;
			xrTableCell13.Text = "Differenz übernommene\r\nWirtschaftsgüter";
			xrTableCell13.Weight = 0.7469768384078084D;
			// 
			// xrTableCell14
			// 
			xrTableCell14.Borders = BorderSide.Top | BorderSide.Bottom;
			xrTableCell14.Multiline = true;
			xrTableCell14.Name = "xrTableCell14";
			xrTableCell14.StylePriority.UseBorders = false;
			xrTableCell14.Text = "Fehlerhafte\r\nWirtschaftsgüter";
			xrTableCell14.Weight = 0.6287937976444802D;
			// 
			// xrTableCell16
			// 
			xrTableCell16.Borders = BorderSide.Top | BorderSide.Right | BorderSide.Bottom;
			xrTableCell16.Name = "xrTableCell16";
			xrTableCell16.StylePriority.UseBorders = false;
			xrTableCell16.Text = "Wirtschaftsgüter mit Hinweis";
			xrTableCell16.Weight = 0.5603111640561709D;
			// 
			// DetailReportAfAVarianten
			// 
			DetailReportAfAVarianten.Bands.AddRange(new Band[] { DetailAfAVarianten, ReportHeaderAfAVarianten });
			DetailReportAfAVarianten.DataSource = bindingSourceVariante;
			DetailReportAfAVarianten.Level = 1;
			DetailReportAfAVarianten.Name = "DetailReportAfAVarianten";
			DetailReportAfAVarianten.ReportPrintOptions.PrintOnEmptyDataSource = false;
			// 
			// DetailAfAVarianten
			// 
			DetailAfAVarianten.Controls.AddRange(new XRControl[] { xrTable5 });
			DetailAfAVarianten.HeightF = 25F;
			DetailAfAVarianten.Name = "DetailAfAVarianten";
			// 
			// xrTable5
			// 
			xrTable5.BackColor = Color.White;
			xrTable5.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTable5.LocationFloat = new PointFloat(0F, 0F);
			xrTable5.Name = "xrTable5";
			xrTable5.Rows.AddRange(new XRTableRow[] { xrTableRow13 });
			xrTable5.SizeF = new SizeF(900F, 25F);
			xrTable5.StylePriority.UseBackColor = false;
			xrTable5.StylePriority.UseFont = false;
			xrTable5.StylePriority.UseTextAlignment = false;
			xrTable5.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrTableRow13
			// 
			xrTableRow13.Cells.AddRange(new XRTableCell[] { xrTableCell27, xrTableCell29, xrTableCell31, xrTableCell35 });
			xrTableRow13.Name = "xrTableRow13";
			xrTableRow13.Weight = 1D;
			// 
			// xrTableCell27
			// 
			xrTableCell27.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "DorrinexNumber") });
			xrTableCell27.Name = "xrTableCell27";
			xrTableCell27.StylePriority.UseTextAlignment = false;
			xrTableCell27.TextAlignment = TextAlignment.MiddleRight;
			xrTableCell27.Weight = 0.7083331298828126D;
			// 
			// xrTableCell29
			// 
			xrTableCell29.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "DorrinexName") });
			xrTableCell29.Name = "xrTableCell29";
			xrTableCell29.Weight = 5.158626098632812D;
			// 
			// xrTableCell31
			// 
			xrTableCell31.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Erinnerungswert") });
			xrTableCell31.Name = "xrTableCell31";
			xrTableCell31.StylePriority.UseTextAlignment = false;
			xrTableCell31.TextAlignment = TextAlignment.MiddleRight;
			xrTableCell31.Weight = 1.1994659423828131D;
			// 
			// xrTableCell35
			// 
			xrTableCell35.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "AfAAusweisString") });
			xrTableCell35.Name = "xrTableCell35";
			xrTableCell35.Weight = 1.9335748291015626D;
			// 
			// ReportHeaderAfAVarianten
			// 
			ReportHeaderAfAVarianten.Controls.AddRange(new XRControl[] { xrTable4 });
			ReportHeaderAfAVarianten.HeightF = 60.41667F;
			ReportHeaderAfAVarianten.Name = "ReportHeaderAfAVarianten";
			// 
			// xrTable4
			// 
			xrTable4.BackColor = SystemColors.Control;
			xrTable4.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTable4.LocationFloat = new PointFloat(0F, 10.41667F);
			xrTable4.Name = "xrTable4";
			xrTable4.Rows.AddRange(new XRTableRow[] { xrTableRow8, xrTableRow11 });
			xrTable4.SizeF = new SizeF(900F, 50F);
			xrTable4.StylePriority.UseBackColor = false;
			xrTable4.StylePriority.UseFont = false;
			xrTable4.StylePriority.UseTextAlignment = false;
			xrTable4.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrTableRow8
			// 
			xrTableRow8.Cells.AddRange(new XRTableCell[] { xrTableCell15 });
			xrTableRow8.Name = "xrTableRow8";
			xrTableRow8.Weight = 1D;
			// 
			// xrTableCell15
			// 
			xrTableCell15.Borders = BorderSide.Left | BorderSide.Top | BorderSide.Right;
			xrTableCell15.Font = CreateFont("Arial", 8F, DXFontStyle.Bold);
			xrTableCell15.Name = "xrTableCell15";
			xrTableCell15.StylePriority.UseBorders = false;
			xrTableCell15.StylePriority.UseFont = false;
			xrTableCell15.Text = "Übernommene AfA-Varianten";
			xrTableCell15.Weight = 9D;
			// 
			// xrTableRow11
			// 
			xrTableRow11.Cells.AddRange(new XRTableCell[] { xrTableCell24, xrTableCell26, xrTableCell28, xrTableCell32 });
			xrTableRow11.Name = "xrTableRow11";
			xrTableRow11.Weight = 1D;
			// 
			// xrTableCell24
			// 
			xrTableCell24.Borders = BorderSide.Left | BorderSide.Bottom;
			xrTableCell24.Name = "xrTableCell24";
			xrTableCell24.StylePriority.UseBorders = false;
			xrTableCell24.StylePriority.UseTextAlignment = false;
			xrTableCell24.Text = "Nummer";
			xrTableCell24.TextAlignment = TextAlignment.MiddleRight;
			xrTableCell24.Weight = 0.7083331298828126D;
			// 
			// xrTableCell26
			// 
			xrTableCell26.Borders = BorderSide.Bottom;
			xrTableCell26.Name = "xrTableCell26";
			xrTableCell26.StylePriority.UseBorders = false;
			xrTableCell26.Text = "Bezeichnung";
			xrTableCell26.Weight = 5.158625488281249D;
			// 
			// xrTableCell28
			// 
			xrTableCell28.Borders = BorderSide.Bottom;
			xrTableCell28.Name = "xrTableCell28";
			xrTableCell28.StylePriority.UseBorders = false;
			xrTableCell28.StylePriority.UseTextAlignment = false;
			xrTableCell28.Text = "Erinnerungswert";
			xrTableCell28.TextAlignment = TextAlignment.MiddleRight;
			xrTableCell28.Weight = 1.1994665527343757D;
			// 
			// xrTableCell32
			// 
			xrTableCell32.Borders = BorderSide.Right | BorderSide.Bottom;
			xrTableCell32.Name = "xrTableCell32";
			xrTableCell32.StylePriority.UseBorders = false;
			xrTableCell32.Text = "AfA-Ausweis";
			xrTableCell32.Weight = 1.9335748291015626D;
			// 
			// bindingSourceVariante
			// 
			bindingSourceVariante.DataSource = typeof(BindAfAVarItem);
			// 
			// DetailReportLetzteAktionen
			// 
			DetailReportLetzteAktionen.Bands.AddRange(new Band[] { DetailLetzteAktionen, ReportHeaderLetzteAktionen });
			DetailReportLetzteAktionen.DataSource = bindingSourceLetzteAktionen;
			DetailReportLetzteAktionen.Level = 2;
			DetailReportLetzteAktionen.Name = "DetailReportLetzteAktionen";
			DetailReportLetzteAktionen.ReportPrintOptions.PrintOnEmptyDataSource = false;
			// 
			// DetailLetzteAktionen
			// 
			DetailLetzteAktionen.Controls.AddRange(new XRControl[] { xrTable7 });
			DetailLetzteAktionen.HeightF = 25F;
			DetailLetzteAktionen.Name = "DetailLetzteAktionen";
			// 
			// xrTable7
			// 
			xrTable7.BackColor = Color.White;
			xrTable7.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTable7.LocationFloat = new PointFloat(0F, 0F);
			xrTable7.Name = "xrTable7";
			xrTable7.Rows.AddRange(new XRTableRow[] { xrTableRow16 });
			xrTable7.SizeF = new SizeF(900F, 25F);
			xrTable7.StylePriority.UseBackColor = false;
			xrTable7.StylePriority.UseFont = false;
			xrTable7.StylePriority.UseTextAlignment = false;
			xrTable7.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrTableRow16
			// 
			xrTableRow16.Cells.AddRange(new XRTableCell[] { xrTableCell42, xrTableCell43, xrTableCell44, xrTableCell45 });
			xrTableRow16.Name = "xrTableRow16";
			xrTableRow16.Weight = 1D;
			// 
			// xrTableCell42
			// 
			xrTableCell42.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Datum", "{0:dd.MM.yyyy}") });
			xrTableCell42.Name = "xrTableCell42";
			xrTableCell42.Weight = 1D;
			// 
			// xrTableCell43
			// 
			xrTableCell43.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Uhrzeit", "{0:HH:mm}") });
			xrTableCell43.Name = "xrTableCell43";
			xrTableCell43.Weight = 1D;
			// 
			// xrTableCell44
			// 
			xrTableCell44.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Aktion") });
			xrTableCell44.Name = "xrTableCell44";
			xrTableCell44.Weight = 5.210296020507812D;
			// 
			// xrTableCell45
			// 
			xrTableCell45.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Benutzer") });
			xrTableCell45.Name = "xrTableCell45";
			xrTableCell45.Weight = 1.7897039794921876D;
			// 
			// ReportHeaderLetzteAktionen
			// 
			ReportHeaderLetzteAktionen.Controls.AddRange(new XRControl[] { xrTable6 });
			ReportHeaderLetzteAktionen.HeightF = 68.75F;
			ReportHeaderLetzteAktionen.Name = "ReportHeaderLetzteAktionen";
			// 
			// xrTable6
			// 
			xrTable6.BackColor = SystemColors.Control;
			xrTable6.Font = CreateFont("Arial", 8F, DXFontStyle.Regular);
			xrTable6.LocationFloat = new PointFloat(0F, 18.75F);
			xrTable6.Name = "xrTable6";
			xrTable6.Rows.AddRange(new XRTableRow[] { xrTableRow14, xrTableRow12 });
			xrTable6.SizeF = new SizeF(900F, 50F);
			xrTable6.StylePriority.UseBackColor = false;
			xrTable6.StylePriority.UseFont = false;
			xrTable6.StylePriority.UseTextAlignment = false;
			xrTable6.TextAlignment = TextAlignment.MiddleLeft;
			// 
			// xrTableRow14
			// 
			xrTableRow14.Cells.AddRange(new XRTableCell[] { xrTableCell40 });
			xrTableRow14.Name = "xrTableRow14";
			xrTableRow14.Weight = 1D;
			// 
			// xrTableCell40
			// 
			xrTableCell40.Borders = BorderSide.Left | BorderSide.Top | BorderSide.Right;
			xrTableCell40.Font = CreateFont("Arial", 8F, DXFontStyle.Bold);
			xrTableCell40.Name = "xrTableCell40";
			xrTableCell40.StylePriority.UseBorders = false;
			xrTableCell40.StylePriority.UseFont = false;
			xrTableCell40.StylePriority.UseTextAlignment = false;
			xrTableCell40.Text = "Letzte Aktionen";
			xrTableCell40.TextAlignment = TextAlignment.MiddleLeft;
			xrTableCell40.Weight = 9D;
			// 
			// xrTableRow12
			// 
			xrTableRow12.Cells.AddRange(new XRTableCell[] { xrTableCell25, xrTableCell37, xrTableCell38, xrTableCell39 });
			xrTableRow12.Name = "xrTableRow12";
			xrTableRow12.Weight = 1D;
			// 
			// xrTableCell25
			// 
			xrTableCell25.Borders = BorderSide.Left | BorderSide.Bottom;
			xrTableCell25.Name = "xrTableCell25";
			xrTableCell25.StylePriority.UseBorders = false;
			xrTableCell25.Text = "Datum";
			xrTableCell25.Weight = 1D;
			// 
			// xrTableCell37
			// 
			xrTableCell37.Borders = BorderSide.Bottom;
			xrTableCell37.Name = "xrTableCell37";
			xrTableCell37.StylePriority.UseBorders = false;
			xrTableCell37.Text = "Uhrzeit";
			xrTableCell37.Weight = 1D;
			// 
			// xrTableCell38
			// 
			xrTableCell38.Borders = BorderSide.Bottom;
			xrTableCell38.Name = "xrTableCell38";
			xrTableCell38.StylePriority.UseBorders = false;
			xrTableCell38.Text = "Aktion";
			xrTableCell38.Weight = 5.210296020507812D;
			// 
			// xrTableCell39
			// 
			xrTableCell39.Borders = BorderSide.Right | BorderSide.Bottom;
			xrTableCell39.Name = "xrTableCell39";
			xrTableCell39.StylePriority.UseBorders = false;
			xrTableCell39.Text = "Benutzer";
			xrTableCell39.Weight = 1.7897039794921876D;
			// 
			// PageFooter
			// 
			PageFooter.Controls.AddRange(new XRControl[] { xrPageInfo1, xrLine1 });
			PageFooter.Name = "PageFooter";
			// 
			// xrLine1
			// 
			xrLine1.LocationFloat = new PointFloat(0F, 9.999974F);
			xrLine1.Name = "xrLine1";
			xrLine1.SizeF = new SizeF(900F, 11.45833F);
			// 
			// bindingSourceLetzteAktionen
			// 
			bindingSourceLetzteAktionen.DataSource = typeof(BindLetzteAktion);
			// 
			// xrPageInfo1
			// 
			xrPageInfo1.Font = CreateFont("Arial", 8.25F, DXFontStyle.Bold);
			xrPageInfo1.LocationFloat = new PointFloat(800F, 21.45831F);
			xrPageInfo1.Name = "xrPageInfo1";
			xrPageInfo1.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
			xrPageInfo1.PageInfo = DevExpress.XtraPrinting.PageInfo.Number;
			xrPageInfo1.SizeF = new SizeF(100F, 23F);
			xrPageInfo1.StylePriority.UseFont = false;
			xrPageInfo1.StylePriority.UseTextAlignment = false;
			xrPageInfo1.TextAlignment = TextAlignment.MiddleRight;
			// 
			// CheckListeReport
			// 
			Bands.AddRange(new Band[] { Detail, TopMargin, BottomMargin, DetailReportWirtschaftsjahre, DetailReportAfAVarianten, DetailReportLetzteAktionen, PageFooter });
			DataSource = bindingSourceWjInfo;
			Font = CreateFont("Times New Roman", 8.25F, DXFontStyle.Regular);
			Landscape = true;
			Margins = new DXMargins(100F, 100F, 151F, 0F);
			Padding = new PaddingInfo(3, 3, 0, 0, 100F);
			PageHeight = 850;
			PageWidth = 1100;
			Version = "13.2";
			((ISupportInitialize)xrTableWirtschaftsjahre).EndInit();
			((ISupportInitialize)xrTableMandant).EndInit();
			((ISupportInitialize)bindingSourceWjInfo).EndInit();
			((ISupportInitialize)xrTable3).EndInit();
			((ISupportInitialize)xrTable1).EndInit();
			((ISupportInitialize)xrTable2).EndInit();
			((ISupportInitialize)xrTable5).EndInit();
			((ISupportInitialize)xrTable4).EndInit();
			((ISupportInitialize)bindingSourceVariante).EndInit();
			((ISupportInitialize)xrTable7).EndInit();
			((ISupportInitialize)xrTable6).EndInit();
			((ISupportInitialize)bindingSourceLetzteAktionen).EndInit();
			((ISupportInitialize)this).EndInit();
		}
	}
}
