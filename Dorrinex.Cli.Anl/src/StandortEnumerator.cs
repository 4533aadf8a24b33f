/*
 * Enumerates the locations of a native location collection and wraps each current one in a new
 * CliAnlStandort. The constructor takes a reference on the collection, which FreeCachedPointers
 * releases. Dispose(true) also suppresses finalization. Position tracking starts at -1, before the
 * first element.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Dorrinex.BusinessModel.Anl.AnlConnect;

using static Dorrinex.Cli.Anl.AnlCore;

namespace Dorrinex.Cli.Anl
{
unsafe public class StandortEnumerator : IEnumerator<IAnlStandort>
{
  /**<summary>Konstruktur</summary>*/
  unsafe public StandortEnumerator(AnlConnection connection, ANL.TAnlStandorte* pTAnlStandorte)
  {
    m_pTAnlStandorte   = null;
    m_lCurrentPos     = -1;
    m_pTCurrentStandort = null;

    // The field was nulled just above, so this only adds a reference when the argument is
    // non-null.
    ANL.TAnlStandorte* pOldStandorte = m_pTAnlStandorte;
    if( pOldStandorte != pTAnlStandorte ) {
      if( null != pOldStandorte ) {
        CORE_Object_Release((TObject*)pOldStandorte);
      }
      m_pTAnlStandorte = pTAnlStandorte;
      if( null != pTAnlStandorte ) {
        CORE_Object_AddRef((TObject*)pTAnlStandorte);
      }
    }

    m_connection = connection;
  }

  protected virtual void Dispose(Boolean disposing)
  {
    if( disposing ) {
      DisposeCachedPointers();
    } else {
      FreeCachedPointers();
    }
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  void DisposeCachedPointers()
  {
    FreeCachedPointers();
  }

  //@cmember
  unsafe void FreeCachedPointers()
  {
    ANL.TAnlStandorte* pStandorte = m_pTAnlStandorte;
    if( null != pStandorte ) {
      // Only the collection reference is released here; the current-location pointer is not.
      CORE_Object_Release((TObject*)pStandorte);
    }
    m_pTAnlStandorte = null;
  }

  #region "Enumerated Interface Implementations"

    

  unsafe object IEnumerator.Current { get { return Current; } }
  /// <summary>
  /// Returns null while no current native location is held, for example right after construction;
  /// otherwise every access builds a new wrapper.
  /// </summary>
  public unsafe virtual IAnlStandort Current
  {
    get {
      CliAnlStandort result = null;
      ANL.TAnlStandort* pTStandort = m_pTCurrentStandort;
      if( null != pTStandort ) {
        result = new CliAnlStandort(m_connection, pTStandort);
      }

      return result;
    }
  }

    


  
  /// <summary>
  /// This only rewinds the position to before the first element; m_pTCurrentStandort keeps its
  /// value.
  /// </summary>
  public virtual void Reset() { m_lCurrentPos = -1; }

  #endregion

    #region "Privates/Internals"

  private ANL.TAnlStandorte* m_pTAnlStandorte;
  private Int32   m_lCurrentPos;
  private ANL.TAnlStandort* m_pTCurrentStandort;
  private AnlConnection m_connection;
    #endregion

}
} // namespace Dorrinex.Cli.Anl
