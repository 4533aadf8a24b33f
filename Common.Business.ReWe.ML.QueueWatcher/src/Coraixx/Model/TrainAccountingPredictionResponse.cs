/*
 * Holds one entry of the reply to a CSV upload, with the document reply's fields except the
 * creation time.
 */
namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx.Model
{
    class TrainAccountingPredictionResponse
    {
        public string internal_name { get; set; }
        public string original_name { get; set; }
        public int size { get; set; }
        public string bytes_str { get; set; }
        public object warnings { get; set; }
        public object errors { get; set; }
    }
}
