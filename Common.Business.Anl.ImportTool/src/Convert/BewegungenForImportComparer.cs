/*
 * Orders Bewegung items for import so that those whose BuSchl equals BUSCHL_SCHICHT sort before
 * all others. GetOrder maps each item to a weight of 1 or 0, and Compare ranks the higher weight
 * first.
 */
using System;
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Convert
{
    class BewegungenForImportComparer : IComparer<Bewegung>
    {
        #region IComparer<Bewegung> Members

        private int GetOrder(Bewegung bewegung)
        {
            int order = 0;

            if (!String.IsNullOrEmpty(bewegung.BuSchl))
            {
                if (bewegung.BuSchl == @"BUSCHL_SCHICHT")
                {
                    order = 1;
                }
                else
                {
                    order = 0;
                }
            }

            return (order);
        }

        public int Compare(Bewegung x, Bewegung y)
        {
            int xOrder = GetOrder(x);
            int yOrder = GetOrder(y);

            // The higher weight yields -1, so an ascending sort places weight-1 items first. Equal
            // weights compare as 0, including two items whose BuSchl is null or empty.
            if (xOrder>yOrder)
            {
                return (-1);
            }
            else if (xOrder<yOrder)
            {
                return (1);
            }

            return (0);
        }

        #endregion
    }

    internal class BewegungAngelegt
    {
        public ulong LaufendeNummer;

    }
}
