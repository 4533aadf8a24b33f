/*
 * Builds a printable report page that embeds a given Windows Forms control in the detail band and
 * fills the header and footer margins. The constructor runs the designer setup first and then
 * writes into the controls it created. It sets the date, fills the footer office stamp from the
 * resource library, fills the header address from the current client, and loads an optional logo
 * from disk. The stamp and the logo follow mandantNummer, while the header follows whichever
 * client is current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dorrinex.Business.Global.Base;
using WeldeVia.Definitions;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    public class Report : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// The table control is placed at the top left of the detail band at its current size, so
        /// size it before building the report.
        /// </summary>
        public Report(Control tableControl, int mandantNummer)
        {
            // Must run first, because it creates the bands and labels that every later step writes
            // into.
            InitializeComponent();

            // Size is a struct, so the container keeps the size the control has at this moment.
            this.AddWinControl(tableControl, new Point(0, 0), tableControl.Size);

            // The custom format gives a fixed day.month.year layout with dots.
            lblDate.Text = DateTime.Now.ToString("dd.MM.yyyy");
            // Cleared first so the designer placeholder never prints when no office stamp is
            // found.
            lblKanzleiText.Text = "";

            // When no library connection is returned, the whole stamp block is skipped and the
            // footer label stays empty.
            IBOLibrary libResource = ResourceConnection.ConnectToLibrary();
            if (libResource != null)
            {
                using (libResource)
                {
                    // A null context skips the lookup, but the outer using still releases the
                    // library.
                    IContext ctxResource = libResource.Lock();
                    if (ctxResource != null)
                    {
                        // mandantNummer must not be negative, because Convert.ToUInt32 throws
                        // OverflowException for negative values and nothing here catches it.
                        using (ctxResource)
                        {
                            // The client is opened while the library context is locked. The using
                            // blocks release client, context and library in reverse order.
                            WeldeVia.Definitions.IMandant mandantResource = libResource.GetMandant(Convert.ToUInt32(mandantNummer), true);
                            // The opened client is not read inside this block; whether it opened
                            // only decides if the stamp is looked up.
                            if (mandantResource != null)
                            {
                                using (mandantResource)
                                {
                                    KanzleistempelItem stempel = libResource.KanzleistempelContainer.GetStempel(KanzleistempelProjektEnum.Anl, Convert.ToUInt32(mandantNummer));

                                    if (stempel != null)
                                    {
                                        // Empty stamp fields still add their line breaks. For
                                        // example, Name1 "A", Name2 "", Strasse "B", PLZ "1" and
                                        // Ort "C" give "A", an empty line, "B" and "1 C".
                                        lblKanzleiText.Text = stempel.Name1;
                                        lblKanzleiText.Text += Environment.NewLine + stempel.Name2;
                                        lblKanzleiText.Text += Environment.NewLine + stempel.Strasse;
                                        lblKanzleiText.Text += Environment.NewLine + stempel.PLZ;
                                        // Postcode and town share the last line of the stamp.
                                        lblKanzleiText.Text += " " + stempel.Ort;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The out value is read only when the call returns 0.
            Dorrinex.Business.Global.Base.IMandant mandant = null;
            // The address comes from the current client, not from mandantNummer. On a nonzero
            // result the label keeps its designer text.
            if (MandantFactory.GetCurrentMandant(out mandant) == 0)
            {
                // Replaces the designer placeholder so the address lines are not appended to it.
                lblMandant.Text = string.Empty;
                // Only one name line is printed. The short name wins over the full name.
                if (mandant.Firma.KurzName.Length > 0)
                {
                    lblMandant.Text += mandant.Firma.KurzName + Environment.NewLine;
                }
                else if (mandant.Firma.Name.Length > 0)
                {
                    lblMandant.Text += mandant.Firma.Name + Environment.NewLine;
                }
                // Unlike the stamp, empty address fields are skipped, so no blank lines appear.
                // With no street, Plz "12345" and an empty Ort, the label reads the name, then
                // "12345", then "Mandant 7".
                if (mandant.Firma.Adresse.Strasse.Length > 0)
                {
                    lblMandant.Text += mandant.Firma.Adresse.Strasse + Environment.NewLine;
                }
                // The town is printed only together with a postcode.
                if (mandant.Firma.Adresse.Plz.Length > 0)
                {
                    lblMandant.Text += mandant.Firma.Adresse.Plz;
                    if (mandant.Firma.Adresse.Ort.Length > 0)
                    {
                        lblMandant.Text += " " + mandant.Firma.Adresse.Ort;
                    }
                    lblMandant.Text += Environment.NewLine;
                }
                // The client number is always the last line.
                lblMandant.Text += ("Mandant " + mandant.Nr.ToString());
            }

            
            //Firmenlogo in Abhängigkeit vom Mandanten einlesen und eintragen
            try
            {
                // The logo is taken from a folder named after the client number under the startup
                // path. Only the first file enumerated is used, and enumeration order is not
                // specified.
                string path =  Path.Combine(Application.StartupPath, "firmenlogo", mandantNummer.ToString());
                // A missing folder only means that no logo is printed.
                if (Directory.Exists(path))
                {
                    foreach (string logoPath in Directory.EnumerateFiles(path))
                    {
                        // If the first file is not a readable image, FromFile throws, the empty
                        // catch swallows it, and no later file is tried, so the page has no logo.
                        // Image.FromFile also keeps the file open for as long as the image lives.
                        var newImage = Image.FromFile(logoPath);
                        xrPictureBoxFirmenLogo.Image = newImage;
                        // Leaves the loop after the first file, so any other files in the folder
                        // are ignored.
                        break;
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// A WinControlContainer lets a Windows Forms control be rendered inside the report's
        /// detail band.
        /// </summary>
        private void AddWinControl(System.Windows.Forms.Control wrappedControl,
            System.Drawing.Point location, System.Drawing.Size controlSize)
        {
            // Instantiate an XRControl-based container.
            DevExpress.XtraReports.UI.WinControlContainer container =
                new DevExpress.XtraReports.UI.WinControlContainer();
            // Specify the container's size and location.
            container.Location = location;
            container.Size = controlSize;
            // Specify the Windows Forms control that is embedded within this container. 
            container.WinControl = wrappedControl;
            // Add the container to a report's details band.
            this.Detail.Controls.Add(container);
        }

        protected override void Dispose(bool disposing)
        {
            // Only a call with disposing set releases the component container; otherwise control
            // goes straight to the base.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The only band that AddWinControl fills; the two margin bands hold the header and footer
        /// controls.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRLabel lblTitle2;
        private DevExpress.XtraReports.UI.XRLabel lblTitle;
        /// <summary>
        /// Placed in the bottom margin, where its format prints the current page and the total page
        /// count.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.XRLabel lblDate;
        private DevExpress.XtraReports.UI.XRLabel lblMandant;
        private DevExpress.XtraReports.UI.XRLabel lblKanzleiText;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBoxFirmenLogo;
        private DevExpress.XtraReports.UI.XRControlStyle xrControlStyle1;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBoxDorrinex;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Report));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.lblMandant = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDate = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTitle2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.lblKanzleiText = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.xrPictureBoxFirmenLogo = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrControlStyle1 = new DevExpress.XtraReports.UI.XRControlStyle();
            this.xrPictureBoxDorrinex = new DevExpress.XtraReports.UI.XRPictureBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            this.Detail.HeightF = 192.7083F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblMandant,
            this.lblDate,
            this.lblTitle2,
            this.lblTitle});
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblMandant
            // 
            this.lblMandant.LocationFloat = new DevExpress.Utils.PointFloat(10.00001F, 10.00001F);
            this.lblMandant.Multiline = true;
            this.lblMandant.Name = "lblMandant";
            this.lblMandant.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.lblMandant.SizeF = new System.Drawing.SizeF(190.625F,79.99998F);
            this.lblMandant.StylePriority.UseTextAlignment = false;
            this.lblMandant.Text = "lblMandantText";
            this.lblMandant.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // lblDate
            // 
            this.lblDate.LocationFloat = new DevExpress.Utils.PointFloat(550F, 66.99999F);
            this.lblDate.Name = "lblDate";
            this.lblDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.lblDate.SizeF = new System.Drawing.SizeF(100F, 23F);
            this.lblDate.StylePriority.UseTextAlignment = false;
            this.lblDate.Text = "lblDate";
            this.lblDate.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // lblTitle2
            // 
            this.lblTitle2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitle2.LocationFloat = new DevExpress.Utils.PointFloat(243.3333F, 56.58334F);
            this.lblTitle2.Name = "lblTitle2";
            this.lblTitle2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.lblTitle2.SizeF = new System.Drawing.SizeF(169.7917F, 23F);
            this.lblTitle2.StylePriority.UseFont = false;
            this.lblTitle2.Text = "Anlagenbuchhaltung";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Times New Roman", 15F, System.Drawing.FontStyle.Bold);
            this.lblTitle.LocationFloat = new DevExpress.Utils.PointFloat(219.7917F, 22.41667F);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.lblTitle.SizeF = new System.Drawing.SizeF(208.3333F, 27.16667F);
            this.lblTitle.StylePriority.UseFont = false;
            this.lblTitle.Text = "Programmverbindung";
            // 
            // BottomMargin
            // 
            this.BottomMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictureBoxFirmenLogo,
            this.xrPictureBoxDorrinex,
            this.lblKanzleiText,
            this.xrPageInfo1});
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblKanzleiText
            // 
            this.lblKanzleiText.LocationFloat = new DevExpress.Utils.PointFloat(10.00002F, 10.00004F);
            this.lblKanzleiText.Multiline = true;
            this.lblKanzleiText.Name = "lblKanzleiText";
            this.lblKanzleiText.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.lblKanzleiText.SizeF = new System.Drawing.SizeF(190.625F,79.99998F);
            this.lblKanzleiText.StylePriority.UseTextAlignment = false;
            this.lblKanzleiText.Text = "lblKanzleiText";
            this.lblKanzleiText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrPageInfo1
            // 
            this.xrPageInfo1.Format = "Seite {0} von {1}";
            this.xrPageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(550F, 10.00004F);
            this.xrPageInfo1.Name = "xrPageInfo1";
            this.xrPageInfo1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrPageInfo1.SizeF = new System.Drawing.SizeF(100F, 23F);
            this.xrPageInfo1.StylePriority.UseTextAlignment = false;
            this.xrPageInfo1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // xrPictureBoxFirmenLogo
            // 
            this.xrPictureBoxFirmenLogo.LocationFloat = new DevExpress.Utils.PointFloat(200.625F, 10.00004F);
            this.xrPictureBoxFirmenLogo.Name = "xrPictureBoxFirmenLogo";
            this.xrPictureBoxFirmenLogo.SizeF = new System.Drawing.SizeF(184.375F, 54.99998F);
            this.xrPictureBoxFirmenLogo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.Squeeze;
            // 
            // xrControlStyle1
            // 
            this.xrControlStyle1.ForeColor = System.Drawing.Color.Black;
            this.xrControlStyle1.Name = "xrControlStyle1";
            this.xrControlStyle1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // xrPictureBoxDorrinex
            // 

            this.xrPictureBoxDorrinex.Image = ((System.Drawing.Image)(resources.GetObject("xrPictureBoxDorrinex.Image")));
            this.xrPictureBoxDorrinex.LocationFloat = new DevExpress.Utils.PointFloat(538.5417F, 39.08333F);
            this.xrPictureBoxDorrinex.Name = "xrPictureBoxDorrinex";
            this.xrPictureBoxDorrinex.SizeF = new System.Drawing.SizeF(111.4583F, 20.91668F);
            this.xrPictureBoxDorrinex.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;

            // 
            // Report
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.xrControlStyle1});
            this.Version = "12.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
