/*
 * Pairs a logical path with a database name, fixed once the two-argument constructor has run.
 */
using System;

namespace WeldeVia.Definitions
{
	public class DatabaseInformation
	{
		public String LogicalPath { get; private set; }
		public String DbName      { get; private set; }

		/// <summary>
		/// Leaves both strings null, because their setters are private and cannot be called from
		/// outside afterwards.
		/// </summary>
		public DatabaseInformation()
		{

		}

		public DatabaseInformation(String logicalPath, String dbName)
		{
			LogicalPath = logicalPath;
			DbName      = dbName;
		}
	}
}
