/*
 * Holds a workflow file's JSON content: journal data plus upload and status responses that are
 * appended over time. ReadFile accepts either a bare journal object or the full structure. It
 * returns an empty instance for an empty file and null when reading fails. TryDeserializeJson
 * validates against a schema generated from the target type and returns default on any validation
 * message or exception.
 */
using Common.Business.ReWe.ML.Business.Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using System;
using System.IO;
using System.Linq;

namespace Common.Business.ReWe.ML.Business.Workflow.Model
{
    public class WorkflowFileContent
    {
        public Journal.JournalWriter.JournalContent JournalContent;
        public WebserviceResponse[]                 UploadResponses = new WebserviceResponse[0];
        public WebserviceResponse[]                 StatusResponses = new WebserviceResponse[0];

        private WorkflowFileContent() { }

        public void AddUploadResponse(object response)
        {
            // Arrays are wrapped so that the stored Response is an object with a response property
            // rather than a bare array.
            if (response is object[] array) { response = new WebserviceArray { response = array }; }

            // Handles the null an explicit JSON null would leave. Each add grows the array by
            // exactly one slot.
            if (UploadResponses == null) { UploadResponses = new WebserviceResponse[1]; }
            else { Array.Resize(ref UploadResponses, UploadResponses.Length + 1); }

            UploadResponses[UploadResponses.Length - 1] = new WebserviceResponse { Response = response, Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
        }
        public void AddStatusResponse(object response)
        {
            if (StatusResponses == null) { StatusResponses = new WebserviceResponse[1]; }
            else { Array.Resize(ref StatusResponses, StatusResponses.Length + 1); }

            StatusResponses[StatusResponses.Length - 1] = new WebserviceResponse { Response = response, Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
        }

        public static WorkflowFileContent ReadFile(string filePath)
        {
            try
            {
                string data = File.ReadAllText(filePath);
                // An empty file yields content with empty response arrays, not null.
                if (string.IsNullOrEmpty(data)) { return new WorkflowFileContent(); }

                // Try to deserialize to version 1 first, else deserialize to latest version
                var initialJournaling = TryDeserializeJson<Journal.JournalWriter.JournalContent>(data);
                // Data that validates as a bare journal is wrapped with no responses. Anything
                // else is parsed as the full structure, which may return null.
                if (initialJournaling != null) { return new WorkflowFileContent { JournalContent = initialJournaling }; }

                return TryDeserializeJson<WorkflowFileContent>(data);
            }
            catch (Exception e) { e.TraceError(); }
            return null;
        }

        private static T TryDeserializeJson<T>(string json)
        {
            T result = default;
            try
            {
                var schemaGenerator = new JsonSchemaGenerator();
                var schema          = schemaGenerator.Generate(typeof(T));

                // Date strings in dd.MM.yyyy form are recognized while reading.
                var reader = new JsonValidatingReader(new JsonTextReader(new StringReader(json)) { DateFormatString = "dd.MM.yyyy" })
                {
                    Schema = schema
                };

                var messages                 = new System.Collections.Generic.List<Exception>();
                reader.ValidationEventHandler += (o, a) => messages.Add(a.Exception);

                var serializer = new JsonSerializer();
                result = serializer.Deserialize<T>(reader);

                // Any validation message rejects the result, even after deserialization succeeded.
                if (result == null || messages.Any(e => e != null)) { return default; }
            }
            catch (Exception) { /* Ignore */ }
            return result;
        }
    }
}
