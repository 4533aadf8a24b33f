using System.Data;

namespace Common.Business.Anl.ImportTool.Configuration {
	/// <summary>
	/// Data column that keeps its position index next to the column name.
	/// </summary>
	public class IndexedDataColumn : DataColumn {
		public int Index { get; set; }

		/// <summary>
		/// The column name is the index as text.
		/// </summary>
		public IndexedDataColumn(int index, string tableName) : base(index.ToString(), tableName) {
			Index = index;
		}
	}
}
