/*
 * Wraps one native inventory record for an asset without a label and exposes its location and the
 * key of its inventory entry. The constructor takes its own reference on the native record, and
 * both Dispose paths release it through FreeCachedPointers before disposing the base. Setters
 * require update mode and throw AnlConnectException on a nonzero native code. Getters return the
 * native value directly.
 */
using System;

using Dorrinex.BusinessModel.Anl.AnlConnect;


using static Dorrinex.Cli.Anl.AnlCore;

// automatic warning suppression for generated code
#pragma warning disable 1591

namespace Dorrinex.Cli.Anl{
unsafe public class AnlInventurWgOhneEtikett : CliAnlObject, IAnlInventurWgOhneEtikett
{
  public AnlInventurWgOhneEtikett( AnlConnection connection, ANL.TAnlInventurWgOhneEtikett* pTWgOhneEtikett) : base (connection, (ANL.TAnlObject*)pTWgOhneEtikett)
  {
    Boolean bInitialized = false;
    try // Anfang initialization
    {
      // The field is still null at this point, so this block only takes a reference on a non-null
      // argument; if something throws, the finally block disposes the base right away.
      ANL.TAnlInventurWgOhneEtikett* pOldWgOhneEtikett = m_pTWgOhneEtikett;
      if( pOldWgOhneEtikett != pTWgOhneEtikett ) {
        if( null != pOldWgOhneEtikett ) {
          CORE_Object_Release((TObject*)pOldWgOhneEtikett);
        }
        m_pTWgOhneEtikett = pTWgOhneEtikett;
        if( null != pTWgOhneEtikett ) {
          CORE_Object_AddRef((TObject*)pTWgOhneEtikett);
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
    ANL.TAnlInventurWgOhneEtikett* pWgOhneEtikett = m_pTWgOhneEtikett;
    if (null != pWgOhneEtikett) {
      CORE_Object_Release((TObject*)pWgOhneEtikett);
    }
    m_pTWgOhneEtikett = null;
  }



  public unsafe virtual void SetStandort(UInt64 standort)
  {
    RequireUpdateMode();
    // Only the low 32 bits of the location are passed on, so 4294967296 arrives as 0;
    // SetInventurEintragKey narrows its key the same way.
    Int32 iErrorCode = CORE_AnlInventurWgOhneEtikett_SetStandortU(m_pTWgOhneEtikett, (UInt32)standort);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen des Standorts", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  public unsafe virtual UInt64 GetStandort()
  {
    UInt64 result = CORE_AnlInventurWgOhneEtikett_GetStandortU(m_pTWgOhneEtikett);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual UInt64 GetInventurEintragKey()
  {
    UInt64 result = CORE_AnlInventurWgOhneEtikett_GetInventurEintragKeyU(m_pTWgOhneEtikett);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetInventurEintragKey(UInt64 key)
  {
    RequireUpdateMode();
    Int32 iErrorCode = CORE_AnlInventurWgOhneEtikett_SetInventurEintragKeyU(m_pTWgOhneEtikett, (UInt32)key);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen des Keys", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  #region "Privates/Internals"
  /// <summary>
  /// Holds the reference taken in the constructor; it is set to null once FreeCachedPointers has
  /// released it.
  /// </summary>
  private ANL.TAnlInventurWgOhneEtikett* m_pTWgOhneEtikett;
    #endregion

}
} // namespace Dorrinex.Cli.Anl

#pragma warning restore 1591
