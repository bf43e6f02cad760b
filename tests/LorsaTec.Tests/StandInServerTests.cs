/*
 * Runs sign-in, the course catalog and the generator against a StandInServer, which the
 * constructor starts on a free loopback port for each test and Dispose stops. SignIn goes through
 * ConduitClient.Connect with a fixed domain, and the generator is built on the server's generator/
 * path for a signed-in user. The tests check three things: a catalog course with access opens as a
 * tree of two lectures, the generator refuses a learner without access or a wrong course secret,
 * and an emailed access code signs in exactly once.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ConduitServer;
using GeT.Util;
using GeT.Util.Net;
using GeT.Util.Net.Conduit;
using Newtonsoft.Json.Linq;
using Xunit;
using ConduitClient = GeT.Util.Net.Conduit.Conduit;

namespace LorsaTec.Tests
{
    /// <summary>
    /// The course service and the generator, through stubs/GeT.Util and LorsaTec.Conduit's own
    /// Generator, against the stand-in server on a free local port.
    /// </summary>
    public class StandInServerTests : IDisposable
    {
        private readonly StandInServer server = new StandInServer(AppDomain.CurrentDomain.BaseDirectory);

        public StandInServerTests()
        {
            // Binding to port 0 lets the OS pick a free port, which is read and then released so
            // the server can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server.Start(port);
        }

        public void Dispose() => server.Stop();

        private Task<ConduitClient> SignIn(string username, string password)
        {
            return ConduitClient.Connect(server.BaseUrl, new ConduitCredentials("Global ixroFen", username, password.SecureString()));
        }

        private Conduit.Net.Generator Generator(User user) => new Conduit.Net.Generator(new Uri(server.BaseUrl, "generator/"), user);

        [Fact]
        public async Task ACourseOfTheCatalogOpensAsACourseTree()
        {
            ConduitClient client = await SignIn("anna", "anna-pass");
            User user = await client.GetUser();
            Course course = (await client.GetCatalog("AutoCAD")).Single(c => c.HasAccess);

            JObject toc = await Generator(user).GetTableOfContents(course);

            var tree = Conduit.Learn.Course.Parse((JObject)toc["content"]["toc"]);
            Assert.Equal(course.GeneratorCourseId.ToString(), tree.Id);
            Assert.Equal(new[] { "Drawing", "Files" }, tree.Lectures.Select(l => l.Title));
        }

        [Fact]
        public async Task AWrongSecretOrALearnerWithoutAccessIsRefused()
        {
            ConduitClient anna = await SignIn("anna", "anna-pass");
            Course course = (await anna.GetCatalog("AutoCAD")).Single(c => c.HasAccess);
            User ben = await (await SignIn("ben", "ben-pass")).GetUser();

            await Assert.ThrowsAsync<AuthenticationFailure>(() => Generator(ben).GetTableOfContents(course));
            // With the course's secret changed, even anna, who has access, must be refused.
            course.GeneratorSecret = "wrong";
            User user = await anna.GetUser();
            await Assert.ThrowsAsync<AuthenticationFailure>(() => Generator(user).GetTableOfContents(course));
        }

        [Fact]
        public async Task SignInChecksThePasswordAndTheEmailedAccessCode()
        {
            await Assert.ThrowsAsync<AuthenticationFailure>(() => SignIn("anna", "wrong"));

            var console = new StringWriter();
            TextWriter original = Console.Out;
            // The server writes the access code to the console, so the output is captured here and
            // restored in finally.
            Console.SetOut(console);
            try
            {
                await new ConduitClient(new GeT.Util.Net.Rest.SimpleClient(server.BaseUrl, new GeT.Util.Net.Rest.TokenAuthenticator(""))).RequestAccessCode("Global ixroFen", "anna@example.com");
            }
            finally
            {
                Console.SetOut(original);
            }
            // The code is the last space-separated word of what was printed during the request.
            string code = console.ToString().Trim().Split(' ').Last();

            ConduitClient client = await ConduitClient.ConnectWithAccessCode(server.BaseUrl, code);
            Assert.Equal("anna", (await client.GetUser()).Username);
            // A second sign-in with the same code must fail, so each code works only once.
            await Assert.ThrowsAsync<AuthenticationFailure>(() => ConduitClient.ConnectWithAccessCode(server.BaseUrl, code));
        }
    }
}
