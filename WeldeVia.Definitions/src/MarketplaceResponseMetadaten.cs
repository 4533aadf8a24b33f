/*
 * Holds metadata of a marketplace response: the application, client organization Guid, package
 * names, activation flag and the original response XML as a string.
 */
using System;

namespace WeldeVia.Definitions
{
	public class MarketplaceResponseMetadaten
	{
	    public string Application { get; set; }
	    public Guid ClientOrganizationId { get; set; }
	    public string[] Packages { get; set; }
	    public bool IsActivated { get; set; }
	    public string OriginMarketPlaceResponseXml { get; set; }
	}
}
