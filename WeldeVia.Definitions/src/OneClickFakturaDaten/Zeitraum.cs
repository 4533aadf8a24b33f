/*
 * Represents a billing month as Monat and Jahr, with ordering, equality, increment and conversion
 * to the first and last instant of the month. Ordering compares Jahr first and then Monat, and
 * equality compares both fields by value, so two separate instances for the same month are equal
 * and hash alike. Monat is not range-checked, so a value outside 1 to 12 set through the property
 * makes GetFirstTimestamp and GetLastTimestamp throw from the DateTime constructor.
 */
using System;

namespace WeldeVia.Definitions.OneClickFakturaDaten
{
    public class Zeitraum
    {
        public int Monat { get; set; }
        public int Jahr { get; set; }

        //--------------------------------------------------------------------
        public Zeitraum()
        {
            Monat = 1;
            Jahr = 2016;
        }

        //--------------------------------------------------------------------
        public Zeitraum(DateTime dt)
        {
            // Only years before 2015 are rejected; Monat comes from DateTime and is always 1 to
            // 12.
            if (dt.Year < 2015)
            { throw new ArgumentException("Jahrangabe ist ungültig"); }

            Monat = dt.Month;
            Jahr = dt.Year;
        }

        //--------------------------------------------------------------------
        public override string ToString()
        {
            // Pads to two and four digits, so Monat 3 and Jahr 2017 print as "03.2017".
            return string.Format("{0:D2}.{1:D4}", Monat, Jahr);
        }

        public string AsString { get { return this.ToString(); } }


        //--------------------------------------------------------------------
        public static Zeitraum operator ++(Zeitraum zr)
        {
            // Changes the instance itself and returns it, so every reference to it, including the
            // result of a postfix zr++, sees the new month; null passes through unchanged.
            if ((object)zr != null)
            {
                if (zr.Monat < 12)
                { zr.Monat++; }
                else
                {
                    // Month 12 wraps to 1 and carries into Jahr.
                    zr.Monat = 1;
                    zr.Jahr++;
                }
            }

            return zr;
        }

        static public bool operator <(Zeitraum lhs, Zeitraum rhs)
        {
            // null orders before any instance, while two nulls or the same instance are not less
            // than each other; operator > mirrors these rules.
            if ((object)lhs == (object)rhs) return false;
            if ((object)lhs == null) return true;
            if ((object)rhs == null) return false;

            if (lhs.Jahr < rhs.Jahr)
            { return true; }

            if (lhs.Jahr == rhs.Jahr && lhs.Monat < rhs.Monat)
            { return true; }

            return false;
        }

        static public bool operator >(Zeitraum lhs, Zeitraum rhs)
        {
            if ((object)lhs == (object)rhs) return false;
            if ((object)lhs == null) return false;
            if ((object)rhs == null) return true;

            if (lhs.Jahr > rhs.Jahr)
            { return true; }

            if (lhs.Jahr == rhs.Jahr && lhs.Monat > rhs.Monat)
            { return true; }

            return false;
        }
        static public bool operator ==(Zeitraum lhs, Zeitraum rhs)
        {
            if ((object)lhs == (object)rhs) return true;
            // The casts to object keep these checks from calling this operator recursively; Equals
            // returns false for a null rhs.
            if ((object)lhs == null) return false;

            return lhs.Equals(rhs);

        }

        static public bool operator !=(Zeitraum lhs, Zeitraum rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(System.Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            Zeitraum p = obj as Zeitraum;
            if ((System.Object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            return (Monat == p.Monat) && (Jahr == p.Jahr);
        }

        public override int GetHashCode()
        {
            // XOR of both fields, consistent with Equals; for example Monat 1 and Jahr 2016 give
            // 2017.
            return Monat ^ Jahr;
        }

        public Zeitraum ShallowCopy()
        {
            // MemberwiseClone copies both int fields, so the copy can be incremented without
            // touching the original.
            return (Zeitraum)this.MemberwiseClone();
        }

        public DateTime GetFirstTimestamp()
        {
            return new DateTime(Jahr, Monat, 1);
        }


        public DateTime GetLastTimestamp()
        {
            DateTime a = new DateTime(Jahr, Monat, 1);
            // Adding one month to the first day and stepping back one second gives 23:59:59 on the
            // month's last day; for Monat 12 the addition first passes into January of the next
            // year.
            return a.AddMonths(1).AddSeconds(-1);
        }

    }
}
