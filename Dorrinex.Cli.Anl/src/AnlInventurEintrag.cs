/*
 * Wraps one native inventory entry so that managed callers read and write its fields through the
 * AnlCore functions. The constructor takes its own reference on the native entry, and both Dispose
 * paths give that reference back through FreeCachedPointers before the base class cleans up. Every
 * setter first calls RequireUpdateMode, forwards the value and turns a nonzero native return code
 * into an AnlConnectException. Getters pass the native value through, except GetStatus, which maps
 * an integer code onto the enum. Each call ends with GC.KeepAlive so the wrapper is not finalized
 * while its pointer is in use.
 */
using System;

using Dorrinex.BusinessModel.Anl.AnlConnect;


using static Dorrinex.Cli.Anl.AnlCore;

// automatic warning suppression for generated code
#pragma warning disable 1591

namespace Dorrinex.Cli.Anl{
unsafe public class AnlInventurEintrag : CliAnlObject, IAnlInventurEintrag
{
  /// <summary>
  /// The base receives the entry as a generic object, while this class keeps a second, typed
  /// pointer with its own reference count.
  /// </summary>
  public AnlInventurEintrag( AnlConnection connection, ANL.TAnlInventurEintrag* pTEintrag) : base (connection, (ANL.TAnlObject*)pTEintrag)
  {
    Boolean bInitialized = false;
    try // Anfang initialization
    {
      // The field still holds its default null here, so the swap only adds a reference when the
      // argument is non-null; a null argument leaves the field null.
      ANL.TAnlInventurEintrag* pOldEintrag = m_pTInventurEintrag;
      if( pOldEintrag != pTEintrag ) {
        if( null != pOldEintrag ) {
          CORE_Object_Release((TObject*)pOldEintrag);
        }
        m_pTInventurEintrag = pTEintrag;
        if( null != pTEintrag ) {
          CORE_Object_AddRef((TObject*)pTEintrag);
        }
      }

      // Keeps the wrapper reachable until the reference count has been taken, so the finalizer
      // cannot run FreeCachedPointers in between.
      GC.KeepAlive(this);

      bInitialized = true;
    } // Ende initialization
    finally
    {
      // If anything above throws, bInitialized stays false and base.Dispose(true) runs at once
      // instead of leaving cleanup to the finalizer.
      if( false==bInitialized ) {
        base.Dispose(true);
      }
    }
  }
  /// <summary>
  /// A disposing value of true means an explicit Dispose and false means the finalizer path; both
  /// release the typed pointer, and the finally block makes sure base.Dispose runs even if that
  /// release throws.
  /// </summary>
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
    // Releases the reference taken in the constructor and nulls the field, so a second call finds
    // null and does nothing.
    ANL.TAnlInventurEintrag* pEintrag = m_pTInventurEintrag;
    if (null != pEintrag) {
      CORE_Object_Release((TObject*)pEintrag);
    }
    m_pTInventurEintrag = null;
  }



