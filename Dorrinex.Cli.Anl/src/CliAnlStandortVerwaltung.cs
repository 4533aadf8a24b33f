/*
 * Wraps the native collection of locations, providing a count and enumeration. The constructor
 * takes its own reference on the collection and keeps it in m_pTStandorte. GetEnumerator and Count
 * both work from that pointer. Both Dispose paths release the reference and null the field before
 * disposing the base.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Dorrinex.BusinessModel.Anl.AnlConnect;

using static Dorrinex.Cli.Anl.AnlCore;

// automatic warning suppression for generated code
#pragma warning disable 1591

namespace Dorrinex.Cli.Anl{
unsafe public class CliAnlStandortVerwaltung : CliAnlConnectionObject, IAnlStandortVerwaltung
{
  public CliAnlStandortVerwaltung( AnlConnection connection, ANL.TAnlStandorte* pTAnlWj) : base (connection)
  {
    // Starting from null, the swap below only adds a reference when pTAnlWj is non-null; if the
    // block throws, the finally disposes the base at once.
    m_pTStandorte = null;

    Boolean bInitialized = false;
    try // Anfang initialization
    {
      ANL.TAnlStandorte* pOldStandorte = m_pTStandorte;
      if( pOldStandorte != pTAnlWj ) {
        if( null != pOldStandorte ) {
          CORE_Object_Release((TObject*)pOldStandorte);
        }
        m_pTStandorte = pTAnlWj;
        if( null != pTAnlWj ) {
          CORE_Object_AddRef((TObject*)pTAnlWj);
        }
      }

      GC.KeepAlive(this);

      bInitialized = true;
    } // Ende initialization
    finally
    {
      if( false==bInitialized ) {
        base.Dispose(true);
      }
    }
  }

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
    ANL.TAnlStandorte* pStandorte = m_pTStandorte;
    if (null != pStandorte) {
      CORE_Object_Release((TObject*)pStandorte);
    }
    m_pTStandorte = null;
  }



  unsafe System.Collections.IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

    

  public unsafe virtual IEnumerator<IAnlStandort> GetEnumerator()
  {
    // The enumerator receives the same collection pointer and takes its own reference on it, so it
    // does not depend on this object staying alive.
    return new StandortEnumerator(m_Connection, m_pTStandorte);
  }



  public unsafe virtual Int64 Count()
  {
    // The count comes from the native collection on each call; it is not cached.
    Int64 result = CORE_AnlStandorte_GetCountU(m_pTStandorte);
    GC.KeepAlive(this);
    return result;
  }



  #region "Privates/Internals"
  private ANL.TAnlStandorte* m_pTStandorte;
    #endregion

}
} // namespace Dorrinex.Cli.Anl

#pragma warning restore 1591
