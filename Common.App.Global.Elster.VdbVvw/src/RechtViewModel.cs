/*
 * Keeps a list of IVdbVvwRecht entries for a set of clients, loaded through an IRechteDataProvider
 * chosen at construction, and keeps that list in step with the provider and with XML replies. The
 * constructor picks the runtime or design-time provider and loads the list at once, so later
 * methods expect the list to exist. New entries go through AddNew, which appends to the shared
 * list and then saves, and save errors are shown in a message box. UpdateBerechtigungen either
 * reloads from the provider and merges changed fields into the earlier objects, or reads a reply
 * document and updates or creates entries from its Antrag and Vollmachtsdaten elements. The class
 * also reports a data error when any entry has no SteuerId.
 */
namespace Common.App.Global.Elster.VdbVvw
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;
  using System.Xml;
  using System.Xml.Linq;
  using System.Xml.Serialization;
  using Common.Business.Global.Elster.VdbVvw;
  using Common.UI.Global.Elster;
  using Common.UI.Global.Elster.VdbVvw;
  using DevExpress.XtraEditors.DXErrorProvider;
  using Dorrinex.Diagnostics;
  using Dorrinex.Framework.Base;
  using WeldeVia.Definitions;

  /// <summary>
  /// The IDXDataErrorInfo members check the whole list rather than one row, so a single entry
  /// without a SteuerId marks the entire object as having an error.
  /// </summary>
  internal class RechtViewModel : ViewModelBase, IDXDataErrorInfo, IDisposable
  {
    /// <summary>
    /// Shared list that AddNew appends to and that the update methods search by AntragsId or
    /// SteuerId. UpdateBerechtigungen can swap it for a freshly loaded list.
    /// </summary>
    private IList<IVdbVvwRecht> vdbVvwRechteListe;
    /// <summary>
    /// Passed to the provider on every load. Its "mandant" key, when present, limits which clients
    /// the update methods may create new entries for.
    /// </summary>
    private Dictionary<string, string> variablen;
    /// <summary>
    /// Set in the constructor, and set again in UpdateBerechtigungen when that method reloads
    /// through a new RechteDataProvider.
    /// </summary>
    private IRechteDataProvider rechteDataProvider;
    public IList<IVdbVvwRecht> VdbVvwRechteListe
    {
      get
      {
        return vdbVvwRechteListe;
      }
    }

    /// <summary>
    /// Refresh runs last, after the provider is assigned, so the list is filled before any other
    /// member is called.
    /// </summary>
    public RechtViewModel(Dictionary<string, string> variablen)
    {
      this.variablen = variablen;

      if (!IsDesignTime)
      {
        rechteDataProvider = new RechteDataProvider();
      }
      else
      {
        rechteDataProvider = new RechteDesignDataProvider();
      }

      Refresh();
    }

    /// <summary>
    /// Only the "SteuerId" property is checked. If any entry has a null or empty SteuerId, info
    /// gets a critical error that names the property. Other property names leave info untouched.
    /// </summary>
    public void GetPropertyError(string propertyName, ErrorInfo info)
    {
      if (propertyName == "SteuerId")
      {
        if (vdbVvwRechteListe.Any(x => string.IsNullOrEmpty(x.SteuerId)))
        {
          info.ErrorText = string.Format("The '{0}' field cannot be empty", propertyName);
          info.ErrorType = ErrorType.Critical;
        }
      }
    }

    /// <summary>
    /// Runs the SteuerId check against a throwaway ErrorInfo so the property-level text is not
    /// copied out. If that check wrote any text, info gets only the general summary message.
    /// </summary>
    public void GetError(ErrorInfo info)
    {
      ErrorInfo scratch = new ErrorInfo();
      GetPropertyError("SteuerId", scratch);
      if (scratch.ErrorText != "")
      {
        info.ErrorText = "This object has errors";
      }
    }

    public void Dispose()
    {
      this.rechteDataProvider.Dispose();
    }

    /// <summary>
    /// Writes the list to VdbVvwRechteListe.xml in the temp folder. Cast requires every entry to be
    /// a VdbVvwRechtDesign, otherwise it throws InvalidCastException before anything is serialized.
    /// </summary>
    internal void Serialize()
    {
      XmlSerializer serializer = new XmlSerializer(typeof(List<VdbVvwRechtDesign>));
      using (StreamWriter sw = new StreamWriter(Path.GetTempPath() + @"\VdbVvwRechteListe.xml"))
      {
        serializer.Serialize(sw, vdbVvwRechteListe.Cast<VdbVvwRechtDesign>().ToList());
        sw.Close();
      }
    }

    internal int AddNewVdbVvwRechte(IEnumerable<MandantOrKanzlei> mandantenListe)
    {
      // Existing entries count as duplicates when both MandantNr and IsKanzlei match an entry in
      // mandantenListe. The query is lazy, so it is evaluated by Any and again by the provider.
      var rechteFuerMandantenDieBereitsExistieren = this.vdbVvwRechteListe.Where(Recht => mandantenListe.Any(mandant => Recht.MandantNr == mandant.MandantNr && Recht.IsKanzlei == mandant.IsKanzlei));

      // The question is asked only when duplicates exist. Any answer other than No clears the set
      // to null, so the provider receives null. After a No, the provider receives the matching
      // entries.
      if (rechteFuerMandantenDieBereitsExistieren != null &&
          rechteFuerMandantenDieBereitsExistieren.Any() &&
          System.Windows.Forms.MessageBox.Show("Für einen oder mehrere Mandanten wurden bereits Rechte beantragt. Sollen diese Mandanten noch einmal in die Liste eingefügt werden?",
          "Recht bereits vorhanden", MessageBoxButtons.YesNo) != DialogResult.No)
      {
        rechteFuerMandantenDieBereitsExistieren = null;
      }

      var addedRechte = this.rechteDataProvider.AddNewVdbVvwRechte(mandantenListe, rechteFuerMandantenDieBereitsExistieren);

      // Each returned entry is stamped with Version1400 before AddNew, so that version is saved
      // with it.
      foreach (IVdbVvwRecht recht in addedRechte)
      {
        recht.VdbVersion = VDBVersion.Version1400;
        this.AddNew(recht);
      }

      // Messages the provider collected during the add are shown together in one dialog after all
      // entries are saved.
      var systemMessages = this.rechteDataProvider.GetSystemMessages();
      if (systemMessages != null && systemMessages.Count > 0)
      {
        FehlerDialog dialog = new FehlerDialog("Hinweis - Mandanten hinzufügen", systemMessages);
        dialog.ShowDialog();
      }

      // Counts what the provider returned, including entries whose save reported an error code.
      return addedRechte.Count;
    }

    /// <summary>
    /// Follows the same steps as AddNewVdbVvwRechte, except that the new entries are stamped with
    /// Version2024.
    /// </summary>
    internal int AddNewVdbVvwRechteStKto(IEnumerable<MandantOrKanzlei> mandantenListe)
    {
      var rechteFuerMandantenDieBereitsExistieren = this.vdbVvwRechteListe.Where(Recht => mandantenListe.Any(mandant => Recht.MandantNr == mandant.MandantNr && Recht.IsKanzlei == mandant.IsKanzlei));

      if (rechteFuerMandantenDieBereitsExistieren != null &&
          rechteFuerMandantenDieBereitsExistieren.Any() &&
          System.Windows.Forms.MessageBox.Show("Für einen oder mehrere Mandanten wurden bereits Rechte beantragt. Sollen diese Mandanten noch einmal in die Liste eingefügt werden?",
          "Recht bereits vorhanden", MessageBoxButtons.YesNo) != DialogResult.No)
      {
        rechteFuerMandantenDieBereitsExistieren = null;
      }

      var addedRechte = this.rechteDataProvider.AddNewVdbVvwRechte(mandantenListe, rechteFuerMandantenDieBereitsExistieren);

      foreach (IVdbVvwRecht recht in addedRechte)
      {
        recht.VdbVersion = VDBVersion.Version2024;
        this.AddNew(recht);
      }

      var systemMessages = this.rechteDataProvider.GetSystemMessages();
      if (systemMessages != null && systemMessages.Count > 0)
      {
        FehlerDialog dialog = new FehlerDialog("Hinweis - Mandanten hinzufügen", systemMessages);
        dialog.ShowDialog();
      }

      return addedRechte.Count;
    }

    /// <summary>
    /// Replaces the list reference with a fresh load that uses the stored variables, so references
    /// handed out earlier keep pointing at the old list.
    /// </summary>
    internal void Refresh()
    {
      Static.Trace.TraceInformation("RechteViewModel.Refresh()");

      if (this.rechteDataProvider != null)
      {
        this.vdbVvwRechteListe = this.rechteDataProvider.LoadVdbVvwRechte(this.variablen);
      }
    }

    public int DeleteRecht(IVdbVvwRecht vdbVvwRecht)
    {
      return this.rechteDataProvider.DeleteRecht(vdbVvwRecht);
    }

    public int ReorganisiereRecht(IVdbVvwRecht vdbVvwRecht)
    {
      return this.rechteDataProvider.ReorganisiereRecht(vdbVvwRecht);
    }

    /// <summary>
    /// Appends before saving, so an entry whose save fails still stays in the in-memory list.
    /// </summary>
    public int AddNew(IVdbVvwRecht vdbVvwRecht)
    {
      VdbVvwRechteListe.Add(vdbVvwRecht);
      return SaveRecht(vdbVvwRecht);
    }

    /// <summary>
    /// A nonzero provider result is treated as an error code. It is shown to the user and then
    /// returned, and callers in this class throw when it is nonzero.
    /// </summary>
    public int SaveRecht(IVdbVvwRecht vdbVvwRecht)
    {
      var res = this.rechteDataProvider.SaveRecht(vdbVvwRecht);
      if (res != 0)
      {
        System.Windows.Forms.MessageBox.Show("Fehler: " + res.ToString(), "Fehler beim Speichern der Berechtigung");
      }
      return res;
    }

    /// <summary>
    /// With no helper or an empty reply, the method reloads from the provider, but only on a
    /// connection-string connection, and returns null otherwise. With a reply, it returns only the
    /// entries it changed or created.
    /// </summary>
    public List<IVdbVvwRecht> UpdateBerechtigungen(string returnXml, IVdbVvwHelper vdbVvwHelper)
    {
      var changedItems = new List<IVdbVvwRecht>();

      if (vdbVvwHelper == null || String.IsNullOrEmpty(returnXml))
      {
        // Lokale Berechtigungsliste aktualisieren!
        if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.ConnectionString)
        {
          // The provider is replaced before reloading, and the view model's variables are passed,
          // so the reload keeps the same client filter.
          this.rechteDataProvider = new RechteDataProvider();
          Dictionary<String, String> dummyVariablen = new Dictionary<string, string>();
          // The earlier list is kept so that objects already bound elsewhere are updated in place
          // rather than replaced.
          var prevVdbVvwRechteListe = this.vdbVvwRechteListe;

          this.vdbVvwRechteListe = this.rechteDataProvider.LoadVdbVvwRechte(this.variablen);
          // Every reloaded entry is returned as changed, whether or not any of its fields differ.
          changedItems = this.vdbVvwRechteListe.ToList();

          foreach (IVdbVvwRecht itemToUpdate in changedItems)
          {
            // Entries are paired by ItemId. Only Status, AntragsId, LetzterBelegabruf and
            // BearbeitetVon are copied onto the old object, and each differing field is traced.
            IVdbVvwRecht oldItem = prevVdbVvwRechteListe.FirstOrDefault(v => v.ItemId == itemToUpdate.ItemId);
            if (oldItem != null)
            {
              if (itemToUpdate.Status != oldItem.Status)
              {
                Static.Trace.TraceInformation("Status changed for: {0}", oldItem.Ordnungsbegriff);
                oldItem.Status = itemToUpdate.Status;
              }

              if (itemToUpdate.AntragsId != oldItem.AntragsId)
              {
                Static.Trace.TraceInformation("AntragsId changed for: {0}", oldItem.Ordnungsbegriff);
                oldItem.AntragsId = itemToUpdate.AntragsId;
              }

              if (itemToUpdate.LetzterBelegabruf != oldItem.LetzterBelegabruf)
              {
                Static.Trace.TraceInformation("LetzterBelegabruf changed for: {0}", oldItem.Ordnungsbegriff);
                oldItem.LetzterBelegabruf = itemToUpdate.LetzterBelegabruf;
              }
              if (itemToUpdate.BearbeitetVon != oldItem.BearbeitetVon)
              {
                Static.Trace.TraceInformation("BearbeitetVon changed for: {0}", oldItem.Ordnungsbegriff);
                oldItem.BearbeitetVon = itemToUpdate.BearbeitetVon;
              }
            }
            else
            {
              // Reloaded entries with no ItemId match are appended to the earlier list, while the
              // field now points at the reloaded list.
              prevVdbVvwRechteListe.Add(itemToUpdate);     
            }
          }
          return changedItems;
        }
        else
        {
          // Keine Verbindung zur eSchnittstelle
          return null;
        }
      }

      // Antrag elements are handled before Vollmachtsdaten elements, and both write into the same
      // changedItems list.
      using (XmlReader reader = XmlReader.Create(new StringReader(returnXml)))
      {
        var xDoc = XDocument.Load(reader);

        #region Berechtigungsanträge abgleichen
        //// xfinanzamt:Antrag
        this.UpdateAntragStatus(vdbVvwHelper, changedItems, xDoc);
        #endregion

        #region Vollmachtsdaten abgleichen
        //// Vollmachtsdaten
        this.UpdateVollmachtsdatenStatus(vdbVvwHelper, changedItems, xDoc);
        #endregion
      }

      return changedItems;
    }

    /// <summary>
    /// Element names are qualified with the root's namespace, so Antrag elements in any other
    /// namespace are ignored.
    /// </summary>
    private void UpdateAntragStatus(IVdbVvwHelper vdbVvwHelper, List<IVdbVvwRecht> changedItems, XDocument xDoc)
    {
      var ns = xDoc.Root.Name.Namespace;
      var antragsListe = xDoc.Root.Descendants().Where(el => el.Name == ns + "Antrag");

      if (antragsListe == null) { return; }

      foreach (var antrag in antragsListe)
      {
        var antragsId = antrag.Descendants(ns + "AntragsID").FirstOrDefault();
        if (antragsId != null)
        {
          // First throws InvalidOperationException when an Antrag that has an AntragsID lacks an
          // AntragsStatus element.
          var antragsStatus = GetAntragsStatus(antrag.Descendants(ns + "AntragsStatus").First().Value);
          var item = this.vdbVvwRechteListe.FirstOrDefault(v => v.AntragsId == antragsId.Value);
          if (item != null)
          {
            // A reply status of KeinAntrag never overwrites a local entry. A save failure throws,
            // which stops processing of the remaining elements.
            if (antragsStatus != item.Status && antragsStatus != AntragsStatus.KeinAntrag)
            {
              Static.Trace.TraceInformation("Status changed for: {0}", item.Ordnungsbegriff);
              item.Status = antragsStatus;
              if (SaveRecht(item) != 0)
              {
                throw new Exception("Store nicht erfolgreich");
              }

              changedItems.Add(item);
            }
          }
          else if (antragsStatus == AntragsStatus.Offen || antragsStatus == AntragsStatus.Genehmigt)
          {
            //// Status des Antrags ist gültig aber das Recht ist nicht in der lokalen Liste:

            var mandant = default(WeldeVia.Definitions.IMandant);
            // The xsi prefix is resolved from the namespaces in scope for the Antrag element,
            // including declarations on its ancestors.
            var xsi = antrag.GetNamespaceOfPrefix("xsi") ?? XNamespace.Get(System.Xml.Schema.XmlSchema.InstanceNamespace);
            // Requests typed as DateninhaberAntragCType are only traced and skipped.
            if (antrag.Attribute(xsi + "type").Value == "DateninhaberAntragCType")
            {
              // DateninhaberAntrag!!
              Static.Trace.TraceInformation("DateninhaberAntrag in Rechteliste!");
              continue;
            }

            var steuerId = antrag.Descendants(ns + "DateninhaberIdNr").First().Value;
            var ordnungsbegriff = antrag.Descendants(ns + "DateninhaberOrdnungsbegriff").FirstOrDefault();
            if (ordnungsbegriff != null)
            {
              // The client number is the run of leading digits, for example "1234/56" gives "1234"
              // and then 1234. "A12" gives an empty string, and a digit run beyond the uint range
              // makes uint.Parse throw OverflowException.
              var mandantNr = new string(ordnungsbegriff.Value.TakeWhile(c => char.IsDigit(c)).ToArray());
              if (!string.IsNullOrEmpty(mandantNr))
              {
                // Each lookup is tried with false first and repeated with true only on a
                // connection-string connection. Lookup by SteuerId is the fallback when the number
                // gives no client.
                mandant = vdbVvwHelper.GetMandantByNr(uint.Parse(mandantNr), steuerId, false);
                if (mandant == null && ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.ConnectionString)
                {
                  mandant = vdbVvwHelper.GetMandantByNr(uint.Parse(mandantNr), steuerId, true);
                }
              }
            }

            if (mandant == null)
            {
              mandant = vdbVvwHelper.GetMandantBySteuerId(steuerId, false);
              if (mandant == null && ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.ConnectionString)
              {
                mandant = vdbVvwHelper.GetMandantBySteuerId(steuerId, true);
              }
            }

            if (mandant != null)
            {
              string mandantValue;
              // With no "mandant" variable any client is accepted. Otherwise only the client with
              // that number is accepted, for example "42" admits only MandantNr 42.
              if (!this.variablen.TryGetValue("mandant", out mandantValue) || mandant.MandantNr == uint.Parse(mandantValue))
              {
                Static.Trace.TraceInformation("AddNew for: {0}", mandant.MandantNr);

                // Neues Recht anlegen (Mandant wurde per Buchung angelegt)
                item = this.rechteDataProvider.AddNewRecht();
                if (item != null)
                {
                  var antragsDatum = antrag.Descendants(ns + "AntragsDatum").FirstOrDefault();
                  item.Status = antragsStatus;
                  item.Antragsdatum = XmlConvert.ToDateTime(antragsDatum.Value, XmlDateTimeSerializationMode.Unspecified);
                  item.SteuerId = steuerId;
                  item.MandantNr = mandant.MandantNr;
                  item.AntragsId = antragsId.Value;
                  item.CertGuid = vdbVvwHelper.Certificate.Id;
                  item.IsKanzlei = mandant.IsKanzlei();

                  // AddNew appends to the shared list, so later Antrag or Vollmachtsdaten elements
                  // with the same id or SteuerId find this new entry instead of creating another
                  // one.
                  if (this.AddNew(item) != 0)
                  {
                    throw new Exception("Store nicht erfolgreich");
                  }

                  changedItems.Add(item);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Vollmachtsdaten without a VollmachtsID are ignored, and those without a DateninhaberIdNr are
    /// traced with the grantor's name and skipped.
    /// </summary>
    private void UpdateVollmachtsdatenStatus(IVdbVvwHelper vdbVvwHelper, List<IVdbVvwRecht> changedItems, XDocument xDoc)
    {
      var ns = xDoc.Root.Name.Namespace;
      var vollmachtListe = xDoc.Root.Descendants().Where(el => el.Name == ns + "Vollmachtsdaten");

      if (vollmachtListe == null) { return; }

      foreach (var vollmacht in vollmachtListe)
      {
        var vollmachtsId = vollmacht.Descendants(ns + "VollmachtsID").FirstOrDefault();
        if (vollmachtsId != null)
        {
          var steuerid = vollmacht.Descendants(ns + "DateninhaberIdNr")?.FirstOrDefault();
          if (steuerid == null)
          {
            Static.Trace.TraceInformation("Vollmacht für '{0}' ohne SteuerId!", vollmacht?.Element(ns + "Vollmachtgeber")?.Element(ns + "Name")?.Value);
            continue;
          }

          var status = vollmacht.Descendants(ns + "Status")?.FirstOrDefault();

          // Matching by VollmachtsID against AntragsId comes first, and the first entry with the
          // same SteuerId is the fallback.
          var item = this.vdbVvwRechteListe.FirstOrDefault(v => v.AntragsId == vollmachtsId.Value) ?? this.vdbVvwRechteListe.FirstOrDefault(v => v.SteuerId == steuerid.Value);
          if (item != null)
          {
            // Unlike the Antrag path, a mapped KeinAntrag is written here whenever it differs from
            // the current status. A missing Status element throws inside the mapping.
            var vollmachtsStatus = this.MapVDBVollmachtStatus(status);
            if (vollmachtsStatus != item.Status)
            {
              Static.Trace.TraceInformation("Status changed for: {0} to {1}", item.Ordnungsbegriff, vollmachtsStatus.ToString());
              item.Status = vollmachtsStatus;
              if (SaveRecht(item) != 0)
              {
                throw new Exception("Store nicht erfolgreich");
              }

              changedItems.Add(item);
            }
          }
          else
          {
            //// Random gibt es noch keinen Eintrag auf dem Rechner!
            var mandant = vdbVvwHelper.GetMandantBySteuerId(steuerid.Value, false);
            if (mandant == null && ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.ConnectionString)
            {
              mandant = vdbVvwHelper.GetMandantBySteuerId(steuerid.Value, true);
            }

            if (mandant != null)
            {
              string mandantValue;
              // Uses the same client filter as the Antrag path before a new entry is created.
              if (!this.variablen.TryGetValue("mandant", out mandantValue) || mandant.MandantNr == uint.Parse(mandantValue))
              {
                Static.Trace.TraceInformation("AddNew for: {0}", mandant.MandantNr);

                // Neues Recht anlegen (Mandant wurde per Buchung angelegt)
                item = this.rechteDataProvider.AddNewRecht();
                if (item != null)
                {
                  item.Status = this.MapVDBVollmachtStatus(status);
                  item.SteuerId = steuerid.Value;
                  item.MandantNr = mandant.MandantNr;
                  item.AntragsId = vollmachtsId.Value;
                  item.IsKanzlei = mandant.IsKanzlei();

                  if (this.AddNew(item) != 0)
                  {
                    throw new Exception("Store nicht erfolgreich");
                  }

                  changedItems.Add(item);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "Aktiv" maps to KeinAntrag while "aktiv" maps to
    /// Genehmigt. Both stornierung values map to Storniert.
    /// </summary>
    private AntragsStatus MapVDBVollmachtStatus(XElement status)
    {
      if (status == null) { throw new ArgumentNullException(); }

      switch (status.Value)
      {
        case "aktiv":
          return AntragsStatus.Genehmigt;
        case "storniert":
        case "in Stornierung":
          return AntragsStatus.Storniert;
        case "gesperrt":
          return AntragsStatus.Abgelaufen;
        default:
          return AntragsStatus.KeinAntrag;
      }
    }

    public IList<string> GetMessages()
    {
      return this.rechteDataProvider.GetSystemMessages();
    }

    /// <summary>
    /// Lower-cases the input before matching, so "Genehmigt" and "GENEHMIGT" both give Genehmigt.
    /// Any unlisted value stays KeinAntrag.
    /// </summary>
    private static AntragsStatus GetAntragsStatus(string antragsStatus)
    {
      AntragsStatus memberAntragsStatus = AntragsStatus.KeinAntrag;

      switch (antragsStatus.ToLower())
      {
        case "offen":
          memberAntragsStatus = AntragsStatus.Offen;
          break;
        case "ignoriert":
          memberAntragsStatus = AntragsStatus.Ignoriert;
          break;
        case "abgelaufen":
          memberAntragsStatus = AntragsStatus.Abgelaufen;
          break;
        case "abgelehnt":
          memberAntragsStatus = AntragsStatus.Abgelehnt;
          break;
        case "genehmigt":
          memberAntragsStatus = AntragsStatus.Genehmigt;
          break;
        case "storniert":
          memberAntragsStatus = AntragsStatus.Storniert;
          break;
        case "veraltet":
          memberAntragsStatus = AntragsStatus.Veraltet;
          break;
        case "widerrufen":
          memberAntragsStatus = AntragsStatus.Widerrufen;
          break;
      }

      return memberAntragsStatus;
    }
  }
}
