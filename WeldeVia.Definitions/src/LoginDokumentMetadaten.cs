using System;

namespace WeldeVia.Definitions
{
	public class LoginDokumentMetadaten
	{
		public Guid NetworkMemberId { get; set; }
		public Guid OrganizationId  { get; set; }

		public String Typ            { get; set; }
		public String ExternalKey    { get; set; }
		public String Name           { get; set; }
	}
}
