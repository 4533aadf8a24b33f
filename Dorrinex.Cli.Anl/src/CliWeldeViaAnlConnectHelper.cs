using System;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using Dorrinex.BusinessModel.Anl.Common;
using System.Runtime.ExceptionServices;

namespace Dorrinex.Cli.Anl
{
    /// <summary>
    /// Created by AnlConnection.GetWeldeViaAnlConnectHelper and registered with that connection
    /// until disposed. Holds no native resource of its own.
    /// </summary>
    public class CliWeldeViaAnlConnectHelper : CliAnlConnectionObject, IWeldeViaAnlConnectHelper
    {
        public CliWeldeViaAnlConnectHelper(AnlConnection connection) :
            base(connection)
        {

        }
        #region IDisposable Members

        private void Dispose()
        {
        }
        private void InternalDispose()
        {
        }

        /// <summary>
        /// Returns null for null input. The argument must be an weldeviaanl.Bewegung and wgVariante
        /// a CliWgVariante; other types throw InvalidCastException. A null wgVariante throws
        /// NullReferenceException.
        /// </summary>
        public virtual unsafe IBewegung ConvertWeldeViaBewegung(WeldeVia.Definitions.Anl.IBewegung bewegung, IWgVariante wgVariante)
        {
            if (bewegung == null)
                return null;

            weldeviaanl.Bewegung nBewegung = (weldeviaanl.Bewegung)bewegung;
            if (null == nBewegung)
                return null;

            CliBewegung o = new CliBewegung(m_Connection,
                                            (ANL.TAnlBewegung*)nBewegung.GetTAnlBewegung(),
                                            ((CliWgVariante)wgVariante).GetTAnlKonto(),
                                            ((CliWgVariante)wgVariante).GetTAnlAfA());

            GC.KeepAlive(this);

            return o;
        }

        /// <summary>
        /// Returns the result code from weldeviaanl.Wirtschaftsgut unchanged. afaArt is written
        /// there.
        /// </summary>
        public static int ConvertCppAfAArtToNetAfAArt(eAfAArt nAfAArt, ref WeldeVia.Definitions.Anl.AfAArt afaArt)
        {
            int nRes = weldeviaanl.Wirtschaftsgut.ConvertCppAfAArtToNetAfAArt(nAfAArt, ref afaArt);

            return nRes;
        }


        /// <summary>
        /// The only work that matters is the base call, which unregisters from the connection.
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
