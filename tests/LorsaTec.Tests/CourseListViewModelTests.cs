/*
 * Runs the learner course list's filtering and expanding on the one course that TestCourse.Parse
 * gives, checking which lesson items stay visible through the Title and IsVisible of each. Every
 * test walks the tree from course to lecture to topic to lesson item, so a change in the test
 * course's content changes the expected titles and counts. One test changes the shared
 * content-filter settings and sets them back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using LorsaTec.Conduit.ViewModel.Learn;
using Xunit;

namespace LorsaTec.Tests
{
    /// <summary>
    /// xUnit does not run tests of the same collection in parallel, so the test that changes the
    /// shared settings cannot overlap another test that reads them.
    /// </summary>
    [Collection("Settings")]
    public class CourseListViewModelTests
    {
        private static CourseListViewModel NewList()
        {
            // The value is thrown away; reading Settings first only makes sure whatever its getter
            // sets up is in place before the view model is built.
            _ = TestCourse.Settings;
            return new CourseListViewModel(null, new List<Conduit.Learn.Course> { TestCourse.Parse() });
        }

        /// <summary>
        /// Visible titles come back in tree order, so each assertion checks both which items stay
        /// and their order.
        /// </summary>
        private static IEnumerable<string> VisibleTitles(CourseListViewModel list)
        {
            return list.Courses.SelectMany(c => c.Lectures).SelectMany(l => l.Topics).SelectMany(t => t.LessonItems).Where(i => i.IsVisible).Select(i => i.Title);
        }

        [Fact]
        public void ACommandFilterLeavesTheTaggedItemsAndTheCountsFollow()
        {
            CourseListViewModel list = NewList();
            CourseViewModel course = list.Courses[0];
            // With no filter applied, all six lesson items of the test course count as visible.
            Assert.Equal(6, course.VisibleLessonItemCount);

            list.FilterChanged("cmd:saveas");

            // All six items are the four line items of lecture 0 and the two save items of lecture
            // 1, so this filter leaves lecture 0 with none.
            Assert.Equal(new[] { "Save as", "Save demo" }, VisibleTitles(list));
            Assert.Equal(2, course.VisibleLessonItemCount);
            Assert.False(course.Lectures[0].IsVisible);
            Assert.Equal(2, course.Lectures[1].VisibleLessonItemCount);
            Assert.True(list.HasContent);

            // The upper-case prefix and value filter as the lower-case ones did, so matching
            // ignores case.
            list.FilterChanged("CMD:LINE");
            Assert.Equal(new[] { "Line basics", "Line demo", "Try a line", "Polylines" }, VisibleTitles(list));

            // A filter without the cmd: prefix also narrows the list; here only the two demo items
            // remain.
            list.FilterChanged("DEMO");
            Assert.Equal(new[] { "Line demo", "Save demo" }, VisibleTitles(list));

            // When nothing matches, HasContent turns false.
            list.FilterChanged("CMD:NOTHING");
            Assert.False(list.HasContent);
        }

        [Fact]
        public void AContentSwitchTurnedOffHidesThatKind()
        {
            // This is the shared settings object, so the finally block turns demos back on for the
            // other tests.
            var shown = TestCourse.Settings.Separate.Public.ContentFilter;
            CourseListViewModel list = NewList();
            try
            {
                shown.ShoweDemos = false;
                // The empty filter is applied again after the switch changes, and the visible
                // items are worked out anew.
                list.FilterChanged("");
                // Both demo items are gone, leaving four of the six.
                Assert.Equal(new[] { "Line basics", "Try a line", "Polylines", "Save as" }, VisibleTitles(list));
            }
            finally
            {
                shown.ShoweDemos = true;
            }
        }

        [Fact]
        public void ExpandWidthOpensOneLevelAboveTheDeepestThatFits()
        {
            CourseListViewModel list = NewList();
            list.FilterChanged("");
            CourseViewModel course = list.Courses[0];

            // A width of 6 opens the first topic; a width of 5 opens only its lecture and closes
            // the topic again; a width of 1 opens only the course.
            list.ExpandWidth(6);
            Assert.True(course.Lectures[0].Topics[0].IsExpanded);

            list.ExpandWidth(5);
            Assert.True(course.Lectures[0].IsExpanded);
            Assert.False(course.Lectures[0].Topics[0].IsExpanded);

            list.ExpandWidth(1);
            Assert.True(course.IsExpanded);
            Assert.False(course.Lectures[0].IsExpanded);
        }

        [Fact]
        public void ExpandVisibleOpensOnlyTheVisibleBranches()
        {
            CourseListViewModel list = NewList();
            list.FilterChanged("CMD:SAVEAS");

            // Lecture 0 has no visible item under this filter, so it and its topic stay closed,
            // while lecture 1 and its topic open.
            list.ExpandVisible();

            CourseViewModel course = list.Courses[0];
            Assert.True(course.IsExpanded);
            Assert.False(course.Lectures[0].IsExpanded);
            Assert.False(course.Lectures[0].Topics[0].IsExpanded);
            Assert.True(course.Lectures[1].IsExpanded);
            Assert.True(course.Lectures[1].Topics[0].IsExpanded);
        }
    }
}
