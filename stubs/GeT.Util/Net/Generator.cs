// Stand-in for the maker's GeT.Util library: the client of the content generator (client sign-in,
// learner token, table of contents and content).
using System;
using System.Net.Http;
using System.Security;
using System.Threading.Tasks;
using GeT.Util.Net.Rest;
using Newtonsoft.Json.Linq;

namespace GeT.Util.Net.Generator
{
    public class GeneratorContentCredentials
    {
        public GeneratorContentCredentials(int clientId, SecureString secret)
        {
            ClientId = clientId;
            Secret = secret;
        }

        public int ClientId { get; }

        public SecureString Secret { get; }
    }

    public class AccessToken
    {
        public string Token { get; set; }
    }

    public class GeneratorContent
    {
        public enum ResourceType
        {
            Slide
        }

        private GeneratorContent(SimpleClient client)
        {
            Client = client;
        }

        private SimpleClient Client { get; }

        public static async Task<GeneratorContent> Connect(Uri generatorUrl, GeneratorContentCredentials credentials)
        {
            var answer = await new SimpleClient(generatorUrl, new TokenAuthenticator("")).Send(HttpMethod.Post, "connect",
                new { clientId = credentials.ClientId, clientSecret = credentials.Secret.Unsecure() }).ConfigureAwait(false);
            return new GeneratorContent(new SimpleClient(generatorUrl, new TokenAuthenticator((string)answer["token"])));
        }

        /// <summary>Null when the generator refuses the learner access to the course.</summary>
        public async Task<AccessToken> GetAccessToken(int libraryId, int courseId, string learnerId, string learnerName)
        {
            try
            {
                var answer = await Client.Send(HttpMethod.Post, "learner-token",
                    new { libraryId, courseId, learnerId, learnerName }).ConfigureAwait(false);
                return answer.ToObject<AccessToken>();
            }
            catch (AuthenticationFailure)
            {
                return null;
            }
        }

        public async Task<JObject> GetTableOfContents(int versionId, string token, string learnerId)
        {
            return (JObject)await Learner(token).Send(HttpMethod.Get, $"versions/{versionId}/toc?learner={Uri.EscapeDataString(learnerId)}").ConfigureAwait(false);
        }

        public async Task<JObject> GetContent(int versionId, string token, string learnerId, ResourceType type, int id)
        {
            return (JObject)await Learner(token).Send(HttpMethod.Get, $"versions/{versionId}/{type.ToString().ToLowerInvariant()}s/{id}?learner={Uri.EscapeDataString(learnerId)}").ConfigureAwait(false);
        }

        private SimpleClient Learner(string token) => new SimpleClient(Client.BaseUrl, new TokenAuthenticator(token));
    }
}
