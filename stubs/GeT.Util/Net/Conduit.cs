// Stand-in for the maker's GeT.Util library: the client of the course service (LMS list, sign-in,
// access codes, the user, the catalogue, single sign-on and the latest version).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Threading.Tasks;
using GeT.Util.Net.Rest;

namespace GeT.Util.Net.Conduit
{
    public class ConduitCredentials
    {
        public ConduitCredentials(string lmsName, string username, SecureString password)
        {
            LmsName = lmsName;
            Username = username;
            Password = password;
        }

        public string LmsName { get; }

        public string Username { get; }

        public SecureString Password { get; }
    }

    public class Lms
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Url { get; set; }
    }

    public class User
    {
        public int Id { get; set; }

        public string Username { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }

    public class VersionInfo
    {
        public Version Version { get; set; }
    }

    public class Course
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string ApplicationName { get; set; }

        /// <summary>Comma-separated; empty means every version.</summary>
        public string ApplicationVersions { get; set; }

        /// <summary>Comma-separated; empty means every language.</summary>
        public string ApplicationLanguages { get; set; }

        public bool HasAccess { get; set; }

        public int GeneratorCourseId { get; set; }

        public int GeneratorLibraryId { get; set; }

        public int GeneratorVersionId { get; set; }

        public int GeneratorClientId { get; set; }

        public string GeneratorSecret { get; set; }

        public bool CheckVersion(string version) => Check(ApplicationVersions, version);

        public bool CheckLanguage(string language) => Check(ApplicationLanguages, language);

        private static bool Check(string list, string value)
        {
            var items = (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Trim()).ToList();
            return items.Count == 0 || items.Contains(value, StringComparer.OrdinalIgnoreCase);
        }
    }

    public class Conduit
    {
        public Conduit(SimpleClient client)
        {
            Client = client;
        }

        public SimpleClient Client { get; }

        public static async Task<Conduit> Connect(Uri serverUrl, ConduitCredentials credentials)
        {
            var answer = await new SimpleClient(serverUrl, new TokenAuthenticator("")).Send(HttpMethod.Post, "login",
                new { lms = credentials.LmsName, username = credentials.Username, password = credentials.Password.Unsecure() }).ConfigureAwait(false);
            return new Conduit(new SimpleClient(serverUrl, new TokenAuthenticator((string)answer["token"])));
        }

        /// <summary>Resumes a session with a saved token; the service checks it on the first call.</summary>
        public static async Task<Conduit> Connect(Uri serverUrl, string token)
        {
            var conduit = new Conduit(new SimpleClient(serverUrl, new TokenAuthenticator(token)));
            await conduit.GetUser().ConfigureAwait(false);
            return conduit;
        }

        public static async Task<Conduit> ConnectWithAccessCode(Uri serverUrl, string accessCode)
        {
            var answer = await new SimpleClient(serverUrl, new TokenAuthenticator("")).Send(HttpMethod.Post, "accesscode/login", new { code = accessCode }).ConfigureAwait(false);
            return new Conduit(new SimpleClient(serverUrl, new TokenAuthenticator((string)answer["token"])));
        }

        public async Task<List<Lms>> GetLmsList()
        {
            return (await Client.Send(HttpMethod.Get, "lms").ConfigureAwait(false)).ToObject<List<Lms>>();
        }

        public async Task RequestAccessCode(string lmsName, string emailAddress)
        {
            await Client.Send(HttpMethod.Post, "accesscode/request", new { lms = lmsName, email = emailAddress }).ConfigureAwait(false);
        }

        public async Task<User> GetUser()
        {
            return (await Client.Send(HttpMethod.Get, "user").ConfigureAwait(false)).ToObject<User>();
        }

        public async Task<List<Course>> GetCatalog(string applicationName)
        {
            return (await Client.Send(HttpMethod.Get, "catalog?application=" + Uri.EscapeDataString(applicationName)).ConfigureAwait(false)).ToObject<List<Course>>();
        }

        /// <summary>The service's address that signs this session in to the LMS and forwards there.</summary>
        public string GetLmsSsoUrl()
        {
            return new Uri(Client.BaseUrl, "sso?token=" + Uri.EscapeDataString(Client.AuthenticationToken)).ToString();
        }

        public async Task<VersionInfo> GetLatestVersion()
        {
            return (await Client.Send(HttpMethod.Get, "version").ConfigureAwait(false)).ToObject<VersionInfo>();
        }
    }
}
