using System;

namespace Common.Business.Anl.ImportTool.Convert
{
	public class Wirtschaftsjahr : VistaDBObject
	{
		/// <summary>
		/// Column names map to property names via nameof, so renaming a property keeps the mapping.
		/// </summary>
		private static readonly VistaDBCol[] _columns = new VistaDBCol[] { 
			new VistaDBCol("MDT_ID", nameof(MandantenId), "BigInt", true),
			new VistaDBCol("WJ_ID", nameof(WjId), "BigInt", true),
			new VistaDBCol("WJ_VON", nameof(Von), "DateTime", true),
			new VistaDBCol("WJ_BIS", nameof(Bis), "DateTime", true),
			new VistaDBCol("WJ_LAENGE_SACHKONTEN", nameof(LaengeSachkonten), "BigInt", true)
		};
		private const string _TABLE_NAME = "Wirtschaftsjahr";



		#region ctor

		public Wirtschaftsjahr()
		{
		}

		#endregion

		public override VistaDBCol[] GetCols()
		{
			return _columns;
		}

		#region properties


		public override string TableName
		{
			get { return _TABLE_NAME; }
		}

		internal static VistaDBCol[] Columns
		{
			get { return _columns; }
		}

		public static string TABLE_NAME
		{
			get { return _TABLE_NAME; }
		}

		/// <summary>
		/// Beginn des WJ
		/// </summary>
		public DateTime Von { get; set; }
		/// <summary>
		/// Ende des WJ
		/// </summary>
		public DateTime Bis { get; set; }

		/// <summary>
		/// ID des Mandanten
		/// </summary>
		public ulong MandantenId { get; set; }

		/// <summary>
		/// ID des Wirtschaftsjahres, wie aus der vorigen Version übernommen
		/// </summary>
		public ulong WjId { get; set; }

		/// <summary>
		/// Länge der Sachkontonummern, falls von PrimaNota-Mandaten übernommen
		/// </summary>
		public ulong? LaengeSachkonten { get; set; }

		#endregion

		/// <summary>
		/// A row counts as complete when either MandantenId or WjId is nonzero; dates and
		/// LaengeSachkonten are not checked.
		/// </summary>
		protected override bool IsDataComplete()
		{
			bool isComplete = false;

			if (MandantenId > 0 || WjId > 0) isComplete = true;

			return isComplete;
		}

	}
}
