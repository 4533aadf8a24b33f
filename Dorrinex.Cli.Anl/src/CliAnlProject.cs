/*
 * Represents an ANL project through its own reference-counted TAnlProjectImp pointer. The
 * inherited TAnlObject pointer is null, so the inherited update members return -1 or false, and
 * GetContext throws unless BeginUpdate has stored a context. Project queries are Module1 calls on
 * the project pointer. GetIabVerwaltung and GetWgNeuanlageVorbelegungsVerwaltung create objects
 * given the same connection and project pointer. Disposal releases the project reference, then
 * chains through CliAnlObject to the connection base.
 */
using System;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using ANL;
using System.Runtime.ExceptionServices;

namespace Dorrinex.Cli.Anl
{
    public class CliAnlProject : CliAnlObject, IAnlProject
    {
        /// <summary>
        /// Own reference, taken by AddRef in the constructor and released in InternalDispose.
        /// </summary>
        unsafe TAnlProjectImp* m_pTAnlProject;

        /// <summary>
        /// If the body throws, the finally block unregisters the object from the connection.
        /// </summary>
        public unsafe CliAnlProject(AnlConnection connection, TAnlProjectImp* pTAnlProject) :
            base(connection, null)
        {
            m_pTAnlProject = null;
            bool bOkay = false;
            try
            {
                m_pTAnlProject = pTAnlProject;
                if (pTAnlProject != null)
                    TObject.AddRef(pTAnlProject);
                GC.KeepAlive(this);

                bOkay = true;
            }
            finally
            {
                if (!bOkay)
                    base.Dispose(true);
            }
        }

        private void Dispose()
        {
            InternalDispose();
        }

        private unsafe void InternalDispose()
        {
            TAnlProjectImp* pTAnlProject = m_pTAnlProject;
            if (pTAnlProject != null)
                TObject.DestroyAndSetDanglingReference(m_pTAnlProject);
            m_pTAnlProject = null;
        }
        #region IAnlProject Members

        /// <summary>
        /// Calls Module1.ais on the pointer without a null check, so a project pointer is required.
        /// </summary>
        public virtual unsafe ulong GetMandantenNummer()
        {
            ulong nRes = Module1.ais(m_pTAnlProject);

            GC.KeepAlive(this);
            return nRes;
        }

        /// <summary>
        /// Passes the connection and the raw project pointer on; this project does not track the
        /// new object.
        /// </summary>
        public virtual unsafe IIabVerwaltung GetIabVerwaltung(IABFilter filter)
        {
            IIabVerwaltung o = new CliIABVerwaltung(m_Connection, m_pTAnlProject, filter);

            return o;
        }

        public virtual unsafe IAnlWgNeuanlageVorbelegungsVerwaltung GetWgNeuanlageVorbelegungsVerwaltung(IAnlWirtschaftsjahr wj)
        {
            IAnlWgNeuanlageVorbelegungsVerwaltung o = new CliAnlWgNeuanlageVorbelegungsVerwaltung(m_Connection, m_pTAnlProject, wj);

            return o;
        }

        /// <summary>
        /// Reads the flag from the object that aps returns for the project pointer.
        /// </summary>
        public virtual unsafe bool IsInventurDataExchangeByFile()
        {
            bool bRes = Module1.apt(Module1.aps(m_pTAnlProject));

            GC.KeepAlive(this);
            return bRes;
        }

        /// <summary>
        /// Only when apr(project, 0) returns 0 does it set the flag on the aps result and call app.
        /// Any other result throws with a message saying the project could not be locked, and the
        /// flag stays unchanged.
        /// </summary>
        public virtual unsafe void SetInventurDataExchangeByFile(bool byFile)
        {
            if (0 == Module1.apr(m_pTAnlProject, 0))
            {
                Module1.apq(Module1.aps(m_pTAnlProject), byFile);
                Module1.app(m_pTAnlProject);
                GC.KeepAlive(this);
            }
            else
            {
                throw new System.Exception("Das ANL-Projekt konnte nicht gesperrt werden. Der Datenaustauschmodus konnte nicht gesetzt werden");
            }
        }

        /// <summary>
        /// The project reference is released first. The finally then runs CliAnlObject's disposal,
        /// which releases the null inherited pointer and unregisters from the connection.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool release)
        {
            if (release)
            {
                try
                {
                    Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    InternalDispose();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        #endregion
    }
}
