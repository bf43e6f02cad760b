/*
 * Builds a topic from one lecture outline entry and parses its outline entries as slides, skipping
 * any slide whose parse throws. Entries with a non-null contentType are not topics, and Parse
 * returns null for them so the lecture drops them. GetLessonItems flattens the topic into its
 * tiles plus itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LorsaTec.Conduit.Learn
{
    class Topic : ILessonItem
    {

        public static Topic Parse(Lecture parent, JObject json)
        {
            // Only an explicit JSON null contentType continues. A missing key makes the indexer
            // return null and this line throw, which Lecture.Parse catches.
            if (json["contentType"].Type != JTokenType.Null)
            {
                return null;
            }

            var result = new Topic(parent, json);

            var slides = new List<Slide>();

            if (json["outline"] is JArray)
            {
                foreach (JObject i in json["outline"] as JArray)
                {
                    try
                    {
                        slides.Add(Slide.Parse(result, i));
                    }
                    catch (Exception)
                    {
                        // skip failed slides
                    }
                }
            }

            result.slides.AddRange(slides.Where(s => s != null));

            return result;
        }

        public Lecture Lecture { get; }

        public string Id { get; }
        public string Title { get; }
        public string WorkingTitle { get => string.IsNullOrEmpty(Title) ? Lecture.WorkingTitle : Title; }

        List<string> tags = new List<string>();

        /// <summary>
        /// Tags associated with this object.
        /// </summary>
        public IReadOnlyCollection<string> Tags { get => tags.AsReadOnly(); }

        readonly List<Slide> slides = new List<Slide>();

        /// <summary>
        /// This is a read-only view of the list, which getPrevious and getNext on each slide walk
        /// to find neighbours.
        /// </summary>
        public IReadOnlyList<Slide> Slides { get => slides.AsReadOnly(); }

        private Topic(Lecture lecture, JObject json)
        {
            this.Lecture = lecture;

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

        /// <summary>
        /// True when any slide has at least one tile; false when there are no slides.
        /// </summary>
        public bool HasPanels()
        {
            foreach (var slide in Slides)
            {
                if (slide.HasTiles())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get all lesson items associated with this topic.
        /// </summary>
        /// <returns>List of items.</returns>
        public List<ILessonItem> GetLessonItems()
        {
            // put all tiles and the topic itself into the list
            var list = new List<ILessonItem>();
            // Tiles come in slide order, then tile order. The topic is added last, so a topic with
            // no tiles yields a list holding just itself.
            foreach (var slide in Slides)
            {
                list.AddRange(slide.Tiles);
            }
            list.Add(this);

            return list;
        }
    }
}
