/*
 * Holds AfA variants matched by ExternalID. AddMerged overwrites an entry with the same ExternalID
 * in place through CopyFrom, keeping the object already in the list; otherwise it appends the new
 * variant. CopyFrom replaces the whole list with new copies, so later edits to these entries do
 * not reach the source list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class ConfigAfAVariantenList : List<ConfigAfAVariante>
    {        
        public void AddMerged(ConfigAfAVariante variante)
        {
            ConfigAfAVariante found = this.Find(delegate(ConfigAfAVariante varIter)
            {
                if (variante.ExternalID == varIter.ExternalID)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });

            if(found != null )
            {
                found.CopyFrom(variante);
            }
            else
            {
                this.Add(variante);
            }
        }

        /// <summary>
        /// Clears first, so entries that are only in this list are dropped.
        /// </summary>
        public void CopyFrom( ConfigAfAVariantenList copyFrom)
        {
            this.Clear();
            this.AddRange( copyFrom.Select(variante =>
                {
                    ConfigAfAVariante newVar = new ConfigAfAVariante();
                    newVar.CopyFrom(variante);
                    return newVar;
                }));
        }
    }
}
