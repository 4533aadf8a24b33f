/*
 * Serializes a JournalContent to JSON and stores it as a file named after the booking Guid in the
 * ToUpload directory of a JournalPathFinder. The IBuchung overload only resolves the Guid and
 * delegates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Common.Business.ReWe.ML.Business.Tools;
using Newtonsoft.Json;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Journal
{
	public class JournalWriter
	{
		public class JournalContent
		{
			public DateTime WjBeginn { get; set; }
			public MandantIdent MandantIdent { get; set; } = new MandantIdent(0, false);
			public List<Guid> BuchungsIds { get; private set; } = new List<Guid>();
		}

		public static void Write(JournalPathFinder pathFinder, IBuchung buchung, MachineLearningSystemTask task, JournalContent journalContent)
		{
			Guid buchungsGuid = buchung.GetCreateBuchungsGuid(true);
			Write(pathFinder, buchungsGuid, task, journalContent);
		}

		public static void Write(JournalPathFinder pathFinder, Guid buchungsGuid, MachineLearningSystemTask task, JournalContent journalContent)
		{
			string fileName = pathFinder.GetPathForToUpload();
			Guid guidEmpty = Guid.Empty;
			// Guid.Empty is traced and nothing is written.
			if (guidEmpty.Equals(buchungsGuid))
			{
				Static.Trace.TraceInformation("BuchungsGuid is empty!");
				return;
			}
			// File.Create overwrites an existing journal with the same Guid and task extension, so
			// a repeated write keeps only the latest content.
			using (FileStream fileHandle = File.Create(Path.ChangeExtension(Path.Combine(fileName, buchungsGuid.ToString()),Tools.Tools.GetJournalFileExtension(task))))
			{
				// Dates are written as day.month.year with no time part, and
				// Encoding.UTF8.GetBytes adds no byte-order mark.
				JsonSerializerSettings writeSetting = new JsonSerializerSettings
				{
					DateFormatString = "dd.MM.yyyy", Formatting = Formatting.Indented
				};
				string journalJson = JsonConvert.SerializeObject(journalContent, writeSetting);
				byte[] encodedText = Encoding.UTF8.GetBytes(journalJson);
				fileHandle.Write(encodedText, 0, encodedText.Length);
				fileHandle.Close();
			}
		}
	}
}
