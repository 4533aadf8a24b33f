/*
 * Manages the connection's inventories. It enumerates them from the native inventory management
 * object and reads or writes the generated-password flag of the default inventory. The write runs
 * inside a native transaction on that inventory: begin with the inventory's current transaction
 * flags, set the flag, then commit. Dispose releases both held native pointers,
 * m_pTInventurVerwaltung and m_pTAnlWj, and nulls them before the base is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Dorrinex.BusinessModel.Anl.AnlConnect;

using static Dorrinex.Cli.Anl.AnlCore;

// automatic warning suppression for generated code
#pragma warning disable 1591

namespace Dorrinex.Cli.Anl{
unsafe internal partial class CliAnlInventurVerwaltung : CliAnlConnectionObject, IAnlInventurVerwaltung
{
  private IAnlInventur _defaultInventur;
  protected override void Dispose(Boolean disposing)
  {
    if (disposing) {
      try {

        DisposeCachedPointers();

      } finally {

        base.Dispose(true);
      }
    } else {
      try {

        FreeCachedPointers();

      } finally {

        base.Dispose(false);
      }
    }
  }


  void DisposeCachedPointers()
  {
    FreeCachedPointers();
  }


  unsafe void FreeCachedPointers()
  {
    ANL.TAnlInventurVerwaltung* pInventurVerwaltung = m_pTInventurVerwaltung;
    if (null != pInventurVerwaltung) {
      CORE_Object_Release((TObject*)pInventurVerwaltung);
    }
    m_pTInventurVerwaltung = null;

    ANL.TAnlWj* pAnlWj = m_pTAnlWj;
    if (null != pAnlWj) {
      CORE_Object_Release((TObject*)pAnlWj);
    }
    m_pTAnlWj = null;
  }


  public unsafe virtual void SetInventurFilePasswordIsGenerated(Boolean isGenerated)
  {
    ANL.TAnlInventur* pTInventur = ((CliAnlInventur)DefaultInventur).GetTAnlInventur();
    // The transaction is opened with the flags the inventory already reports, and a nonzero return
    // skips straight to the exception in the else branch.
    Int32 iErrorCode = CORE_AnlObject_BeginTransactionU((ANL.TAnlObject*)pTInventur, CORE_AnlObject_GetTransactionFlagsU((ANL.TAnlObject*)pTInventur));
    if( iErrorCode == 0)
    {
      iErrorCode = CORE_AnlInventur_SetPasswordIsGeneratedU(pTInventur, isGenerated);
      if( iErrorCode != 0)
      {
        throw new AnlConnectException("Fehler beim setzen des Passworts", iErrorCode);
      }
      // Commit is reached only when the setter returned 0; a failing setter throws first.
      CORE_AnlObject_CommitU((ANL.TAnlObject*)pTInventur);
      GC.KeepAlive(this);
    }
    else
    {
      throw new AnlConnectException("Defaultinventur konnte nicht in Transaktion gesetzt werden", iErrorCode);
    }
  }

  public unsafe virtual Boolean IsInventurFilePasswordGenerated
  {
    get {
      // This read needs no transaction and goes directly to the default inventory's native object.
      Boolean result = CORE_AnlInventur_IsPasswordGeneratedU(((CliAnlInventur)DefaultInventur).GetTAnlInventur());
      GC.KeepAlive(this);
      return result;
    }
  }

  unsafe System.Collections.IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }



  public unsafe virtual IEnumerator<IAnlInventur> GetEnumerator()
  {
    // Each call creates a fresh enumerator over the current native pointer, so enumerations run
    // independently of each other.
    return new CliAnlInventurverwaltungEnumerator(m_Connection, m_pTInventurVerwaltung);
  }



  #region "Privates/Internals"
  private ANL.TAnlWj* m_pTAnlWj;
  /// <summary>
  /// Both pointers are released and nulled in FreeCachedPointers.
  /// </summary>
  private ANL.TAnlInventurVerwaltung* m_pTInventurVerwaltung;
    #endregion

}
} // namespace Dorrinex.Cli.Anl

#pragma warning restore 1591
