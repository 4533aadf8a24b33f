/*
 * Holds one entry of the reply to a document upload: stored and original names, size, byte string,
 * warnings, errors and creation time.
 */
using System;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx.Model
{
    public class DocumentsProcessResponse
    {
        public string internal_name { get; set; }
        public string original_name { get; set; }
        public int size { get; set; }
        public string bytes_str { get; set; }
        public object warnings { get; set; }
        public object errors { get; set; }
        public DateTime created { get; set; }
    }
}
