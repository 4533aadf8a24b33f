/*
 * Pairs one web service reply with its formatted timestamp string.
 */
using Newtonsoft.Json;

namespace Common.Business.ReWe.ML.Business.Workflow.Model
{
    public class WebserviceResponse
    {
        [JsonProperty] public string Timestamp;
        [JsonProperty] public object Response;
    }
}
