/*
 * Applies a chosen status to each selected authorization record, saves each one through the view
 * model, refreshes the grid binding and then shows any messages the view model holds in an error
 * dialog. ChangeStatus handles the approval status and ChangeStktoStatus handles the tax-return
 * status. A toolbar handler runs a document fetch while the control is disabled. Dispose releases
 * the designer components before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Dorrinex.Resources.ImageCollections;
using Dorrinex.Windows.DX;
using Common.UI.Global.Elster;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

using Dorrinex.Framework.Base;

namespace Common.App.Global.Elster.VdbVvw
{
    public partial class VdbVvwControl : XtraUserControl, ISupportControlNotification
    {
        protected internal void ChangeStatus(IEnumerable<IVdbVvwRecht> antraege, AntragsStatus status)
        {
            foreach (IVdbVvwRecht item in antraege)
            {
                item.Status = status;
                // Only authorized representatives keep Offen; any other person type set to Offen
                // is saved as Genehmigt straight away.
                if (item.AuthorisationPersonType != MandantenType.Authorisiertervertreter && status == AntragsStatus.Offen)
                {
                    item.Status = AntragsStatus.Genehmigt;
                }
                //Falls eine Berechtigung manuell auf beantragt gesetzt wird, sosetzen wir hier das Antragsdatum
                if (status == AntragsStatus.Beantragt)
                {
                    item.Antragsdatum = DateTime.Now;
                }
                // Messages are read once after the whole loop, so a single dialog covers all saved
                // records.
                _viewModel.SaveRecht(item);
            }
            // false means only values changed, not the list's schema, so the grid rereads the
            // altered records.
            bindingSource1.ResetBindings(false);

            IList<string> messages = _viewModel.GetMessages();
            if (messages != null && messages.Count > 0)
            {
                using (FehlerDialog dlg = new FehlerDialog("VVW Vollmachtsstatus speichern", messages))
                {
                    dlg.ShowDialog(this);
                }
            }
        }

        protected internal void ChangeStktoStatus(IEnumerable<IVdbVvwRecht> antraege, TaxReturnStatus status)
        {
            foreach (IVdbVvwRecht item in antraege)
            {
                // Unlike ChangeStatus, there is no person-type rule here and the approval status
                // is left untouched.
                item.AuthorisationOverviewPrefilled_tax_return_status = status;
                //Falls eine Berechtigung manuell auf beantragt gesetzt wird, sosetzen wir hier das Antragsdatum
                if (status == TaxReturnStatus.Beantragt)
                {
                    item.Antragsdatum = DateTime.Now;
                }
                _viewModel.SaveRecht(item);
            }
            bindingSource1.ResetBindings(false);

            IList<string> messages = _viewModel.GetMessages();
            if (messages != null && messages.Count > 0)
            {
                using (FehlerDialog dlg = new FehlerDialog("VVW Vollmachtsstauts StKto speichern", messages))
                {
                    dlg.ShowDialog(this);
                }
            }
        }

        private void BarButtonItemBelegabruf_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Static.Trace.TraceInformation("Divaabruf - Start");
                // Disabling the control blocks further clicks while the fetch runs, and the
                // finally block re-enables it even if the fetch throws.
                Enabled = false;
                DivaAbrufHelper abrufhelper = new DivaAbrufHelper();
                abrufhelper.GetDivaDaten();
                Static.Trace.TraceInformation("Divaabruf - Ende");
            }
            finally
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, managed objects such as the components container are not
            // touched.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
