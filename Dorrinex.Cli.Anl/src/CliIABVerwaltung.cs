/*
 * Wraps a native collection of investment deduction amounts for enumeration. Unlike the
 * reference-counted wrappers, this one owns its native object outright. Disposal destroys the
 * object and frees its memory instead of releasing a reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Dorrinex.BusinessModel.Anl.AnlConnect;

using static Dorrinex.Cli.Anl.AnlCore;

// automatic warning suppression for generated code
#pragma warning disable 1591

namespace Dorrinex.Cli.Anl{
unsafe public class CliIABVerwaltung : CliAnlConnectionObject, IIabVerwaltung
{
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
    // The destructor runs first and CORE_Delete then frees the block. The field is nulled
    // afterwards, so a repeated call does nothing.
    ANL.AnlInvestitionsabzugsbetragVerwaltungUncached* pIabVerwaltung = m_pIabVerwaltung;
    if (null != pIabVerwaltung) {
      CORE_IabVerwaltung_Destruct(pIabVerwaltung);
      CORE_Delete((void*)pIabVerwaltung, 36u);
    }
    m_pIabVerwaltung = null;
  }


  unsafe System.Collections.IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }



  public unsafe virtual IEnumerator<IIab> GetEnumerator()
  {
    // The enumerator is handed the raw pointer without a reference of its own, so it must not be
    // used after this object is disposed.
    return new CliIabEnumerator(m_pIabVerwaltung, m_Connection);
  }


  #region "Privates/Internals"
  private TAnlProjectImp* m_pTAnlProject;
  private ANL.AnlInvestitionsabzugsbetragVerwaltungUncached* m_pIabVerwaltung;
    #endregion

}
} // namespace Dorrinex.Cli.Anl

#pragma warning restore 1591
