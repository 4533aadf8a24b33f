/*
 * Holds a document status reply from the web service, with its timestamps, identifiers, an extra
 * remote id, errors and a status string.
 */
using System;
using System.Collections.Generic;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx.Model
{
    public class Extra
    {
        public string aiccounting_remote { get; set; }
    }

    public class DocumentStatusResponse
    {
        public DateTime? created { get; set; }
        public DateTime? processed { get; set; }
        public DateTime? queued { get; set; }
        public string name { get; set; }
        public string aiccounting_id { get; set; }
        public object id { get; set; }
        public Extra extra { get; set; }
        public List<object> errors { get; set; }
        public string status { get; set; }

        public bool IsProcessed()
        {
            // Upper-casing makes the comparison case-insensitive, so "processed" also matches; a
            // null status throws a NullReferenceException.
            return this.status.ToUpper() == "PROCESSED";
        }
    }
}
