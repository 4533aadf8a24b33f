using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Identifies a cube value by type, schema, number and cost centre. A value of 0 in Schema or
    /// Kostenstelle is what the shorter constructors use to mean not given.
    /// </summary>
    public class CubeIdent
    {
        public CubeIdentType IdentType { get; set; }
        public UInt64 Schema { get; set; }
        public UInt64 Nummer { get; set; }
        public UInt64 Kostenstelle { get; set; }

        /// <summary>
        /// Initialisiert ein neues Feldobjekt mit den angegebenen Werten.
        /// </summary>
        /// <param name="identType">Identifikationstyp</param>
        /// <param name="schema">Schemanummer</param>
        /// <param name="nummer">Konto- bzw. Tätigkeitsnummer</param>
        /// <param name="kostenstelle">Kostenstelle (optional)</param>
        public CubeIdent(CubeIdentType identType, UInt64 schema, UInt64 nummer, UInt64 kostenstelle)
        {
            // All overloads funnel into this constructor, so any validation added here applies to
            // every overload.
            this.IdentType = identType;
            this.Schema = schema;
            this.Nummer = nummer;
            this.Kostenstelle = kostenstelle;
        }

        /// <summary>
        /// Initialisiert ein neues Feldobjekt mit den angegebenen Werten.
        /// </summary>
        /// <param name="identType">Identifikationstyp</param>
        /// <param name="schema">Schemanummer</param>
        /// <param name="nummer">Konto- bzw. Tätigkeitsnummer</param>
        public CubeIdent(CubeIdentType identType, UInt64 schema, UInt64 nummer)
            : this(identType, schema, nummer, 0)
        {
        }

        /// <summary>
        /// Initialisiert ein neues Feldobjekt mit den angegebenen Werten.
        /// </summary>
        /// <param name="identType">Identifikationstyp</param>
        /// <param name="nummer">Konto- bzw. Tätigkeitsnummer</param>
        public CubeIdent(CubeIdentType identType, UInt64 nummer)
            : this(identType, 0, nummer, 0)
        {
        }

        /// <summary>
        /// Initialisiert ein neues Feldobjekt mit den Standardwerten.
        /// </summary>
        public CubeIdent()
        {
            // The default is the Unbekannt type with every number 0.
            IdentType = CubeIdentType.Unbekannt;
            Schema = 0;
            Nummer = 0;
            Kostenstelle = 0;
        }
    }
}
