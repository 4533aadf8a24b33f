/*
 * Wraps an ImportProtokoll, passing MandantNummer and MandantBezeichnung through and exposing its
 * changed asset numbers as BindGeneratedAssetNumberItem wrappers.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Convert.Protokoll;

namespace Common.App.Anl.ImportTool.Model.Protokoll {
  public class BindImportProtokoll {
    private ImportProtokoll protokoll;

    public BindImportProtokoll(ImportProtokoll protokoll) {
      this.protokoll = protokoll;
    }

    public IEnumerable<BindGeneratedAssetNumberItem> GeneratedAssetNumbers =>
      protokoll.GetChangedAssetNumbers().Select(number => new BindGeneratedAssetNumberItem(number));

    /// <summary>
    /// These items come from TraceHelper, not from the wrapped protokoll. Both sequences are lazy,
    /// so each enumeration creates new wrappers.
    /// </summary>
    public IEnumerable<BindProtokollItem> ProtokollItems =>
      TraceHelper.GetProtokollItems().Select(item => new BindProtokollItem(item));

    public uint MandantNummer => protokoll.MandantNummer;

    public string MandantBezeichnung => protokoll.MandantBezeichnung;
  }
}
