/*
 * Holds six settable string properties for a client, its company, a person's name, tax office and
 * tax number.
 */
using Newtonsoft.Json;

public class VollmachtMitNeuerStNr
{
    public string ClientId { get; set; }
    public string CompanyName { get; set; }
    public string Firstname { get; set; }
    public string Lastname { get; set; }
    public string TaxOfficeId { get; set; }
    public string TaxNumber { get; set; }
}
