/*
 * Holds a table-of-contents JSON and a lazily started Settings instance for the tests. Parse feeds
 * the JSON to the course-tree parser. The Settings getter returns the existing instance, or
 * initialises one under a lock when none exists yet, after pointing the config and data folders at
 * a fresh temp folder. The SettingsCollection definition keeps the tests in the Settings
 * collection from running in parallel.
 */
using System;
using System.IO;
using LorsaTec.Conduit;
using LorsaTec.Conduit.Configuration;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LorsaTec.Tests
{
    /// <summary>
    /// A table of contents made for the tests, with entries that fail to parse, and the settings
    /// that the course tree reads, kept in a folder of the test run's own.
    /// </summary>
    static class TestCourse
    {
        /// <summary>
        /// Ids mix numbers and strings, and some entries lack a title, an id or a content type, or
        /// carry a null one, as in tile "bad", slide S3, topic T3 and the last lecture.
        /// </summary>
        public const string Toc = """
        { "id": 7, "title": "Course", "tags": [ { "tag": "Course tag" } ], "outline": [
          { "id": "L1", "title": "Drawing", "outline": [
            { "id": "T1", "title": "Lines", "contentType": null, "tags": [ { "tag": "CMD:LINE" } ], "outline": [
              { "id": "S1", "title": "Line basics", "contentType": 2, "tiles": [
                { "id": 1, "position": 1, "type": "e-demo", "title": "Line demo", "link": "media/line.mp4" },
                { "id": 2, "position": 2, "type": "let-me-try", "link": "media/line.mp4" },
                { "id": 3, "position": 3, "type": "let-me-try", "title": "Try a line", "link": "media/try.html" },
                { "id": "bad", "position": 4, "type": "e-demo", "link": "media/bad.mp4" },
                { "id": 5, "position": 5, "type": "learn-more", "link": "media/more.html" } ] },
              { "id": "S2", "title": "Polylines", "contentType": 4, "tags": [ { "tag": "CMD:PLINE" } ] },
              { "id": "S3", "title": "Slide without a content type" } ] },
            { "id": "Q1", "title": "Quiz", "contentType": 7, "outline": [] },
            { "id": "T3", "contentType": null } ] },
          { "id": "L2", "title": "Files", "outline": [
            { "id": "T2", "title": "Saving", "contentType": null, "outline": [
              { "id": "S4", "title": "Save as", "contentType": 2, "tags": [ { "tag": "CMD:SAVEAS" } ], "tiles": [
                { "id": 6, "position": 1, "type": "e-demo", "title": "Save demo", "link": "media/save.mp4" } ] } ] } ] },
          { "title": "Lecture without an id" } ] }
        """;

        public static Conduit.Learn.Course Parse() => Conduit.Learn.Course.Parse(JObject.Parse(Toc));

        private static readonly object initLock = new object();

        /// <summary>
        /// Starts Settings once, with the per-user files in a new folder, so no earlier run's
        /// saves count.
        /// </summary>
        public static Settings Settings
        {
            get
            {
                // The lock keeps two threads from both catching the error and initialising twice
                // with different folders.
                lock (initLock)
                {
                    try
                    {
                        // Settings.Instance throws InitializationError until Init has run, and
                        // that exception is the signal to start it here.
                        return Settings.Instance;
                    }
                    catch (InitializationError)
                    {
                        string folder = Path.Combine(Path.GetTempPath(), "lorsatec-tests-" + Guid.NewGuid().ToString("N"));
                        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "roaming"));
                        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "local"));
                        Settings.Init(new Version(1, 0), new ApplicationInfo("Tests", "1.0", "eng"));
                        return Settings.Instance;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Classes marked with the Settings collection run one at a time, since they share one Settings
    /// instance and its saved files.
    /// </summary>
    [CollectionDefinition("Settings", DisableParallelization = true)]
    public class SettingsCollection
    {
    }
}
