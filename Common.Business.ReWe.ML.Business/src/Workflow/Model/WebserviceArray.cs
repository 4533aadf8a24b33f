/*
 * Wraps an object array under a response field for storage.
 */
using Newtonsoft.Json;

namespace Common.Business.ReWe.ML.Business.Workflow.Model
{
    public class WebserviceArray
    {
        [JsonProperty] public object[] response;

        public WebserviceArray() { }
    }
}
