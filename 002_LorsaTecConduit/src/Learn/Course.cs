using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace LorsaTec.Conduit.Learn
{
    class Course : ILessonItem
    {

        /// <summary>
        /// Parses a <see cref="Course"/> from the specified JSON.
        /// </summary>
        /// <param name="json"><see cref="JObject"/> containing the JSON of the course.</param>
        /// <returns>The <see cref="Course"/> that was parsed from json.</returns>
        public static Course Parse(JObject json)
        {
            var result = new Course(json);

            var lectures = new List<Lecture>();

            if (json["outline"] is JArray)
            {
                foreach (JObject i in json["outline"] as JArray)
                {
                    // A lecture that fails to parse is left out and the rest of the course still
                    // loads.
                    try
                    {
                        lectures.Add(Lecture.Parse(result, i));
                    }
                    catch (Exception)
                    {
                        // skip failed lectures
                    }
                }
            }

            // Lecture.Parse never returns null, so this filter only guards against future changes.
            result.lectures.AddRange(lectures.Where(l => l != null));

            return result;
        }

        /// <summary>
        /// Builds a placeholder course with an empty id, the given text as title, and no lectures
        /// or tags.
        /// </summary>
        public static Course Create(string text)
        {
            return new Course("", text);
        }

        public string Id { get; }

        public string Title { get; }
        /// <summary>
        /// The course is the top of the hierarchy, so there is no parent title to fall back on.
        /// </summary>
        public string WorkingTitle { get => Title; }

        List<string> tags = new List<string>();

        /// <summary>
        /// Tags associated with this object.
        /// </summary>
        public IReadOnlyCollection<string> Tags { get => tags.AsReadOnly(); }

        readonly List<Lecture> lectures = new List<Lecture>();


        /// <summary>
        /// Lectures within this course.
        /// </summary>
        public IReadOnlyList<Lecture> Lectures { get => lectures.AsReadOnly(); }

        /// <summary>
        /// Contains text that should be displayed when this item is "selected" in a <see cref="Panels"/>
        /// object, instead of a specific item.
        /// </summary>
        public string Issue { get; set; }

        private Course(JObject json)
        {
            // The id is read as an integer and stored as text, so a non-numeric id throws here and
            // aborts Course.Parse.
            this.Id = json["id"].ToObject<int>().ToString();
            this.Title = json["title"].ToObject<string>();

            if (json["tags"] is JArray)
            {
                foreach (JObject tag in json["tags"] as JArray)
                {
                    this.tags.Add(tag["tag"].ToObject<string>());
                }
            }
        }

        private Course(string id, string title) {
            this.Id = id;
            this.Title = title;
        }
    }
}
