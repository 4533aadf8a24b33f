using Common.Business.ReWe.ML.Business.Workflow.Model;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;

namespace Common.Business.ReWe.ML.Business.Tools
{
    public class WorkFile
    {
        public DirectoryInfo ParentDir       { get; private set; }
        public State         CurrentState    { get; private set; }
        public FileInfo      CurrentFile     { get; private set; }
        public string        CurrentFilePath => CurrentFile.FullName;

        public string              DownloadFileName { get; set; }
        public WorkflowFileContent FileContent      { get; set; }

        public WorkFile(string filePath)
        {
            ChangeFilePath(filePath);
            // FileContent is null when the file could not be parsed. Moves then fall back to
            // moving the file unchanged.
            FileContent = WorkflowFileContent.ReadFile(filePath);
        }

        public Guid GetFileNameAsGuid()
        {
            var fileName = "";
            switch (CurrentState)
            {
                case State.ToUpload:
                case State.Uploading:
                case State.Uploaded:
                    fileName = CurrentFile.Name.Replace(CurrentFile.Extension, "");
                    break;
                case State.ToDownload:
                case State.Downloading:
                case State.Downloaded:
                    var downloadExtension = new FileInfo(DownloadFileName).Extension;
                    // Example: abc.json gives abc, and a name without an extension is used as is.
                    // A name that is not a GUID yields Guid.Empty instead of throwing.
                    fileName = downloadExtension.Length > 0 ? DownloadFileName.Replace(downloadExtension, "") : DownloadFileName;
                    break;
                default: throw new ArgumentException("Unexpected State: " + CurrentState);
            }
            if (!Guid.TryParse(fileName, out var guid)) { guid = Guid.Empty; }
            return guid;
        }

        public void ChangeFilePath(string newFilePath)
        {
            CurrentState = GetStateFromFilePath(newFilePath);
            CurrentFile  = new FileInfo(newFilePath);
            // This is the parent of the state folder. For Root\ToUpload\x.json it is Root, so
            // GetFilePathForState builds paths such as Root\Uploading\x.json.
            ParentDir    = CurrentFile.Directory.Parent;

            if (CurrentState == State.ToDownload) { DownloadFileName = CurrentFile.Name.Replace(CurrentFile.Extension, ""); }
        }
        public string GetFilePathForState(State state) { return Path.Combine(ParentDir.FullName, state.ToString(), CurrentFile.Name); }

        public static State GetStateFromFilePath(string filePath)
        {
            var allValues = new[] { State.ToUpload, State.Uploading, State.Uploaded, State.ToDownload, State.Downloading, State.Downloaded };
            filePath = filePath.ToLower();
            // The whole lowercased path is searched, and the first listed state found wins. If
            // nothing matches, default(State) is returned, which is ToUpload.
            return allValues.FirstOrDefault(s => filePath.Contains(s.ToString().ToLower()));
        }

        public bool MoveToNexState()
        {
            if (!CurrentFile.Exists) { return false; }

            string destinationFile = "";

            // States without a successor leave the destination empty, so the move is refused.
            if (CurrentState == State.ToUpload)           { destinationFile = GetFilePathForState(State.Uploading);   }
            else if (CurrentState == State.Uploading)     { destinationFile = GetFilePathForState(State.Uploaded);    }
            else if (CurrentState == State.ToDownload)    { destinationFile = GetFilePathForState(State.Downloading); }
            else if (CurrentState == State.Downloading)   { destinationFile = GetFilePathForState(State.Downloaded);  }

            if (string.IsNullOrEmpty(destinationFile)) { "Destination file is null".TraceError(this); return false; }

            try
            {
                if (File.Exists(destinationFile))
                {
                    ("Destination file already exists: " + destinationFile + " Overwrighting file...").TraceWarning(this);
                    File.Delete(destinationFile);
                }
                // Parsed content is written as fresh JSON, including responses added since it was
                // read, and the old file is deleted.
                if (FileContent != null)
                {
                    var serialized = JsonConvert.SerializeObject(FileContent);
                    File.WriteAllText(destinationFile, serialized);
                    File.Delete(CurrentFilePath);
                }
                else { CurrentFile.MoveTo(destinationFile); }
                // Re-deriving the state from the new path is what advances CurrentState.
                ChangeFilePath(destinationFile);
                return true;
            }
            catch (Exception e) { e.TraceError(this); return false; }
        }
        public bool CopyToDownload()
        {
            if (!CurrentFile.Exists)              { return false; }
            if (CurrentState != State.Uploaded)   { return false; }

            string destinationFile = GetFilePathForState(State.ToDownload);

            if (string.IsNullOrEmpty(destinationFile)) { "Destination file is null".TraceError(this); return false; }

            try
            {
                if (File.Exists(destinationFile))
                {
                    ("Destination file already exists: " + destinationFile).TraceWarning(this);
                    // An existing copy is left untouched and reported as failure.
                    return false;
                }
                // DownloadFileName replaces the file name in the target folder. This object keeps
                // pointing at the uploaded file.
                if (!string.IsNullOrEmpty(DownloadFileName)) { destinationFile = Path.Combine(new FileInfo(destinationFile).DirectoryName, DownloadFileName); }
                CurrentFile.CopyTo(destinationFile);
                return true;
            }
            catch (Exception e) { e.TraceError(this); return false; }
        }

        public enum State { ToUpload, Uploading, Uploaded, ToDownload, Downloading, Downloaded, Ignored }
    }
}
