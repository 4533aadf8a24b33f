/*
 * Carries one portal user's sync data: ids, operation, disabled flag, contact and address text,
 * login name, circles and a numeric sync mode.
 */
using System;

namespace WeldeVia.Definitions
{
	public class PortalBenutzerSynchonisationMetadaten
	{
		/// <summary>
		/// Sets the same values the fields would have by default. All string properties stay null.
		/// </summary>
		public PortalBenutzerSynchonisationMetadaten()
		{
			OrganizationId  = Guid.Empty;
			NetworkMemberId = Guid.Empty;
			IsDisabled      = false;
			SyncMode        = 0;
		}

		public Guid   OrganizationId  { get; set; }

		public Guid   NetworkMemberId { get; set; }

		public String Operation       { get; set; }

		public Boolean IsDisabled     { get; set; }

		public String Email            { get; set; }

		public String Circles         { get; set; }

		public String UserType        { get; set; }
		
		public String Name1           { get; set; }
		
		public String Name2           { get; set; }
		
		public String Zip             { get; set; }
		
		public String City            { get; set; }
		
		public String Street          { get; set; }
		
		public String Loginname       { get; set; }
		
		public Int32  SyncMode        { get; set; }
	}
}
