/*
 * Builds one slide from JSON under its topic, parses its tiles, and finds its neighbours in the
 * topic's slide list. Tiles whose parse throws are skipped, and only one tile per Link is kept.
 * getPrevious and getNext scan Topic.Slides in order, so they rely on Topic.Parse having added
 * this slide to that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeT.Util;
using Newtonsoft.Json.Linq;
namespace LorsaTec.Conduit.Learn
{
    class Slide : ILessonItem
    {

        public static Slide Parse(Topic parent, JObject json)
        {
            var result = new Slide(parent, json);

            var tiles = new List<Tile>();

            if (json["tiles"] is JArray)
            {
                foreach (JObject i in json["tiles"] as JArray)
                {
                    try
                    {
                        tiles.Add(Tile.Parse(result, i));
                    }
                    catch (Exception)
                    {
                        // skip failed tiles
                    }
                }
            }

            // Null tiles are dropped first; Distinct then compares tiles by Link, so when two
            // tiles point at the same resource only the first stays.
            result.tiles.AddRange(tiles.Where(t => t != null).Distinct((a, b) => a.Link == b.Link));

            return result;
        }

        public Topic Topic { get; }

        public string Id { get; }
        public string Title { get; }
        public string WorkingTitle { get => string.IsNullOrEmpty(Title) ? Topic.WorkingTitle : Title; }

        public int PositionType { get; }

        List<string> tags = new List<string>();

        /// <summary>
        /// Tags associated with this object.
        /// </summary>
        public IReadOnlyCollection<string> Tags { get => tags.AsReadOnly(); }

        readonly List<Tile> tiles = new List<Tile>();

        public IReadOnlyList<Tile> Tiles { get => tiles.AsReadOnly(); }

        private Slide(Topic topic, JObject json)
        {
            this.Topic = topic;

            this.Id = (string)json["id"];
            this.Title = (string)json["title"];

            // contentType 4 gives PositionType 4; 2 and any other number give 1. A missing
            // contentType makes ToObject throw, and Topic.Parse then skips this slide.
            if(json["contentType"].ToObject<int>() == 2)
            {
                this.PositionType = 1;
            } else if (json["contentType"].ToObject<int>() == 4)
            {
                this.PositionType = 4;
            } else
            {
                this.PositionType = 1;
            }

            if (json["tags"] is JArray)
            {
                foreach (JObject tag in json["tags"] as JArray)
                {
                    this.tags.Add(tag["tag"].ToObject<string>());
                }
            }
        }

        public bool HasTiles()
        {
            return Tiles.Any();
        }

        public Slide getPrevious()
        {
            // Slide does not override Equals, so the match is by reference; the result is null for
            // the first slide or one not in the list.
            Slide temp = null;
            foreach (Slide slide in Topic.Slides)
            {
                if (slide.Equals(this))
                {
                    return temp;
                }
                temp = slide;
            }
            return null;
        }

        public Slide getNext()
        {
            // Set once this slide is passed, so the slide after it is returned; null when this is
            // the last slide or absent.
            bool next = false;
            foreach (Slide slide in Topic.Slides)
            {
                if (next)
                {
                    return slide;
                }
                else if (slide.Equals(this))
                {
                    next = true;
                }
            }
            return null;
        }
    }
}
