/*
 * Enumerates the accounts of a native account collection and wraps each current account in a new
 * CliWirtschaftsgut. The constructor takes a reference on the collection. FreeCachedPointers
 * releases both the collection and the current account pointer. Dispose(true) also suppresses
 * finalization.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Dorrinex.BusinessModel.Anl.AnlConnect;

using static Dorrinex.Cli.Anl.AnlCore;

namespace Dorrinex.Cli.Anl
{
unsafe public class WirtschaftsgutEnumerator : IEnumerator<IWirtschaftsgut>
{
  /**<summary>Konstruktur</summary>*/
  unsafe public WirtschaftsgutEnumerator(AnlConnection connection, ANL.TAnlKonten* pTAnlKonten)
  {
    m_pTAnlKonten    = null;
    m_lCurrentPos    = -1;
    m_pTCurrentKonto = null;

    // Since the field was just set to null, this branch simply takes a reference on a non-null
    // argument.
    ANL.TAnlKonten* pOldKonten = m_pTAnlKonten;
    if( pOldKonten != pTAnlKonten ) {
      if( null != pOldKonten ) {
        CORE_Object_Release((TObject*)pOldKonten);
      }
      m_pTAnlKonten = pTAnlKonten;
      if( null != pTAnlKonten ) {
        CORE_Object_AddRef((TObject*)pTAnlKonten);
      }
    }

    m_connection     = connection;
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
    ANL.TAnlKonten* pKonten = m_pTAnlKonten;
    if( null != pKonten ) {
      CORE_Object_Release((TObject*)pKonten);
    }
    m_pTAnlKonten = null;

    // Unlike the location enumerator, this one also releases and nulls the current account
    // pointer.
    ANL.TAnlKonto* pKonto = m_pTCurrentKonto;
    if( null != pKonto ) {
      CORE_Object_Release((TObject*)pKonto);
    }
    m_pTCurrentKonto = null;
  }

  #region "Enumerated Interface Implementations"

    

  unsafe object IEnumerator.Current { get { return Current; } }
  /// <summary>
  /// Every access creates a new wrapper, even when m_pTCurrentKonto is null, so two reads of
  /// Current return different objects.
  /// </summary>
  public unsafe virtual IWirtschaftsgut Current { get { return new CliWirtschaftsgut(m_connection, m_pTCurrentKonto); } }

    


  
  /// <summary>
  /// Only the position is reset; the current account pointer stays as it is.
  /// </summary>
  public virtual void Reset() { m_lCurrentPos = -1; }

  #endregion

    #region "Privates/Internals"

  private ANL.TAnlKonten* m_pTAnlKonten;
  private Int32   m_lCurrentPos;
  private ANL.TAnlKonto*  m_pTCurrentKonto;
  private AnlConnection m_connection;
    #endregion
}
} // namespace Dorrinex.Cli.Anl
