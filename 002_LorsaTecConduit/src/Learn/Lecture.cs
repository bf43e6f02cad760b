/*
 * Builds a lecture from one JSON outline entry, then parses each entry of its own outline as a
 * topic under it. A topic entry whose parse throws is skipped. A null result, which Topic.Parse
 * gives for non-topic entries, is dropped, so Topics holds only parsed topics in outline order.
 * Each topic keeps this lecture as its parent, and its WorkingTitle fallback walks up through it.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorsaTec.Conduit.Learn
{
    class Lecture : ILessonItem
    {
        public static Lecture Parse(Course parent, JObject json)
        {
            var result = new Lecture(parent, json);

            var topics = new List<Topic>();

            if (json["outline"] is JArray)
            {
                foreach (JObject i in json["outline"] as JArray)
                {
                    try
                    {
                        topics.Add(Topic.Parse(result, i));
                    }
                    catch (Exception)
                    {
                        // skip failed topics
                    }
                }
            }

            result.topics.AddRange(topics.Where(t => t != null));

            return result;
        }

        public Course Course { get; }

        public string Id { get; }
        public string Title { get; }
        /// <summary>
        /// An empty or null Title falls back to the course's WorkingTitle, which is the course
        /// Title.
        /// </summary>
        public string WorkingTitle { get => string.IsNullOrEmpty(Title) ? Course.WorkingTitle : Title; }

        List<string> tags = new List<string>();

        /// <summary>
        /// Tags associated with this object.
        /// </summary>
        public IReadOnlyCollection<string> Tags { get => tags.AsReadOnly(); }

        readonly List<Topic> topics = new List<Topic>();

        /// <summary>
        /// Topics associated with this lecture.
        /// </summary>
        public IReadOnlyList<Topic> Topics { get => topics.AsReadOnly(); }

        private Lecture(Course course, JObject json)
        {
            this.Course = course;

            // ToObject throws when id or title is missing, and Course.Parse then skips this
            // lecture.
            Id = json["id"].ToObject<string>();
            Title = json["title"].ToObject<string>();

            if (json["tags"] is JArray)
            {
                foreach (JObject tag in json["tags"] as JArray)
                {
                    this.tags.Add(tag["tag"].ToObject<string>());
                }
            }
        }
    }
}
