// Stand-in for the maker's servers: answers the calls of stubs/GeT.Util and of LorsaTec.Conduit
// from data.json, checking credentials, tokens and access codes.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ConduitServer
{
    public class StandInServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JObject data;
        private readonly string folder;
        private readonly Random random = new Random();
        private readonly ConcurrentDictionary<string, JObject> sessions = new ConcurrentDictionary<string, JObject>();
        private readonly ConcurrentDictionary<string, JObject> accessCodes = new ConcurrentDictionary<string, JObject>();
        private readonly ConcurrentDictionary<string, JObject> clientSessions = new ConcurrentDictionary<string, JObject>();
        private readonly ConcurrentDictionary<string, (string Learner, JObject Course)> learnerTokens = new ConcurrentDictionary<string, (string, JObject)>();

        /// <summary>
        /// The folder holds data.json, wrapper.html and content.js.
        /// </summary>
        public StandInServer(string folder)
        {
            this.folder = folder;
            data = JObject.Parse(File.ReadAllText(Path.Combine(folder, "data.json")));
        }

        public Uri BaseUrl { get; private set; }

        public void Start(int port)
        {
            BaseUrl = new Uri($"http://localhost:{port}/");
            listener.Prefixes.Add(BaseUrl.ToString());
            listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                Reply reply = Route(context.Request);
                response.StatusCode = reply.Status;
                if (reply.Location != null)
                {
                    response.RedirectLocation = reply.Location;
                }
                byte[] body = Encoding.UTF8.GetBytes(reply.Body ?? "");
                response.ContentType = reply.ContentType + "; charset=utf-8";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private Reply Route(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string method = request.HttpMethod;
            JObject body = method == "POST" ? ReadBody(request) : null;
            string token = (request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
            Match version = Regex.Match(path, @"^/(generator|cdn)/versions/(\d+)/(toc|slides/([^/]+))$");

            switch (method + " " + path)
            {
                case "GET /lms":
                    return Json(new JArray(Lmss().Select(lms => new JObject { ["id"] = lms["id"], ["name"] = lms["name"], ["url"] = lms["url"] })));
                case "POST /login":
                    return Login(body);
                case "POST /accesscode/request":
                    return RequestAccessCode(body);
                case "POST /accesscode/login":
                    return accessCodes.TryRemove((string)body["code"] ?? "", out JObject codeUser) ? NewSession(codeUser) : Refuse("Wrong or used access code.");
                case "GET /user":
                    return WithUser(token, user => Json(new JObject { ["id"] = user["id"], ["username"] = user["username"], ["firstName"] = user["firstName"], ["lastName"] = user["lastName"] }));
                case "GET /catalog":
                    return WithUser(token, user => Catalog(user, request.QueryString["application"]));
                case "GET /sso":
                    return WithUser(request.QueryString["token"] ?? "", user => new Reply { Status = 302, Location = (string)LmsOf(user)["url"] });
                case "GET /version":
                    return Json(new JObject { ["version"] = data["latestVersion"] });
                case "POST /generator/connect":
                    return ConnectClient(body);
                case "POST /generator/learner-token":
                    return LearnerToken(token, body);
                case "GET /wrapper":
                    return Page("wrapper.html", "text/html");
                case "GET /wrapper/content.js":
                    return Page("content.js", "application/javascript");
            }
            if (method == "GET" && version.Success)
            {
                return VersionResource(version.Groups[1].Value, int.Parse(version.Groups[2].Value), version.Groups[4].Value, token, request.QueryString["learner"]);
            }
            return new Reply { Status = 404, Body = Error("Not found.") };
        }

        private Reply Login(JObject body)
        {
            JObject user = UsersOf((string)body["lms"]).FirstOrDefault(u => (string)u["username"] == (string)body["username"] && (string)u["password"] == (string)body["password"]);
            return user == null ? Refuse("Wrong user name or password.") : NewSession(user);
        }

        /// <summary>
        /// The code goes to the console in place of the e-mail.
        /// </summary>
        private Reply RequestAccessCode(JObject body)
        {
            string email = (string)body["email"];
            JObject user = UsersOf((string)body["lms"]).FirstOrDefault(u => string.Equals((string)u["email"], email, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                return new Reply { Status = 404, Body = Error("No user has this e-mail address.") };
            }
            string code;
            lock (random)
            {
                code = random.Next(100000, 1000000).ToString();
            }
            accessCodes[code] = user;
            Console.WriteLine($"Access code for {email}: {code}");
            return Json(new JObject());
        }

        private Reply Catalog(JObject user, string application)
        {
            var courses = Courses().Where(c => (string)c["applicationName"] == application).Select(course =>
            {
                JObject client = Clients().First(c => (int)c["id"] == (int)course["generatorClientId"]);
                var entry = (JObject)course.DeepClone();
                entry.Remove("toc");
                entry["generatorSecret"] = client["secret"];
                entry["hasAccess"] = HasAccess(user, course);
                return entry;
            });
            return Json(new JArray(courses));
        }

        private Reply ConnectClient(JObject body)
        {
            JObject client = Clients().FirstOrDefault(c => (int)c["id"] == (int?)body["clientId"] && (string)c["secret"] == (string)body["clientSecret"]);
            if (client == null)
            {
                return Refuse("Wrong client id or secret.");
            }
            string token = NewToken();
            clientSessions[token] = client;
            return Json(new JObject { ["token"] = token });
        }

        /// <summary>
        /// Only for a course of the signed-in client, and a learner with access to it.
        /// </summary>
        private Reply LearnerToken(string clientToken, JObject body)
        {
            if (!clientSessions.TryGetValue(clientToken, out JObject client))
            {
                return Refuse("Client not signed in.");
            }
            JObject course = Courses().FirstOrDefault(c => (int)c["generatorClientId"] == (int)client["id"]
                && (int)c["generatorLibraryId"] == (int?)body["libraryId"] && (int)c["generatorCourseId"] == (int?)body["courseId"]);
            string learner = (string)body["learnerId"];
            JObject user = Users().FirstOrDefault(u => (string)u["id"] == learner);
            if (course == null || user == null || !HasAccess(user, course))
            {
                return new Reply { Status = 403, Body = Error("No access to this course.") };
            }
            string token = NewToken();
            learnerTokens[token] = (learner, course);
            return Json(new JObject { ["token"] = token });
        }

        /// <summary>
        /// The generator's table of contents or slide, for a learner token of that version's
        /// course; the CDN's slide, to anyone.
        /// </summary>
        private Reply VersionResource(string part, int versionId, string slideId, string token, string learner)
        {
            JObject course = Courses().FirstOrDefault(c => (int)c["generatorVersionId"] == versionId);
            if (part == "generator" && (!learnerTokens.TryGetValue(token, out var granted) || granted.Learner != learner || granted.Course != course))
            {
                return Refuse("Not authorized to view.");
            }
            JObject toc = (JObject)course?["toc"];
            if (toc == null)
            {
                return new Reply { Status = 404, Body = Error("No such version.") };
            }
            if (slideId == "")
            {
                return Json(new JObject { ["content"] = new JObject { ["toc"] = toc } });
            }
            JToken slide = toc.SelectTokens("outline[*].outline[*].outline[*]").FirstOrDefault(s => (string)s["id"] == slideId);
            if (slide == null)
            {
                return new Reply { Status = 404, Body = Error("No such slide.") };
            }
            return Json(part == "cdn" ? slide : new JObject { ["content"] = slide });
        }

        private Reply WithUser(string token, Func<JObject, Reply> answer)
        {
            return sessions.TryGetValue(token, out JObject user) ? answer(user) : Refuse("Not signed in.");
        }

        private Reply NewSession(JObject user)
        {
            string token = NewToken();
            sessions[token] = user;
            return Json(new JObject { ["token"] = token });
        }

        private static bool HasAccess(JObject user, JObject course)
        {
            return user["courses"]?.Any(id => (string)id == (string)course["id"]) == true;
        }

        private JObject LmsOf(JObject user) => Lmss().First(lms => lms["users"].Contains(user));

        private JObject[] Lmss() => data["lms"].Cast<JObject>().ToArray();

        private JObject[] UsersOf(string lmsName) => Lmss().Where(lms => (string)lms["name"] == lmsName).SelectMany(lms => lms["users"].Cast<JObject>()).ToArray();

        private JObject[] Users() => Lmss().SelectMany(lms => lms["users"].Cast<JObject>()).ToArray();

        private JObject[] Courses() => data["courses"].Cast<JObject>().ToArray();

        private JObject[] Clients() => data["clients"].Cast<JObject>().ToArray();

        private static string NewToken() => Guid.NewGuid().ToString("N");

        private static JObject ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                string text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            }
        }

        private Reply Page(string name, string contentType)
        {
            return new Reply { Body = File.ReadAllText(Path.Combine(folder, name)), ContentType = contentType };
        }

        private static Reply Json(JToken body) => new Reply { Body = body.ToString(Formatting.None) };

        private static Reply Refuse(string message) => new Reply { Status = 401, Body = Error(message) };

        private static string Error(string message) => new JObject { ["error"] = message }.ToString(Formatting.None);

        private class Reply
        {
            public int Status { get; set; } = 200;
            public string Body { get; set; }
            public string ContentType { get; set; } = "application/json";
            public string Location { get; set; }
        }
    }
}
