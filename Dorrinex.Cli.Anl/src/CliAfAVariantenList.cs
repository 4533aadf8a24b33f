/*
 * Wraps a native list pointer for managed callers: the constructor stores it and passes it to
 * Module1.aln, and either Dispose path hands it to Module1.ale and clears it. The non-generic
 * GetEnumerator is routed through the generic GetEnumerator.
 */
using System;
using System.Runtime.InteropServices;
using Dorrinex.BusinessModel.Anl.AnlConnect;

namespace Dorrinex.Cli.Anl
{
	public partial class CliAfAVariantenList : CliAnlConnectionObject, IAnlAfAVariantenList
	{
		private unsafe ANL.TAnlWj* m_pTAnlWj;

		public unsafe CliAfAVariantenList(AnlConnection connection, ANL.TAnlWj* pTAnlWj)
			: base(connection)
		{
			m_pTAnlWj = null;
			// flag becomes true only once construction finishes; if anything throws first, the
			// finally block disposes the base before the exception propagates.
			bool flag = false;
			try
			{
				m_pTAnlWj = pTAnlWj;
				if (pTAnlWj != null)
				{
					Module1.aln((TObject*)pTAnlWj);
				}
				// Keeps this object reachable until the native pointer has been stored and passed
				// on.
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
			ANL.TAnlWj* key = m_pTAnlWj;
			if (key != null)
			{
				Module1.ale((TObject*)key);
			}
			// Clearing the pointer makes a repeated release do nothing.
			m_pTAnlWj = null;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeManaged();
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
