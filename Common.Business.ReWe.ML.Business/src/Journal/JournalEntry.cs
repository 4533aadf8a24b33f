/*
 * Lists the journal files of one stage directory as entries whose BuchungsId comes from the file
 * name, and moves an entry's file to another stage. JournalEntryWorker reads the file names once
 * when constructed and is its own enumerator. Because GetEnumerator rewinds the one shared
 * position, two enumerations running at once disturb each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Business.ReWe.ML.Business.Tools;


namespace Common.Business.ReWe.ML.Business.Journal
{
	public class JournalEntry
	{
		public Guid BuchungsId { get; set; }
		public string FilePath { get; set; }
	}

	public class JournalEntryWorker : IEnumerator<JournalEntry>, IEnumerable<JournalEntry>
	{
		public enum JournalType
		{
			ToUpload,
			Uploading,
			Uploaded
		}

		private readonly JournalPathFinder _pathFinder;
		private readonly List<string> _journalFileNames;
		private int _journalPos;
		internal IEnumerable<JournalEntry> JournalEntries => this;
		object IEnumerator.Current => Current;

		internal JournalEntryWorker(JournalPathFinder pathFinder, JournalType journalType)
		{
			_pathFinder = pathFinder;
			// Files created or moved after construction are not reflected; the list stays as read
			// here.
			_journalFileNames = Directory.EnumerateFiles(_pathFinder.GetPathForJournalType(journalType)).ToList();
			_journalPos = -1;
		}

		/// <summary>
		/// Deleting first lets File.Move succeed when the target name already exists; any
		/// IOException from the delete or the move is only traced, and the source file stays where
		/// it was.
		/// </summary>
		internal void MoveToJournal(JournalEntry journalEntry, JournalType journalType)
		{
			string newFilePath = _pathFinder.GetPathForJournalType(journalType);
			string fileName = Path.GetFileName(journalEntry.FilePath);
			if (fileName != null)
			{
				string destFileName = Path.Combine(newFilePath, fileName);
				try
				{
					File.Delete(destFileName);
					File.Move(journalEntry.FilePath, destFileName);
				}
				catch (IOException ioException)
				{
					Static.Trace.TraceInformation($"Moving file {journalEntry.FilePath} to {destFileName} wasn't successful, cause {destFileName} already exist!", ioException);
				}
			}
		}

		public bool MoveNext()
		{
			_journalPos++;
			return _journalPos < _journalFileNames.Count;
		}

		public void Reset()
		{
			_journalPos = -1;
		}

		/// <summary>
		/// A new entry is built on each read, and a file name that does not parse as a Guid leaves
		/// BuchungsId as Guid.Empty. Reading before MoveNext, at position -1, throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public JournalEntry Current
		{
			get
			{
				var journalEntry = new JournalEntry
				{
					FilePath = _journalFileNames[_journalPos],
				};
				if (Guid.TryParse(Path.GetFileNameWithoutExtension(journalEntry.FilePath), out var buchungsId))
				{
					journalEntry.BuchungsId = buchungsId;
				}

				return journalEntry;
			}
		}

		public IEnumerator<JournalEntry> GetEnumerator()
		{
			_journalPos = -1;
			return this;
		}

		public void Dispose()
		{
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			_journalPos = -1;
			return GetEnumerator();
		}
	}
}
