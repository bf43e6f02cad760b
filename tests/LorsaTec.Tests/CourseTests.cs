/*
 * Checks that TestCourse.Parse builds the course, lecture, topic, slide and tile tree while
 * leaving out entries that fail, and that Tile.UriToTitle makes a title from a media file name or
 * gives the fallback.
 */
using System.Linq;
using LorsaTec.Conduit.Learn;
using Xunit;

namespace LorsaTec.Tests
{
    public class CourseTests
    {
        [Fact]
        public void ParseBuildsTheTreeAndSkipsWhatFails()
        {
            Course course = TestCourse.Parse();

            Assert.Equal("7", course.Id);
            Assert.Equal(new[] { "L1", "L2" }, course.Lectures.Select(l => l.Id));
            Lecture drawing = course.Lectures[0];
            Assert.Equal(new[] { "T1" }, drawing.Topics.Select(t => t.Id));
            Topic lines = drawing.Topics[0];
            Assert.Equal(new[] { "S1", "S2" }, lines.Slides.Select(s => s.Id));
            Assert.Equal(new[] { 1, 4 }, lines.Slides.Select(s => s.PositionType));
            Slide basics = lines.Slides[0];
            // Only three tiles survive parsing, kept in their id order.
            Assert.Equal(new[] { 1, 3, 5 }, basics.Tiles.Select(t => t.Id));
            Assert.Equal(new[] { TileType.eDemo, TileType.LetMeTry, TileType.LearnMore }, basics.Tiles.Select(t => t.Type).ToArray());
            // A LearnMore tile's title puts its kind before the slide's title.
            Assert.Equal("LearnMore: Line basics", basics.Tiles[2].Title);
        }

        [Fact]
        public void UriToTitleMakesATitleOfAFileName()
        {
            // The leading number and the extension are dropped, underscores become spaces and the
            // words are capitalised.
            Assert.Equal("AutoCAD 2D Basics", Tile.UriToTitle("http://localhost/media/01_autocad_2d_basics.mp4", "fallback"));
            // A name with no extension yields the fallback.
            Assert.Equal("fallback", Tile.UriToTitle("media/intro", "fallback"));
        }
    }
}
