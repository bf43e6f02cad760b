// Stand-in for the maker's GeT.Util library: a JSON-over-HTTP client with a bearer token.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeT.Util.Net.Rest
{
    public class TokenAuthenticator
    {
        public TokenAuthenticator(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class SimpleClient
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly TokenAuthenticator authenticator;

        public SimpleClient(Uri baseUrl, TokenAuthenticator authenticator)
        {
            BaseUrl = baseUrl;
            this.authenticator = authenticator;
        }

        public Uri BaseUrl { get; }

        public string AuthenticationToken => authenticator.Token;

        /// <summary>
        /// Sends body as JSON (none when null) and returns the parsed answer, null when it is empty.
        /// A 401 or 403 ends in AuthenticationFailure with the server's message.
        /// </summary>
        public async Task<JToken> Send(HttpMethod method, string path, object body = null)
        {
            using (var request = new HttpRequestMessage(method, new Uri(BaseUrl, path)))
            {
                if (!string.IsNullOrEmpty(AuthenticationToken))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AuthenticationToken);
                }
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }
                using (HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false))
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    JToken answer = string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
                    string message = (string)(answer as JObject)?["error"] ?? response.ReasonPhrase;
                    if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        throw new AuthenticationFailure(message);
                    }
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new HttpRequestException(message);
                    }
                    return answer;
                }
            }
        }
    }
}
