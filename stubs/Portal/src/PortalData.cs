// Stand-in data of the OneClick portal's sign-in service (stubs/Portal): the registered clients and the members
// with their profiles, read from data/members.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Portal
{
    public class PortalData
    {
        public List<PortalClient> Clients { get; set; }

        public List<Member> Members { get; set; }

        public static PortalData Load(string path)
        {
            return JsonConvert.DeserializeObject<PortalData>(File.ReadAllText(path));
        }
    }

    public class PortalClient
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public List<string> Grants { get; set; }
    }

    public class Member
    {
        public Guid Id { get; set; }

        public string Url { get; set; }

        public string ClientNumber { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public List<Profile> Profiles { get; set; }

        /// <summary>The sign-in name "{Url}\{ClientNumber}\{UserName}", without a client number "{Url}\{UserName}".</summary>
        public string IdentityName => $"{Url}\\{ClientNumber}\\{UserName}".Replace("\\\\", "\\");
    }

    public class Profile
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }
    }
}