  public unsafe virtual UInt64 GetEintragKey()
  {
    UInt64 result = CORE_AnlInventurEintrag_GetEintragKeyU(m_pTInventurEintrag);
    // Without this, the object could become unreachable during the native call and the finalizer
    // could release m_pTInventurEintrag while it is still being read.
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetEintragKey(UInt64 key)
  {
    RequireUpdateMode();
    // The key is narrowed to UInt32, so in an unchecked context only its low 32 bits reach the
    // native setter; 4294967301 arrives as 5. The other numeric setters below narrow in the same
    // way.
    Int32 iErrorCode = CORE_AnlInventurEintrag_SetEintragKeyU(m_pTInventurEintrag, (UInt32)key);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen des Keys", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  public unsafe virtual UInt64 GetZugeordnetesWgId()
  {
    UInt64 result = CORE_AnlInventurEintrag_GetZugeordnetesWgIdU(m_pTInventurEintrag);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual Boolean IsGeprueft()
  {
    Boolean result = CORE_AnlInventurEintrag_IsGeprueft(m_pTInventurEintrag);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetGeprueft(Boolean geprueft)
  {
    RequireUpdateMode();
    Int32 iErrorCode = CORE_AnlInventurEintrag_SetGeprueft(m_pTInventurEintrag, geprueft);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen des Geprüft-Status", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  public unsafe virtual UInt64 GetStandortnummer()
  {
    UInt64 result = CORE_AnlInventurEintrag_GetStandortnummerU(m_pTInventurEintrag);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetStandortnummer(UInt64 nummer)
  {
    RequireUpdateMode();
    Int32 iErrorCode = CORE_AnlInventurEintrag_SetStandortnummerU(m_pTInventurEintrag, (UInt32)nummer);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen der Standortnummer", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  public unsafe virtual Int32 GetMenge()
  {
    Int32 result = CORE_AnlInventurEintrag_GetMengeU(m_pTInventurEintrag);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetMenge(Int32 menge)
  {
    RequireUpdateMode();
    Int32 iErrorCode = CORE_AnlInventurEintrag_SetMengeU(m_pTInventurEintrag, menge);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen der Menge", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  public unsafe virtual InventurEintragStatusEnum GetStatus()
  {
    // Unknown native codes fall back to INITIAL: 0 gives INITIAL, 1 gives ERKANNT, and a code such
    // as 7 also gives INITIAL because result keeps this starting value.
    InventurEintragStatusEnum result = InventurEintragStatusEnum.eAnlInventurEintrag_INITIAL;
    Int32 iStatus = CORE_AnlInventurEintrag_GetStatus(m_pTInventurEintrag);
    switch(iStatus)
    {
      case 0: result = InventurEintragStatusEnum.eAnlInventurEintrag_INITIAL; break;
      case 1: result = InventurEintragStatusEnum.eAnlInventurEintrag_ERKANNT; break;
    }
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetStatus(InventurEintragStatusEnum status)
  {
    RequireUpdateMode();
    // Any enum value outside the two cases sends 0, the same code as INITIAL.
    Int32 iStatus = 0;
    switch(status)
    {
      case InventurEintragStatusEnum.eAnlInventurEintrag_INITIAL: iStatus = 0; break;
      case InventurEintragStatusEnum.eAnlInventurEintrag_ERKANNT: iStatus = 1; break;
    }
    Int32 iErrorCode = CORE_AnlInventurEintrag_SetStatus(m_pTInventurEintrag, iStatus);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen des Status", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  public unsafe virtual UInt64 GetFibukonto()
  {
    UInt64 result = CORE_AnlInventurEintrag_GetFiBuKontoU(m_pTInventurEintrag);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetFibukonto(UInt64 konto)
  {
    RequireUpdateMode();
    Int32 iErrorCode = CORE_AnlInventurEintrag_SetFiBuKontoU(m_pTInventurEintrag, (UInt32)konto);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen des Fibukontos", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  public unsafe virtual UInt64 GetAnlagennummer()
  {
    UInt64 result = CORE_AnlInventurEintrag_GetAnlagennummerU(m_pTInventurEintrag);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetAnlagennummer(UInt64 nummer)
  {
    RequireUpdateMode();
    Int32 iErrorCode = CORE_AnlInventurEintrag_SetAnlagennummerU(m_pTInventurEintrag, (UInt32)nummer);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen der Anlagennummer", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  public unsafe virtual UInt64 GetZusatznummer()
  {
    UInt64 result = CORE_AnlInventurEintrag_GetZusatznummerU(m_pTInventurEintrag);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe virtual void SetZusatznummer(UInt64 nummer)
  {
    RequireUpdateMode();
    Int32 iErrorCode = CORE_AnlInventurEintrag_SetZusatznummerU(m_pTInventurEintrag, (UInt32)nummer);
    if( iErrorCode != 0)
    {
      throw new AnlConnectException("Fehler beim Setzen der Zusatznummer", iErrorCode);
    }
    GC.KeepAlive(this);
  }

  #region "Privates/Internals"
  /// <summary>
  /// Typed pointer holding this wrapper's own reference, separate from the pointer passed to the
  /// base constructor; it is null after FreeCachedPointers.
  /// </summary>
  private ANL.TAnlInventurEintrag* m_pTInventurEintrag;
    #endregion

}
} // namespace Dorrinex.Cli.Anl

#pragma warning restore 1591
