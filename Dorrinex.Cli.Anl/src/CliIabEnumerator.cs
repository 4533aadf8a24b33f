/*
 * Holds a native administration pointer and a connection for enumerating IIab items, and exposes
 * the current item and a first-call flag. Reset restores the flag and clears Current. Disposal
 * goes through Dispose(bool), where only a call with disposing false reaches ReleaseNativeObject,
 * which has no body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dorrinex.BusinessModel.Anl.AnlConnect;

namespace Dorrinex.Cli.Anl
{
	public partial class CliIabEnumerator : IEnumerator<IIab>, IDisposable, IEnumerator
	{
		private unsafe ANL.AnlInvestitionsabzugsbetragVerwaltungUncached* m_pVerwaltung;

		private IIab m_Current;

		private AnlConnection m_Connection;

		/// <summary>
		/// Set to true at construction and by Reset, each time together with a null Current.
		/// </summary>
		private bool m_bGetFirst;

		public unsafe CliIabEnumerator(ANL.AnlInvestitionsabzugsbetragVerwaltungUncached* pVerwaltung, AnlConnection connection)
		{
			m_pVerwaltung = null;
			m_Current = null;
			m_Connection = null;
			m_bGetFirst = true;
			m_pVerwaltung = pVerwaltung;
			m_Connection = connection;
		}

		private void DisposeManaged()
		{
		}

		private void ReleaseNativeObject()
		{
		}

		public virtual void Reset()
		{
			m_Current = null;
			m_bGetFirst = true;
		}

		public virtual IIab Current
		{
			get
			{
				return m_Current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (!disposing)
			{
				ReleaseNativeObject();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// After Dispose(true), suppressing finalization stops the runtime from later running a
			// finalizer for this object.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
