/*
 * Carries one search request to the handler and its outcome back: the dialog sets area, text and
 * start flag, and the handler sets Result and ResultMessage.
 */
namespace Common.App.Anl.ImportTool
{
	public class OnSearchEventArgs
	{
		public OnSearchEventArgs()
		{
		}

		public enum SearchAreaEnum {
			CurrentTable = 0,
			AllTables = 1
		}

		public SearchAreaEnum SearchArea
		{
			set;
			get;
		}

		public string SearchString
		{
			set;
			get;
		}

		public bool SearchFromCurrentPosition
		{
			set;
			get;
		}

		public bool Result
		{
			set;
			get;
		}

		public string ResultMessage
		{
			set;
			get;
		}

	}




}
