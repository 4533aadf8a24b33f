/*
 * Resolves the profile directories where journal files for one machine-learning system and client
 * live, one per stage, plus a test upload file. Each path is computed once per instance through
 * FileSystemProfileProvider and kept in _paths, so a reused finder returns cached paths and a new
 * finder resolves them again.
 */
using System.Collections.Generic;
using System.IO;
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Common.Business.ReWe.ML.Business.Tools;

namespace Common.Business.ReWe.ML.Business.Journal
{
	public class JournalPathFinder
	{
		private readonly MachineLearningSystem _machineLearningSystem;
		private readonly MandantIdent _mandantIdent;
		private const string ToUploadSubContext = "ToUpload";
		private const string UploadingSubContext = "Uploading";
		private const string UploadededSubContext = "Uploaded";
		private const string UploadTestContext = "UploadTest";

		/// <summary>
		/// Covers all three JournalType values, so the indexer in GetPathForJournalType finds an
		/// entry for every stage.
		/// </summary>
		private readonly Dictionary<JournalEntryWorker.JournalType, string> _journalTypeToSubContextDictionary = new Dictionary<JournalEntryWorker.JournalType, string>()
		{
			{ JournalEntryWorker.JournalType.ToUpload, ToUploadSubContext },
			{ JournalEntryWorker.JournalType.Uploading, UploadingSubContext },
			{ JournalEntryWorker.JournalType.Uploaded, UploadededSubContext }
		};

		/// <summary>
		/// Keyed by sub-context name; the UploadTest entry holds a file path, the other entries
		/// hold directories.
		/// </summary>
		private readonly Dictionary<string, string> _paths = new Dictionary<string, string>();

		internal JournalPathFinder(MachineLearningSystem machineLearningSystem, MandantIdent mandantIdent)
		{
			_machineLearningSystem = machineLearningSystem;
			_mandantIdent = mandantIdent;
		}

		internal string GetPathForJournalType(JournalEntryWorker.JournalType journalType)
		{
			return GetCreatePath(_journalTypeToSubContextDictionary[journalType]);
		}

		internal string GetPathForToUpload()
		{
			return GetCreatePath(ToUploadSubContext);
		}

		internal string GetPathForUploading()
		{
			return GetCreatePath(UploadingSubContext);
		}

		internal string GetPathForUploaded()
		{
			return GetCreatePath(UploadededSubContext);
		}

		internal string GetTestFileNameForUpload()
		{
			if (!_paths.ContainsKey(UploadTestContext))
			{
				ProfileContext profileContext = GetProfileContext(UploadTestContext);
				FileSystemProfileProvider pathProvider = new FileSystemProfileProvider();
				_paths.Add(UploadTestContext, pathProvider.GetProfileLocation(profileContext) + "\\upload.csv");
			}

			return _paths[UploadTestContext];
		}

		private string GetCreatePath(string subContext)
		{
			if (!_paths.ContainsKey(subContext))
			{
				ProfileContext profileContext = GetProfileContext(subContext);
				FileSystemProfileProvider pathProvider = new FileSystemProfileProvider();
				_paths.Add(subContext, pathProvider.GetProfileLocation(profileContext));
			}

			return _paths[subContext];
		}

		private ProfileContext GetProfileContext(string subContext)
		{
			// The system is formatted as its numeric enum value, and the client number gets a K
			// prefix when IsKanzleiMandant is set. Example: MandantenNr 1234 with IsKanzleiMandant
			// true and sub-context ToUpload gives MachineLearning\<system number>\K1234\ToUpload.
			return new ProfileContext(ProfileType.Directory, ModuleNumber.ReWe, 0, $"MachineLearning" + $"\\{_machineLearningSystem:D}\\" + (_mandantIdent.IsKanzleiMandant ? $"K{_mandantIdent.MandantenNr}" : $"{_mandantIdent.MandantenNr}") + $"\\{subContext}");
		}
	}
}
