namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Filter für Verwaltung der IabansaetzeBildung
    /// </summary>
    public class IABFilter
    {
        /// <summary>
        /// HilfsMethode Equals
        /// Default implementation von Method Equal benutzt die ReferenzVergleich,
        /// wir wollen aber einen Wertevergleich...
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Stays false for null or any object that is not an IABFilter, so comparing with
            // another type never throws.
            var result = false;
            var castObj = obj as IABFilter;
            // All six properties must match; a reference to the same instance is not required.
            if (castObj != null)
                result = castObj.FremdId == this.FremdId
                    && castObj.Papierkorb == this.Papierkorb
                    && castObj.SortMode == this.SortMode
                    && castObj.UeberwachungsZeitraum == this.UeberwachungsZeitraum
                    && castObj.ZeitraumWJBis == this.ZeitraumWJBis
                    && castObj.ZeitraumWJVon == this.ZeitraumWJVon;

            return result;
        }

        /// <summary>
        /// SortModen für die Enumeration der IAB
        /// </summary>
        public enum IABSortMode
        {
            /// <summary>
            /// Zero is the enum default, so an unset or defaulted sort mode reads as undefined.
            /// </summary>
            undefined = 0,
            BildungsDatumAscending = 1,
        }

        /// <summary>
        /// IABFilter
        /// </summary>
        public IABFilter(bool papierkorb)
        {
            // Every criterion except Papierkorb starts null, meaning no restriction on that
            // criterion until a caller sets it.
            this.SortMode = null;
            this.Papierkorb = papierkorb;
            this.ZeitraumWJVon = null;
            this.ZeitraumWJBis = null;
            this.UeberwachungsZeitraum = null;
        }

        /// <summary>
        /// Ansorter
        /// </summary>
        public IABSortMode? SortMode { get; set; }
        /// <summary>
        /// Papierkorb
        /// </summary>
        public bool Papierkorb { get; set; }
        /// <summary>
        /// Wirtschaftsjahr von
        /// </summary>
        public System.DateTime? ZeitraumWJVon { get; set; }
        /// <summary>
        /// Wirtschaftsjahr bis
        /// </summary>
        public System.DateTime? ZeitraumWJBis { get; set; }
        /// <summary>
        /// UeberwachungsZeitraum
        /// </summary>
        public bool? UeberwachungsZeitraum { get; set; }
        /// <summary>
        /// FremdId
        /// </summary>
        public string FremdId { get; set; }
    }
}
