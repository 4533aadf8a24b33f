/*
 * Walks a native list of variants by a one-based position: MoveNext advances the counter and
 * checks it against the count Module1.aqy returns for the held pointer, and Reset sets it back to
 * zero. The pointer is passed to Module1.aln on construction and to Module1.ale on disposal, and
 * the field is cleared afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dorrinex.BusinessModel.Anl.AnlConnect;

namespace Dorrinex.Cli.Anl
{
	public partial class CliAfAVariantenListEnumerator : CliAnlConnectionObject, IEnumerator<IAnlAfAVariante>, IDisposable, IEnumerator
	{
		private unsafe ANL.TAfAVarianten* m_pTAfAVarianten;

		/// <summary>
		/// Zero means before the first element; positions 1 to the count are valid.
		/// </summary>
		private uint m_ulCurrentPos;

		public unsafe CliAfAVariantenListEnumerator(AnlConnection connection, ANL.TAfAVarianten* pTVarianten)
			: base(connection)
		{
			m_ulCurrentPos = 0u;
			bool flag = false;
			try
			{
				m_pTAfAVarianten = pTVarianten;
				if (pTVarianten != null)
				{
					Module1.aln((TObject*)pTVarianten);
				}
				GC.KeepAlive(this);
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		private void DisposeManaged()
		{
			ReleaseNativeObject();
		}

		private unsafe void ReleaseNativeObject()
		{
			ANL.TAfAVarianten* key = m_pTAfAVarianten;
			if (key != null)
			{
				Module1.ale((TObject*)key);
			}
			m_pTAfAVarianten = null;
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool MoveNext()
		{
			// Incrementing before the check moves the first call from 0 to 1; with a count of 3,
			// calls return true at 1, 2 and 3 and false at 4.
			m_ulCurrentPos++;
			bool result;
			if (m_ulCurrentPos > (uint)Module1.aqy(m_pTAfAVarianten))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			// Keeps this object reachable until the native count has been read.
			GC.KeepAlive(this);
			return result;
		}

		public virtual void Reset()
		{
			m_ulCurrentPos = 0u;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseNativeObject();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			try
			{
				ReleaseNativeObject();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}
