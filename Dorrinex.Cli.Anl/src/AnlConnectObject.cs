/*
 * Wraps a native ANL.TAnlObject pointer that belongs to an AnlConnection, and forwards the update
 * calls (begin, commit, abort and the in-update query) to Module1 functions. The constructor
 * registers the wrapper with the connection and passes the pointer to Module1.duo. Disposal
 * unregisters the wrapper and passes the pointer to Module1.duf. BeginUpdate needs a
 * CliAnlTransactionContext, and GetContext then returns that same context from its cache.
 */
using System;
namespace Dorrinex.Cli.Anl
{
	///<summary>AnlConnectObject</summary>
	public unsafe class AnlConnectObject : IDisposable
	{
		protected AnlConnection m_Connection;
		protected CliAnlTransactionContext m_Context;
		/// <summary>
		/// Null when no native object is attached. Each forwarding method then returns -1, or
		/// false, without calling Module1.
		/// </summary>
		protected ANL.TAnlObject* m_pTAnlObject;
		public unsafe AnlConnectObject(AnlConnection anlConnection, ANL.TAnlObject* pTAnlObject)
		{
			m_Connection = null;
			m_Context = null;
			m_pTAnlObject = null;
			m_Connection = anlConnection;
			// Registration comes before the pointer is stored, so during RegisterObject the
			// connection sees this object with m_pTAnlObject still null.
			anlConnection.RegisterObject(this);
			ANL.TAnlObject* pObject = m_pTAnlObject;
			if (pObject != pTAnlObject)
			{
				if (pObject != null)
				{
					Module1.duf((TObject*)pObject);
				}
				m_pTAnlObject = pTAnlObject;
				if (pTAnlObject != null)
				{
					Module1.duo((TObject*)pTAnlObject);
				}
			}
		}

		private void ____DISPOSE()
		{
			____DISPOSE_INTERN();
		}

		private void ____DISPOSE_INTERN()
		{
			m_Connection.UnRegisterObject(this);
			ANL.TAnlObject* pObject = m_pTAnlObject;
			// The field is cleared before Module1.duf runs, so a second dispose finds null and
			// skips the native call.
			m_pTAnlObject = null;
			if (pObject != null)
			{
				Module1.duf((TObject*)pObject);
			}
		}

		public virtual unsafe int BeginUpdate(Dorrinex.BusinessModel.Anl.AnlConnect.IAnlTransactionContext context)
		{
			// This is a direct cast, so any other IAnlTransactionContext implementation throws
			// InvalidCastException here. The context is stored even when the pointer is null and
			// -1 is returned.
			CliAnlTransactionContext context2 = (CliAnlTransactionContext)context;
			m_Context = context2;
			if (m_pTAnlObject != null)
			{
				return Module1.dqz(m_pTAnlObject, context2.GetTAnlContext());
			}
			return -1;
		}

		public virtual unsafe int CommitUpdate()
		{
			ANL.TAnlObject* pObject = m_pTAnlObject;
			if (pObject != null)
			{
				return Module1.dqn(pObject);
			}
			return -1;
		}

		public virtual unsafe int AbortUpdate()
		{
			ANL.TAnlObject* pObject = m_pTAnlObject;
			if (pObject != null)
			{
				return Module1.dql(pObject);
			}
			return -1;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public virtual unsafe bool IsInUpdate()
		{
			ANL.TAnlObject* pObject = m_pTAnlObject;
			if (pObject != null)
			{
				return Module1.dya(pObject);
			}
			return false;
		}

		public virtual Dorrinex.BusinessModel.Anl.AnlConnect.IAnlConnection Connection
		{
			get
			{
				return m_Connection;
			}
		}

		public virtual unsafe Dorrinex.BusinessModel.Anl.AnlConnect.IAnlTransactionContext GetContext()
		{
			// Built once from Module1.dqy and then reused. A context already set by BeginUpdate is
			// returned instead.
			if(m_Context == null)
			{
				ANL.TAnlObject* pObject = m_pTAnlObject;
				if (pObject != null)
				{
					m_Context = new CliAnlTransactionContext(Module1.dqy(pObject));
				}
				else
				{
					throw new Exception("TODO: Context von Objekt ohne TObject aufgerufen, ggf. vom BO-Manager ziehen, siehe TAnlObject::GetContext");
				}
			}
			return m_Context;
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				____DISPOSE();
			}
			else
			{
				____DISPOSE_INTERN();
			}
		}
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
