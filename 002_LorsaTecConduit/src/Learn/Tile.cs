/*
 * Builds a tile from one JSON entry of a slide: it maps the type and subType strings to enum
 * values, falls back to a title made from the type and slide title, and reads link and extra as
 * URIs. UriToTitle separately turns a file path into a display title. Slide.Parse later drops
 * tiles whose Link repeats an earlier one.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace LorsaTec.Conduit.Learn
{
    class Tile : ILessonItem
    {

        /// <summary>
        /// The match is exact and case-sensitive; any other name, including a differently cased
        /// one, gives Unknown.
        /// </summary>
        public static TileType ParseType(string name)
        {
            switch (name)
            {
                case "let-me-try":
                    return TileType.LetMeTry;
                case "learn-more":
                    return TileType.LearnMore;
                case "view-image":
                    return TileType.ViewImage;
                case "e-demo":
                    return TileType.eDemo;
                case "filler-image":
                    return TileType.FillerImage;
                case "e-tip":
                    return TileType.eTip;
                case "custom":
                    return TileType.Custom;
                default:
                    return TileType.Unknown;
            }
        }

        public static TileSubtype ParseSubtype(string name)
        {
            switch (name)
            {
                case "slide-show":
                    return TileSubtype.SlideShow;
                case "text-audio":
                    return TileSubtype.TextAudio;
                case "view-image":
                    return TileSubtype.ViewImage;
                case "link":
                    return TileSubtype.Link;
                default:
                    return TileSubtype.Unknown;
            }
        }

        public static string UriToTitle(string uri, string fallback)
        {
            // Example: media/01_autocad_2d_basics.mp4 keeps the last segment
            // 01_autocad_2d_basics.mp4, which splits on '_' and '.' into 01, autocad, 2d, basics,
            // mp4, and the last piece, mp4, is then removed. A name with no '_' or '.' leaves
            // nothing and returns fallback.
            uri = uri.Split('/').Last();
            var split = new List<string>(uri.Split('_', '.'));
            split.RemoveAt(split.Count - 1);
            if (split.Count <= 0)
            {
                return fallback;
            }
            int i;
            // A leading numeric part is dropped as an ordering prefix, so the example continues
            // with autocad, 2d, basics; a name that was only the prefix returns the fallback.
            if (int.TryParse(split[0], out i))
            {
                split.RemoveAt(0);
                if (split.Count <= 0)
                {
                    return fallback;
                }
            }

            // Only parts longer than two characters get a capital first letter, so 2d stays
            // lowercase until the replacements below; autocad 2d basics joins as Autocad 2d Basics
            // and ends as AutoCAD 2D Basics.
            split = split.Select((s) =>
            {
                if (s.Length > 2)
                {
                    return s.First().ToString().ToUpper() + s.Substring(1);
                }
                return s;
            }).ToList();

            return string.Join(" ", split).Replace("Autocad", "AutoCAD").Replace("2d", "2D").Replace("3d", "3D");
        }

        public static Tile Parse(Slide parent, JObject json)
        {
            return new Tile(parent, json);
        }

        public Slide Slide { get; }

        public int Id { get; }
        public int Position { get; }
        public TileType Type { get; }
        public TileSubtype Subtype { get; }

        public string Title { get; }
        public string WorkingTitle { get => string.IsNullOrEmpty(Title) ? Slide.WorkingTitle : Title; }

        public Uri Link { get; }
        public Uri Extra { get; }

        List<string> tags = new List<string>();

        /// <summary>
        /// Tags associated with this object.
        /// </summary>
        public IReadOnlyCollection<string> Tags { get => tags.AsReadOnly(); }

        /// <summary>
        /// Stores the given tags list itself rather than a copy, so later changes to that list show
        /// in Tags; Subtype and Extra keep their defaults.
        /// </summary>
        private Tile(Slide slide, int id, int position, TileType type, string title, Uri link, List<string> tags)
        {
            this.Slide = slide;

            this.Id = id;
            this.Position = position;
            this.Type = type;
            this.Title = title;
            this.Link = link;
            this.tags = tags;
        }

        private Tile(Slide slide, JObject json)
        {
            this.Slide = slide;

            Id = json["id"].ToObject<int>();
            Position = json["position"].ToObject<int>();
            var type = (string)json["type"];
            // An empty or missing type leaves Type at the enum's default value; the same holds for
            // subType below.
            if (!string.IsNullOrEmpty(type))
            {
                Type = ParseType(type);
            }
            var subType = (string)json["subType"];
            if (!string.IsNullOrEmpty(subType))
            {
                Subtype = ParseSubtype(subType);
            }
            var title = (string)json["title"];
            if (!string.IsNullOrEmpty(title))
            {
                Title = title;
            }
            else
            {
                // With no title, the type name is put before the slide title, for example
                // LearnMore: followed by the slide's Title.
                Title = Type.ToString() + ": " + slide.Title;
            }

            Uri link;
            // TryCreate fails on a null string, so a missing link or extra leaves the property
            // null; relative paths are accepted.
            Uri.TryCreate((string)json["link"], UriKind.RelativeOrAbsolute, out link);
            Link = link;

            Uri extra;
            Uri.TryCreate((string)json["extra"], UriKind.RelativeOrAbsolute, out extra);
            Extra = extra;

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
