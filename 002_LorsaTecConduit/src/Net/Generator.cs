/*
 * Fetches a course's table of contents, or one slide's content, from the generator service for a
 * fixed user. Each call opens a new GeneratorContent connection with the course's client id and
 * secret. It then requests an access token for the course's library and course ids, tied to this
 * user, and only after that makes the request with that token.
 */
using GeT.Util;
using GeT.Util.Net;
using GeT.Util.Net.Conduit;
using GeT.Util.Net.Generator;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace LorsaTec.Conduit.Net
{
    class Generator
    {
        private Uri GeneratorUrl { get; }

        private User User { get; }

        public Generator(Uri generatorUrl, User user)
        {
            GeneratorUrl = generatorUrl;
            User = user;
        }

        /// <summary>
        /// This is the display name sent with the token request: first and last name joined by one
        /// space.
        /// </summary>
        protected string UserName { get => $"{User.FirstName} {User.LastName}"; }

        public async Task<JObject> GetTableOfContents(Course course, bool retry = true)
        {
            var client = await GeneratorContent.Connect(GeneratorUrl, new GeneratorContentCredentials(course.GeneratorClientId, course.GeneratorSecret.SecureString()));
            var token = await client.GetAccessToken(course.GeneratorLibraryId, course.GeneratorCourseId, User.Id.ToString(), UserName);
            // A null token means access was refused, and AuthenticationFailure is thrown before
            // any content request is made.
            if (token == null)
            {
                throw new AuthenticationFailure("Not authorized to view.");
            }

            return await client.GetTableOfContents(course.GeneratorVersionId, token.Token, User.Id.ToString());
        }

        public async Task<JObject> GetContent(Course course, int slideId, bool retry = true)
        {
            var client = await GeneratorContent.Connect(GeneratorUrl, new GeneratorContentCredentials(course.GeneratorClientId, course.GeneratorSecret.SecureString()));
            var token = await client.GetAccessToken(course.GeneratorLibraryId, course.GeneratorCourseId, User.Id.ToString(), UserName);
            if (token == null)
            {
                throw new AuthenticationFailure("Not authorized to view.");
            }

            return await client.GetContent(course.GeneratorVersionId, token.Token, User.Id.ToString(), GeneratorContent.ResourceType.Slide, slideId);
        }
    }
}
