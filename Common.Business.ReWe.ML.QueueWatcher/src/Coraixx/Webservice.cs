/*
 * Wraps the document service's HTTP API: Predict and LearnDocument post a file as multipart form
 * data to the documents process endpoint, LearnCSV posts a CSV file to the accounting training
 * endpoint, and GetStatus and GetDetails read results for one document by name. Each instance owns
 * one HttpClient whose Basic header is set once in the constructor, and every successful reply
 * body is kept in LastJason. When DebugOutputDir is set, uploaded files and status or details
 * replies are also copied there, into a per-instance subfolder if a subDir was given. Failures are
 * logged and turned into null results rather than thrown.
 */
using Common.Business.ReWe.ML.QueueWatcher.Coraixx.Model;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx
{
   /// <summary>
   /// Client for the document service's REST API, using Basic authentication with the configured
   /// API user on every request.
   /// </summary>
   internal class Webservice : IDisposable
   {
      /// <summary>
      /// Expression-bodied, so the setting is read again each time a URL is built.
      /// </summary>
      private static string BASE_URL => Properties.Settings.Default.CoraixxBaseUrl;
      /// <summary>
      /// Stays null when no subDir is passed, and then debug copies go straight into
      /// DebugOutputDir.
      /// </summary>
      private string _subDir;
      /// <summary>
      /// One client per instance, created by the field initializer; headers added in the
      /// constructor go out with every request this instance makes.
      /// </summary>
      private HttpClient _client = new HttpClient();

      /// <summary>
      /// Holds the raw JSON of the last successful response; WriteJsonDebugFile writes this value,
      /// so it must be set before that call.
      /// </summary>
      public string LastJason { get; private set; }

      /// <summary>
      /// Passes a null subDir, so this instance writes no debug subfolder and the postfix is never
      /// used.
      /// </summary>
      public Webservice() : this(null, "")
      {
      }

      /// <summary>
      /// postfixDir only matters when subDir is non-empty; for example "Learn" and "A" give
      /// "Learn_[&lt;local time&gt;]_A", while an empty subDir ignores "A".
      /// </summary>
      public Webservice(string subDir, string postfixDir)
      {
         if (!string.IsNullOrEmpty(subDir))
         {
            // The start time is part of the debug folder name, so each instance writes to its own
            // folder; two instances created in the same second share one.
            _subDir = subDir + "_[" + DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss") + "]";
            if (!string.IsNullOrEmpty(postfixDir))
            {
               _subDir = _subDir + "_" + postfixDir;
            }
         }

         // The credentials are read once here, so a later change to the settings does not reach an
         // existing instance.
         string user = Properties.Settings.Default.CoraixxAPIUser;
         string password = Properties.Settings.Default.CoraixxAPIPW;
         _client.DefaultRequestHeaders.Add("Authorization", "Basic " + GetAuthString(user, password));
      }

      /// <summary>
      /// After this _client is null, so any later request fails with an exception that the method's
      /// catch block logs before it returns null.
      /// </summary>
      public void Dispose()
      {
         _client.Dispose();
         _client = null;
      }

      /// <summary>
      /// Example: user "u" and password "p" give "u:p", whose bytes encode to "dTpw".
      /// </summary>
      private string GetAuthString(string user, string password)
      {
         string credentials = user + ":" + password;
         // ASCII encoding turns characters outside ASCII in the user or password into '?'.
         return Convert.ToBase64String(Encoding.ASCII.GetBytes(credentials));
      }

      /// <summary>
      /// Builds the single file part of a multipart body: the part is named "document", carries the
      /// given file name and is typed with the resolved content type.
      /// </summary>
      private StreamContent CreateFileContent(Stream stream, string fileName, string contentType)
      {
         return new StreamContent(stream)
         {
            Headers = {
               ContentDisposition = new ContentDispositionHeaderValue("file")
               {
                  Name = "document",
                  FileName = fileName
               },
               ContentType = new MediaTypeHeaderValue(contentType)
            }
         };
      }

      /// <summary>
      /// Unlike LearnDocument, this makes no debug copy and ignores DebugEnableUpload, so it always
      /// contacts the service. It contains no await, so all of its work runs on the calling thread
      /// before the already completed task is returned.
      /// </summary>
      public async Task<DocumentsProcessResponse[]> Predict(string filePath, Guid fileGuid)
      {
         DocumentsProcessResponse[] result = null;
         try
         {
            FileInfo workFile = new FileInfo(filePath);
            // An empty content type means the file type is not supported; the method then logs and
            // returns null without reading the file.
            string documentType = Business.ContentTypeResolver.GetContentType(workFile);
            if (!string.IsNullOrEmpty(documentType))
            {
               if (workFile.Exists)
               {
                  // The whole file is loaded into memory, so file size is bounded by available
                  // memory.
                  byte[] fileContent = File.ReadAllBytes(filePath);
                  string url = BASE_URL + "/api/v1/documents/process/";
                  // Example: a file "scan.PDF" with a non-empty guid is sent as "<guid>.pdf"; with
                  // Guid.Empty it is sent as "scan.PDF".
                  string fileName = (fileGuid != System.Guid.Empty ? fileGuid.ToString("D") + workFile.Extension?.ToLower() : workFile.Name);
                  // PostFileMultipart returns "" for an error status and null for an exception;
                  // either skips deserialisation, so the result stays null.
                  string json = PostFileMultipart(url, fileContent, fileName, documentType);
                  if (!string.IsNullOrEmpty(json))
                  {
                     // Null is returned when the post fails, when the type is unknown, when the
                     // file is missing, or when parsing throws.
                     result = JsonConvert.DeserializeObject<DocumentsProcessResponse[]>(json);
                  }
               }
               else
               {
                  Static.TraceError("File '" + workFile.FullName + "' not found");
               }
            }
            else
            {
               Static.TraceError("Unknown content type for file '" + workFile.Name + "'");
            }
         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
         }
         return result;
      }

      /// <summary>
      /// Copies the file for debugging, then posts it to the same endpoint as Predict; the copy
      /// step never blocks the upload, since its errors are only logged as warnings.
      /// </summary>
      public DocumentsProcessResponse[] LearnDocument(string filePath, Guid fileGuid)
      {
         if (!string.IsNullOrEmpty(Properties.Settings.Default.DebugOutputDir))
         {
            string copyToFilePath = "";
            FileInfo workFile = null;
            try
            {
               workFile = new FileInfo(filePath);
               string fileName = (fileGuid != System.Guid.Empty ? fileGuid.ToString("D") + workFile.Extension?.ToLower() : workFile.Name);
               string outputDir = Properties.Settings.Default.DebugOutputDir;
               // The subfolder is created on first use, so an instance that never copies a file
               // leaves no folder behind.
               if (!string.IsNullOrEmpty(_subDir))
               {
                  outputDir = Path.Combine(outputDir, _subDir);
                  if (!Directory.Exists(outputDir))
                  {
                     Directory.CreateDirectory(outputDir);
                  }
               }
               copyToFilePath = Path.Combine(outputDir, fileName);
               // Without overwrite, copying a second file with the same name into the same folder
               // throws, and the catch below only logs it.
               File.Copy(filePath, copyToFilePath);
            }
            catch (Exception ex)
            {
               Static.TraceWarning($"Can't copy file {workFile?.Name} to debug output directory {copyToFilePath}: {ex}");
            }
         }

         // This check follows the debug copy, so files are still collected locally while uploads
         // are off.
         if (!Properties.Settings.Default.DebugEnableUpload)
         {
            // With uploads off this returns a placeholder holding only the bare file name, so
            // callers can go on without a reply from the service.
            return new DocumentsProcessResponse[] { new DocumentsProcessResponse() { internal_name = new FileInfo(filePath).Name } };
         }

         DocumentsProcessResponse[] result = null;
         try
         {
            FileInfo workFile = new FileInfo(filePath);
            string documentType = Business.ContentTypeResolver.GetContentType(workFile);
            if (!string.IsNullOrEmpty(documentType))
            {
               if (workFile.Exists)
               {
                  byte[] fileContent = File.ReadAllBytes(filePath);
                  Static.TraceVerbose("--" + fileGuid.ToString("D") + " Reading file done");
                  string url = "";
                  // CSV files are rejected here; they belong to LearnCSV.
                  if (workFile.Extension.Equals(".csv", StringComparison.InvariantCulture))
                  {
                     // Thrown inside the try, so the caller receives null after the log; the
                     // comparison is case-sensitive, so only a lowercase ".csv" extension stops
                     // here.
                     throw new Exception("Wrong file extension: " + workFile.Extension);
                  }
                  url = BASE_URL + "/api/v1/documents/process/";
                  string fileName = (fileGuid != System.Guid.Empty ? fileGuid.ToString("D") + workFile.Extension?.ToLower() : workFile.Name);
                  string json = PostFileMultipart(url, fileContent, fileName, documentType);
                  Static.TraceVerbose("--" + fileGuid.ToString("D") + " Webservice upload " + (!string.IsNullOrEmpty(json) ? "successfull" : "failed"));
                  if (!string.IsNullOrEmpty(json))
                  {
                     result = JsonConvert.DeserializeObject<DocumentsProcessResponse[]>(json);
                  }
               }
               else
               {
                  Static.TraceError("File '" + workFile.FullName + "' not found");
               }
            }
            else
            {
               Static.TraceError("Unknown content type for file '" + workFile.Name + "'");
            }
         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
         }
         return result;
      }

      /// <summary>
      /// Mirrors LearnDocument's debug copy and upload switch, but only files whose extension is
      /// exactly ".csv" reach the training endpoint; anything else is logged and gives null.
      /// </summary>
      public TrainAccountingPredictionResponse[] LearnCSV(string filePath, Guid fileGuid)
      {
         if (!string.IsNullOrEmpty(Properties.Settings.Default.DebugOutputDir))
         {
            string copyToFilePath = "";
            FileInfo workFile = null;
            try
            {
               workFile = new FileInfo(filePath);
               string fileName = (fileGuid != System.Guid.Empty ? fileGuid.ToString("D") + workFile.Extension?.ToLower() : workFile.Name);
               string outputDir = Properties.Settings.Default.DebugOutputDir;
               if (!string.IsNullOrEmpty(_subDir))
               {
                  outputDir = Path.Combine(outputDir, _subDir);
                  if (!Directory.Exists(outputDir))
                  {
                     Directory.CreateDirectory(outputDir);
                  }
               }
               copyToFilePath = Path.Combine(outputDir, fileName);
               File.Copy(filePath, copyToFilePath);
            }
            catch (Exception ex)
            {
               Static.TraceWarning($"Can't copy file {workFile?.Name} to debug output directory {copyToFilePath}: {ex}");
            }
         }

         if (!Properties.Settings.Default.DebugEnableUpload)
         {
            // With uploads off this placeholder carries the full path, whereas LearnDocument's
            // placeholder carries only the file name.
            return new TrainAccountingPredictionResponse[] { new TrainAccountingPredictionResponse() { internal_name = filePath } };
         }

         try
         {
            FileInfo workFile = new FileInfo(filePath);
            string documentType = Business.ContentTypeResolver.GetContentType(workFile);
            if (!string.IsNullOrEmpty(documentType))
            {
               if (workFile.Exists)
               {
                  byte[] fileContent = File.ReadAllBytes(filePath);
                  string url = "";
                  // Case-sensitive as in LearnDocument, so a file ending in ".CSV" falls into the
                  // else branch and is rejected.
                  if (workFile.Extension.Equals(".csv", StringComparison.InvariantCulture))
                  {
                     url = BASE_URL + "/api/v1/training_data/process/accounting_prediction/";
                  }
                  else
                  {
                     // Caught below like every other failure here, so the method returns null
                     // after logging.
                     throw new Exception("Wrong file extension: " + workFile.Extension);
                  }
                  string fileName = (fileGuid != System.Guid.Empty ? fileGuid.ToString("D") + workFile.Extension?.ToLower() : workFile.Name);
                  // When the post fails, PostCSVFile returns "" or null; both deserialise to null,
                  // which is what this method then returns.
                  return JsonConvert.DeserializeObject<TrainAccountingPredictionResponse[]>(PostCSVFile(url, fileContent, fileName, documentType));
               }
               else
               {
                  // A missing file, an unknown type and any exception all end in the same null
                  // return at the bottom.
                  Static.TraceError("File '" + workFile.FullName + "' not found");
               }
            }
            else
            {
               Static.TraceError("Unknown content type for file '" + workFile.Name + "'");
            }
         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
         }
         return null;
      }

      /// <summary>
      /// Returns the body on a success status, "" on an error status and null on an exception. The
      /// response is not disposed.
      /// </summary>
      private string PostFileMultipart(string url, byte[] fileContent, string fileName, string contentType)
      {
         // The body carries exactly one part, the file built by CreateFileContent.
         MultipartFormDataContent content = new MultipartFormDataContent();
         content.Add(CreateFileContent(new MemoryStream(fileContent), fileName, contentType));
         try
         {
            // Blocking on Result keeps this method synchronous; the calling thread waits until the
            // whole reply has arrived.
            HttpResponseMessage response = _client.PostAsync(url, content).Result;
            if (response.IsSuccessStatusCode)
            {
               string json = response.Content.ReadAsStringAsync().Result;
               // Set only on success, so after a failed call LastJason still holds the previous
               // reply.
               LastJason = json;
               return json;
            }
            Static.TraceError("Unexpected HTTP Status Code " + response.StatusCode.ToString() + " " + response.ReasonPhrase);
            // Separates an error status ("") from an exception (null) for callers that check the
            // two cases.
            return "";
         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
         }
         return null;
      }

      /// <summary>
      /// Same return contract as PostFileMultipart: the body on a success status, "" on an error
      /// status, null on an exception. The single part is named "file" and always typed text/csv.
      /// </summary>
      private string PostCSVFile(string url, byte[] fileContent, string fileName, string contentType)
      {
         StreamContent fileStreamContent = new StreamContent(new MemoryStream(fileContent));
         fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue("text/csv");
         fileStreamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
         {
            Name = "file",
            FileName = "testfile.csv"
         };
         MultipartFormDataContent content = new MultipartFormDataContent();
         content.Add(fileStreamContent);
         try
         {
            // Blocks the calling thread exactly as PostFileMultipart does.
            HttpResponseMessage response = _client.PostAsync(url, content).Result;
            if (response.IsSuccessStatusCode)
            {
               string json = response.Content.ReadAsStringAsync().Result;
               LastJason = json;
               return json;
            }
            Static.TraceError("Unexpected HTTP Status Code " + response.StatusCode.ToString() + " " + response.ReasonPhrase);
            return "";
         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
         }
         return null;
      }

      /// <summary>
      /// Returns null for an empty name, an error status, an exception, or a body too short to hold
      /// a status; only a parsed reply is non-null.
      /// </summary>
      public DocumentStatusResponse GetStatus(string fileName)
      {
         if (string.IsNullOrEmpty(fileName))
         {
            return null;
         }

         // The name is put into the URL path without escaping, so it must already be safe to use
         // in a URL.
         string url = BASE_URL + "/api/v1/documents/" + fileName + "/status/";
         try
         {
            HttpResponseMessage response = _client.GetAsync(url).Result;
            if (response.IsSuccessStatusCode)
            {
               string json = response.Content.ReadAsStringAsync().Result;
               LastJason = json;
               // The debug file is written before parsing, so replies that later fail to parse are
               // still on disk.
               WriteJsonDebugFile(fileName);
               // Bodies of two characters or fewer, for example "{}" or "[]", are treated as no
               // status and give null.
               if (!string.IsNullOrEmpty(json) && json.Length > 2)
               {
                  // A body that is not valid JSON for this type throws here, and the catch below
                  // turns that into null.
                  return JsonConvert.DeserializeObject<DocumentStatusResponse>(json);
               }
               return null;
            }
            Static.TraceError("Unexpected HTTP Status Code " + response.StatusCode.ToString() + " " + response.ReasonPhrase);
            return null;
         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
            return null;
         }
      }

      /// <summary>
      /// Returns the raw details JSON without parsing it; null means an empty name, an error status
      /// or an exception.
      /// </summary>
      public string GetDetails(string fileName)
      {
         if (string.IsNullOrEmpty(fileName))
         {
            return null;
         }

         string url = BASE_URL + "/api/v1/documents/" + fileName + "/details/";
         try
         {
            HttpResponseMessage response = _client.GetAsync(url).Result;
            if (response.IsSuccessStatusCode)
            {
               string json = response.Content.ReadAsStringAsync().Result;
               LastJason = json;
               // Writes to the same "<fileName>.json" path that GetStatus uses, so status and
               // details replies for one document replace each other.
               WriteJsonDebugFile(fileName);
               return json;
            }
            Static.TraceError("Unexpected HTTP Status Code " + response.StatusCode.ToString() + " " + response.ReasonPhrase);
            return null;
         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
            return null;
         }
      }

      /// <summary>
      /// Writes the current LastJason, not a passed value, so it must run right after the reply is
      /// stored.
      /// </summary>
      private void WriteJsonDebugFile(string fileName)
      {
         string jsonFilePath = "";
         try
         {
            // With no debug directory configured nothing is written and no warning is logged.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.DebugOutputDir))
            {
               string outputDir = Properties.Settings.Default.DebugOutputDir;
               if (!string.IsNullOrEmpty(_subDir))
               {
                  outputDir = Path.Combine(outputDir, _subDir);
                  if (!Directory.Exists(outputDir))
                  {
                     Directory.CreateDirectory(outputDir);
                  }
               }
               // A later status or details call for the same name overwrites this file, so only
               // the last reply is kept.
               jsonFilePath = Path.Combine(outputDir, fileName + ".json");
               File.WriteAllText(jsonFilePath, LastJason);
            }
         }
         catch (Exception ex)
         {
            // Write failures are only logged as warnings, so a debug file problem never changes
            // the result of GetStatus or GetDetails.
            Static.TraceWarning($"Can't create file {fileName} in debug output directory {jsonFilePath}: {ex}");
         }
      }
   }
}
