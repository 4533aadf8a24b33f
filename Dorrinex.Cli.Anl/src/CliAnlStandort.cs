/*
 * Wraps one native location and exposes its number and parent location. The number and parent are
 * read through the base object pointer cast to the location type. The class also has its own typed
 * field, which FreeCachedPointers releases when it is non-null. A parent value of 0 stands for "no
 * parent" in both directions.
 */
using System;

using Dorrinex.BusinessModel.Anl.AnlConnect;


using static Dorrinex.Cli.Anl.AnlCore;

// automatic warning suppression for generated code
#pragma warning disable 1591

namespace Dorrinex.Cli.Anl{
unsafe public class CliAnlStandort : CliAnlObject, IAnlStandort
{
  public CliAnlStandort( AnlConnection connection, ANL.TAnlStandort* pTStandort) : base (connection, (ANL.TAnlObject*)pTStandort)
  {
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
    ANL.TAnlStandort* pStandort = m_pTSandort;
    if (null != pStandort) {
      CORE_Object_Release((TObject*)pStandort);
    }
    m_pTSandort = null;
  }

  public unsafe virtual UInt64 Nummer
  {
    get {
      // The native number is UInt32 and is widened to UInt64 on return, so it never exceeds
      // 4294967295.
      UInt32 result = CORE_AnlStandort_GetNummerU((ANL.TAnlStandort*)m_pTAnlObject);
      GC.KeepAlive(this);
      return result;
    }
  }

  public unsafe virtual Nullable<UInt64> ParentStandort
  {
    get {
      UInt32 result32;
      Nullable<UInt64> result = default(Nullable<UInt64>);

      result32 = CORE_AnlStandort_GetParentStandortU((ANL.TAnlStandort*)m_pTAnlObject);
      // A native value of 0 is reported as null, and any positive value becomes the parent number.
      if( result32 > 0) { 
        result = (UInt64)result32;
      }
      GC.KeepAlive(this);
      return result;
    }
  }

  public unsafe virtual void SetParentStandort(Nullable<UInt64> standort)
  {
    RequireUpdateMode();
    // Null is sent as 0, which ParentStandort reads back as null, so a null parent round-trips.
    // The native return value is not checked here.
    UInt32 local_standort =(UInt32)standort.GetValueOrDefault();
    CORE_AnlStandort_SetParentStandortU((ANL.TAnlStandort*)m_pTAnlObject, local_standort);
    GC.KeepAlive(this);
  }

  #region "Privates/Internals"
  private ANL.TAnlStandort* m_pTSandort;
    #endregion

}
} // namespace Dorrinex.Cli.Anl

#pragma warning restore 1591
