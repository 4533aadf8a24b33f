/*
 * Holds ConfigWirtschaftsjahr entries, matched by their Von and Bis values. AddMerged treats an
 * entry with equal Von and Bis as the same period and passes the newcomer to the existing entry's
 * CopyFromIfNull instead of adding it; otherwise it appends. GetWjCache indexes the entries by
 * Von, and CopyFrom rebuilds the list from new instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class ConfigWirtschaftsjahrList : List<ConfigWirtschaftsjahr>
    {
        public void AddMerged(ConfigWirtschaftsjahr wj)
        {
            ConfigWirtschaftsjahr found = this.Find(delegate(ConfigWirtschaftsjahr wjIter)
            {
                if (wj.Von.Equals(wjIter.Von))
                {
                    if (wj.Bis.Equals(wjIter.Bis))
                    {
                        return true;
                    }
                }

                return false;

            });

            if (found != null)
            {
                found.CopyFromIfNull(wj);
            }
            else
            {
                this.Add(wj);
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two entries share Von. For example, two
        /// entries with equal Von but different Bis are kept apart by AddMerged but collide here.
        /// </summary>
        public Dictionary<DateTime, ConfigWirtschaftsjahr> GetWjCache()
        {
            Dictionary<DateTime, ConfigWirtschaftsjahr> cache = new Dictionary<DateTime, ConfigWirtschaftsjahr>();

            foreach (ConfigWirtschaftsjahr iter in this)
            {
                cache.Add(iter.Von, iter);
            }

            return cache;
        }

        public void CopyFrom(ConfigWirtschaftsjahrList copyList)
        {
            this.Clear();
            this.AddRange(copyList.Select(wirtschaftsjahr =>
                {
                    // Builds a new instance instead of reusing the source, so the two lists share
                    // no entries.
                    ConfigWirtschaftsjahr newWJ = new ConfigWirtschaftsjahr(wirtschaftsjahr.Von, wirtschaftsjahr.Bis, wirtschaftsjahr.FibuAktuellePeriode);
                    newWJ.CopyFrom(wirtschaftsjahr);
                    return newWJ;
                }));            
        }
    }
}
