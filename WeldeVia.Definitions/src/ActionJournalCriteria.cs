using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Beschreibt die Suchkriterien für einen Aktionsjournal-Filter 
    /// </summary>
    public class ActionJournalCriteria
    {
        /// <summary>
        /// Values are shared with the database description and same-named Java constants; changing
        /// a number breaks the mapping.
        /// </summary>
        public enum ObjectType
        {
            // Die entspr. Datentypordungsnummern müssen mit [FiBu-DB-Beschreibung] 
            // übereinstimmen. Im Java-Code gibt es Java-Konstanten, die gleichlautende
            // Namen haben.
            Undefined = 0,
            FibuFirmenstamm = 1,
            FibuSachkonto = 2,
            FibuDebitorkonto = 3,
            FibuKreditorkonto = 4,
            FibuBuchung = 5
        }

        /// <summary>
        /// Values must match the database description and Java constants as well.
        /// </summary>
        public enum ActionType
        {
            // Die entspr. Aktionsordungsnummern müssen mit [FiBu-DB-Beschreibung] 
            // übereinstimmen. Im Java-Code gibt es Java-Konstanten, die gleichlautende
            // Namen haben.
            Undefined = 0,
            Create = 1,
            Change = 2,
            Delete = 3
        }

        /// <summary>
        /// With AllActions, TimeStamp and TimeStampNanoSeconds take no part in the filter.
        /// </summary>
        public enum TimeStampFilterMode
        {
            AllActions = 0,
            ActionsNewerThanTimeStamp = 1
        }

        public ObjectType ObjektTypeCriteria
        {
            get;
            set;
        }

        public ActionType ActionTypeCriteria
        {
            get;
            set;
        }

        public TimeStampFilterMode TimeStampFilterModeCriteria
        {
            get;
            set;
        }

        public DateTime TimeStamp
        {
            get;
            set;
        }

        /// <summary>
        /// Sub-second part kept separately from TimeStamp, which cannot hold nanoseconds.
        /// </summary>
        public int TimeStampNanoSeconds
        {
            get;
            set;
        }


        public ActionJournalCriteria()
        {
            ObjektTypeCriteria = ObjectType.Undefined;
            ActionTypeCriteria = ActionType.Undefined;
            TimeStampFilterModeCriteria = TimeStampFilterMode.AllActions;
            TimeStamp = DateTime.MinValue;
            TimeStampNanoSeconds = 0;
        }
    }
}
