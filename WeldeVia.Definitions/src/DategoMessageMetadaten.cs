using System;
using System.Linq;

namespace WeldeVia.Definitions
{
	/// <summary>
	/// Metadata fields are kept as raw strings, including Zeitstempel, with no parsing or
	/// validation here.
	/// </summary>
	public class DategoMessageMetadaten
	{
		public Guid Id { set; get; } //from Dategomessage.mdataXML

		//Metadata...
		public String Status { set; get; } //from Dategomessage.mdataXML
		public String Transferticket { set; get; } //from Dategomessage.mdataXML
        public String Fehlercode { set; get; } //from Dategomessage.mdataXML
        public String Fehlertext { set; get; } //from Dategomessage.mdataXML

        public String Zeitstempel { set; get; } //from Dategomessage.mdataXML
		public String MimeType { set; get; } //from Dategomessage.mdataXML
	}
}
