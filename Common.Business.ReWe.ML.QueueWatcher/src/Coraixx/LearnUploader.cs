/*
 * Uploads single files over HTTP to a password-protected web directory of a remote service,
 * keeping one cookie-based session per instance. UploadFile can copy each file to a debug
 * directory and can skip the upload by setting. Otherwise it creates the HttpClient lazily, reads
 * a request token from the authenticate page and posts the directory password. After a successful
 * login it stores the token and adds the authentication headers to the client, so later calls only
 * PUT files to the WebDAV path. DiscardSession drops the token and the client, so the next upload
 * logs in again.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx
{
   internal class LearnUploader : IDisposable
   {
      private static readonly string BASE_URL = "https://cloud.coraixx.com";
      /// <summary>
      /// Used in the authenticate URL and as the Basic auth user name; the password is sent only in
      /// the authentication form.
      /// </summary>
      private string _webDirName = "";
      private string _webDirPW = "";

      private HttpClientHandler _handler = null;
      private HttpClient _client = null;
      /// <summary>
      /// Empty until authentication succeeds; a non-empty value means the client already carries
      /// the auth headers and can go straight to PutFile.
      /// </summary>
      private string _requestToken;

      public LearnUploader()
      {
         _webDirName = Properties.Settings.Default.CoraixxWebDirName;
         _webDirPW = Properties.Settings.Default.CoraixxWebDirPW;
      }

      private void StartSession()
      {
         // The cookie container stays on the handler so that PostAuthentication can read the
         // session cookie back from it.
         _handler = new HttpClientHandler()
         {
            CookieContainer = new CookieContainer()
         };

         _client = new HttpClient(_handler);
      }

      /// <summary>
      /// Can be called more than once, because the null-conditional disposes do nothing once the
      /// objects are gone.
      /// </summary>
      public void DiscardSession()
      {
         _requestToken = "";
         _client?.Dispose();
         _client = null;
         _handler?.Dispose();
         _handler = null;
      }

      public void Dispose()
      {
         DiscardSession();
      }

      /// <summary>
      /// Returns true when the upload is disabled by setting or the PUT gets Created or NoContent,
      /// and false when authentication or the PUT fails.
      /// </summary>
      public async Task<bool> UploadFile(string filePath, Guid fileGuid)
      {
         if (!string.IsNullOrEmpty(Properties.Settings.Default.DebugOutputDir))
         {
            string copyToFilePath = "";
            FileInfo workFile = null;
            try
            {
               workFile = new FileInfo(filePath);
               // A non-empty Guid plus extension ".PDF" gives
               // "0f8fad5b-d9cb-469f-a165-70867728950e.pdf"; an empty Guid keeps the original file
               // name.
               string fileName = (fileGuid != System.Guid.Empty ? fileGuid.ToString("D") + workFile.Extension?.ToLower() : workFile.Name);
               copyToFilePath = Path.Combine(Properties.Settings.Default.DebugOutputDir, fileName);
               // File.Copy without overwrite throws if the target already exists; such failures
               // are only traced as warnings and do not stop the upload.
               File.Copy(filePath, copyToFilePath);
            }
            catch (Exception ex)
            {
               Static.TraceWarning($"Can't copy file {workFile?.Name} to debug output directory {copyToFilePath}: {ex}");
            }
         }

         // With uploads disabled, the method reports success after the optional debug copy.
         if (!Properties.Settings.Default.DebugEnableUpload)
         {
            return true;
         }

         if (_client == null)
         {
            this.StartSession();
         }

         // Login runs once per session; if it fails, _requestToken stays empty and the next call
         // tries again on the same client.
         if (string.IsNullOrEmpty(_requestToken))
         {
            string requestToken = await this.GetRequestToken();
            if (!string.IsNullOrEmpty(requestToken))
            {
               if (await this.PostAuthentication(requestToken, _webDirPW))
               {
                  _requestToken = requestToken;
                  // The Basic credential is the directory name with an empty password part; for
                  // example, the name "abc" becomes "abc:", which encodes to "YWJjOg==". These are
                  // default headers, so every later request in the session sends them.
                  _client.DefaultRequestHeaders.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(_webDirName + ":")));
                  _client.DefaultRequestHeaders.Add("requesttoken", _requestToken);
                  _client.DefaultRequestHeaders.Add("OCS-APIREQUEST", "true");
                  _client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
               }
               else
               {
                  Static.TraceError("Authentication failed");
               }
            }
            else
            {
               Static.TraceError("Requesttoken is null");
            }
         }

         if (!string.IsNullOrEmpty(_requestToken))
         {
            return await this.PutFile(filePath, fileGuid);
         }
         return false;
      }
      /// <summary>
      /// Returns an empty string when the status is not a success, the marker is missing or
      /// anything throws; each of these is traced, not passed on.
      /// </summary>
      private async Task<string> GetRequestToken()
      {
         string requestToken = "";
         try
         {
            string url = BASE_URL + "/s/" + _webDirName + "/authenticate";

            using (HttpResponseMessage response = _client.GetAsync(url).Result)
            {
               if (response.IsSuccessStatusCode)
               {
                  string result = response.Content.ReadAsStringAsync().Result;
                  int pos = result.IndexOf("<head data-requesttoken=");
                  // The check is pos > 0, so a marker at the very start of the page counts as not
                  // found.
                  if (pos > 0)
                  {
                     int len = result.IndexOf("\">", pos);
                     // 25 skips the 24-character marker and the opening quote: in x<head
                     // data-requesttoken="abc">, pos is 1, the token starts at 26, the closing
                     // quote is at 29, and the length is 29 - 1 - 25 = 3.
                     requestToken = result.Substring(pos + 25, len - pos - 25);
                  }
                  else
                  {
                     throw new Exception("Requesttoken not found. Authentication aborted.");
                  }
               }
               else
               {
                  throw new Exception("Unexpected HTTP StatusCode '" + response.StatusCode.ToString() + "': " + response.ReasonPhrase);
               }
            }

         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
         }

         return requestToken;
      }

      /// <summary>
      /// Success needs a 2xx response and a non-empty cookie with the expected name for the base
      /// URL; errors are traced and give false.
      /// </summary>
      private async Task<bool> PostAuthentication(string requesttoken, string password)
      {
         bool success = false;

         string url = BASE_URL + "/s/" + _webDirName + "/authenticate";

         try
         {
            // The token and the password are URL-encoded for the form body.
            requesttoken = HttpUtility.UrlEncode(requesttoken);
            // These headers are added to the client defaults, so they stay on every later request
            // of this session, including the PUT.
            _client.DefaultRequestHeaders.Add("Origin", "null");
            _client.DefaultRequestHeaders.Add("Sec-Fetch-Mode", "navigate");
            _client.DefaultRequestHeaders.Add("Sec-Fetch-Site", "same-origin");
            _client.DefaultRequestHeaders.Add("Sec-Fetch-User", "?1");
            _client.DefaultRequestHeaders.Add("Upgrade-Insecure-Requests", "1");
            StringContent content = new StringContent("requesttoken=" + requesttoken + "&password=" + HttpUtility.UrlEncode(password), Encoding.UTF8, "application/x-www-form-urlencoded");

            using (HttpResponseMessage response = _client.PostAsync(url, content).Result)
            {
               if (response.IsSuccessStatusCode)
               {
                  // Only the cookie with this exact name counts; any other cookie from the
                  // response is ignored.
                  foreach (Cookie currCookie in _handler.CookieContainer.GetCookies(new Uri(BASE_URL)))
                  {
                     if (currCookie.Name == "occpgkimsl53" && !string.IsNullOrEmpty(currCookie.Value))
                     {
                        success = true;
                        break;
                     }
                  }

                  if (!success)
                  {
                     throw new Exception("Cookie missing or empty. Authentication aborted.");
                  }
               }
               else
               {
                  throw new Exception("Unexpected HTTP StatusCode '" + response.StatusCode.ToString() + "': " + response.ReasonPhrase);
               }
            }

         }
         catch (Exception ex)
         {
            Static.TraceError(ex);
         }
         return success;
      }

      /// <summary>
      /// Uses the same naming rule as the debug copy; if ContentTypeResolver returns no type, the
      /// method fails without contacting the server.
      /// </summary>
      private async Task<bool> PutFile(string filePath, Guid fileGuid)
      {
         bool success = false;
         FileInfo workFile = new FileInfo(filePath);
         string documentType = Business.ContentTypeResolver.GetContentType(workFile);
         if (!string.IsNullOrEmpty(documentType))
         {
            string fileName = (fileGuid != System.Guid.Empty ? fileGuid.ToString("D") + workFile.Extension?.ToLower() : workFile.Name);
            string url = BASE_URL + "/public.php/webdav/" + fileName;

            try
            {
               if (workFile.Exists)
               {
                  // The whole file is read into memory before it is sent.
                  using (var fileStream = new MemoryStream(File.ReadAllBytes(workFile.FullName)))
                  {
                     StreamContent content = new StreamContent(fileStream)
                     {
                        Headers = {
                           ContentType = new MediaTypeHeaderValue(documentType),
                           ContentDisposition = new ContentDispositionHeaderValue("attachment")
                           {
                              FileName = fileName
                           }
                        }
                     };

                     using (HttpResponseMessage response = _client.PutAsync(url, content).Result)
                     {
                        // Created means a new document. NoContent also counts as success, with a
                        // warning that the document already exists, and any other status throws
                        // and ends as false.
                        if (response.StatusCode == HttpStatusCode.Created)
                        {
                           success = true;
                        }
                        else if (response.StatusCode == HttpStatusCode.NoContent)
                        {
                           success = true;
                           Static.TraceWarning("Document '" + fileName + "' already exists (HTTP StatusCode '" + response.StatusCode.ToString() + "': " + response.ReasonPhrase + ")");
                        }
                        else
                        {
                           throw new Exception("Unexpected HTTP StatusCode '" + response.StatusCode.ToString() + "': " + response.ReasonPhrase);
                        }
                     }
                  }
               }
               else
               {
                  throw new FileNotFoundException("File not found: " + workFile.FullName);
               }
            }
            catch (Exception ex)
            {
               Static.TraceError(ex);
            }
         }
         else
         {
            Static.TraceError("Unexpected file type: " + workFile.Name);
         }
         return success;
      }
   }
}
