/*
 * Builds a tree of view models over the Course data: course list, course, lecture and topic, with
 * each topic holding lesson items for its slides and selected tiles. Filter text flows down from
 * CourseListViewModel.FilterChanged to every level. Each level then recounts its visible lesson
 * items from its children, so counts settle from the bottom up. Expand and collapse calls also
 * flow down. Setting IsExpanded on a course or lecture collapses all of its children, so every
 * expand method sets the parent first and the children after. ExpandWidth uses the per-depth
 * visible counts to choose how far to open the tree.
 */
using LorsaTec.Conduit.Learn;
using LorsaTec.Conduit.ViewModel.Util;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LorsaTec.Conduit.ViewModel.Learn
{
    class CourseListViewModel : ViewModel
    {
        public AddinViewModel Addin { get; }
        public Conduit Conduit { get { return Addin.Conduit; } }

        public ObservableCollection<CourseViewModel> Courses { get; }
        public string Filter { get; private set; } = string.Empty;

        /// <summary>
        /// True when at least one lesson item anywhere passes the filter. It is worked out on each
        /// read, and FilterChanged raises its change notice because the sum only moves when the
        /// filter does.
        /// </summary>
        public bool HasContent => Courses.Sum(course => course.VisibleLessonItemCount) > 0;

        public CourseListViewModel(AddinViewModel addin, List<Course> courses)
        {
            Addin = addin;
            // Each level builds its children in its constructor, so this one line builds the whole
            // tree.
            Courses = new ObservableCollection<CourseViewModel>(courses.Select(c => new CourseViewModel(this, c)));
        }

        public void FilterChanged(string filter)
        {
            Filter = filter;
            foreach (CourseViewModel course in Courses) { course.FilterChanged(filter); }
            // Raised after every course has recounted, so a bound view reads the new sum.
            OnPropertyChanged("HasContent");
        }

        /// <summary>
        /// Both commands are created on first read and cached in the fields below. The command
        /// parameter is ignored.
        /// </summary>
        public ICommand ExpandAllCommand { get { return expandAllCommand ?? (expandAllCommand = new RelayCommand(param => ExpandAll())); } }
        public ICommand CollapseAllCommand { get { return collapseAllCommand ?? (collapseAllCommand = new RelayCommand(param => CollapseAll())); } }

        private RelayCommand expandAllCommand;
        private RelayCommand collapseAllCommand;

        public void ExpandAll()
        {
            foreach (CourseViewModel course in Courses) { course.ExpandAll(); }
        }
        public void ExpandVisible()
        {
            foreach (CourseViewModel course in Courses) { course.ExpandVisible(); }
        }

        /// <summary>
        /// Depth counts levels below the list. 0 collapses every course, 1 opens courses to show
        /// their lectures, 2 also opens lectures to show their topics, and 3 or more also opens
        /// topics to show their lesson items. Unlike ExpandVisible, this opens nodes whether or not
        /// they are visible.
        /// </summary>
        public void ExpandDepth(int depth)
        {
            foreach (CourseViewModel course in Courses)
            {
                if (depth <= 0) { course.CollapseAll(); }
                else { course.ExpandDepth(depth - 1); }
            }
        }
        /// <summary>
        /// Picks the deepest level, from 2 down to 0, whose visible count fits in maxItems, then
        /// opens one level above it. Example: with maxItems 20, if 30 topics are visible but only 8
        /// lectures, depth drops to 0 and ExpandDepth(1) opens the courses to show the 8 lectures.
        /// If nothing fits, depth stops at 0 and courses open to show their lectures.
        /// </summary>
        public void ExpandWidth(int maxItems)
        {
            // Depth indexes GetVisibleCount, summed over all courses: 2 counts visible lesson
            // items, 1 counts visible topics and 0 counts visible lectures.
            int depth = 2;
            while (depth > 0)
            {
                if (Courses.Sum(course => course.GetVisibleCount(depth)) <= maxItems) { break; }
                --depth;
            }
            // Example: with maxItems 50 and 40 visible lesson items, depth stays at 2 and
            // ExpandDepth(3) opens every topic.
            ExpandDepth(depth + 1);
        }
        public void CollapseAll()
        {
            foreach (CourseViewModel course in Courses) { course.CollapseAll(); }
        }
    }

    /// <summary>
    /// The level between a course and its topics. It keeps a fixed total of lesson items and a
    /// visible total that only FilterChanged updates.
    /// </summary>
    class LectureViewModel : ViewModel
    {
        public CourseViewModel Course { get; }
        public Conduit Conduit { get { return Course.Conduit; } }

        public Lecture Lecture { get; }

        public ObservableCollection<TopicViewModel> Topics { get; }

        public string Title { get { return Lecture.Title; } }
        public string Filter { get; private set; } = string.Empty;
        public bool HasFilter { get { return !string.IsNullOrEmpty(Filter); } }

        public LectureViewModel(CourseViewModel course, Lecture lecture)
        {
            Course = course;
            Lecture = lecture;
            Topics = new ObservableCollection<TopicViewModel>(lecture.Topics.Select(t => new TopicViewModel(this, t)));
            // Counted once here from the topics; later changes to a topic's LessonItems do not
            // reach it.
            LessonItemCount = Topics.Sum(topic => topic.LessonItemCount);
            // Until a filter is applied, every item counts as visible.
            VisibleLessonItemCount = LessonItemCount;
        }

        public int LessonItemCount { get; }
        public int VisibleLessonItemCount { get; private set; }
        /// <summary>
        /// Depth 0 counts this lecture's visible topics, and depth 1 asks each topic for its
        /// visible lesson items. Any greater depth gives 0, because topics only count at their own
        /// depth 0.
        /// </summary>
        public int GetVisibleCount(int depth)
        {
            if (depth == 0)
            {
                return Topics.Where(topic => topic.IsVisible).Count();
            }
            return Topics.Sum(topic => topic.GetVisibleCount(depth - 1));

        }

        public bool IsVisible{ get{ return VisibleLessonItemCount > 0; } }
        protected void UpdateVisible()
        {
            // Sums the counts the topics have stored, so the topics must recount before this runs.
            VisibleLessonItemCount = Topics.Sum(topic => topic.VisibleLessonItemCount);
        }

        bool isExpanded = false;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                // Any assignment, true or false, collapses every topic and raises the notice even
                // when the value is unchanged. Callers that want open topics must expand them
                // after this assignment.
                foreach (TopicViewModel topic in Topics) { topic.CollapseAll(); }
                OnPropertyChanged("IsExpanded");
            }
        }
        public void ExpandAll()
        {
            // A lecture with no visible items is left as it is rather than collapsed.
            if (!IsVisible) { return; }
            IsExpanded = true;
            foreach (TopicViewModel topic in Topics) { topic.ExpandAll(); }
        }
        public void ExpandVisible()
        {
            // The lecture is set before its topics, because the setter would otherwise collapse
            // the topics just opened.
            IsExpanded = IsVisible;
            foreach (TopicViewModel topic in Topics) { topic.ExpandVisible(); }
        }
        public void ExpandDepth(int depth)
        {
            // The lecture opens even when nothing in it is visible. Depth 0 leaves its topics
            // closed, and any greater depth opens them.
            IsExpanded = true;
            foreach (TopicViewModel topic in Topics)
            {
                if (depth <= 0) { topic.CollapseAll(); }
                else { topic.ExpandDepth(depth - 1); }
            }
        }
        public void CollapseAll()
        {
            IsExpanded = false;
            foreach (TopicViewModel topic in Topics) { topic.CollapseAll(); }
        }

        public void FilterChanged(string filter)
        {
            Filter = filter;
            // Topics are handled first and UpdateVisible runs after them, so the recount reads
            // their new totals. The notices come last, so bindings see finished values.
            foreach (TopicViewModel topic in Topics) { topic.FilterChanged(filter); }
            UpdateVisible();
            OnPropertyChanged("IsVisible");
            OnPropertyChanged("Title");
            OnPropertyChanged("VisibleLessonItemCount");
            OnPropertyChanged("Filter");
        }
    }

    /// <summary>
    /// Works like LectureViewModel one level up, with lectures as children and the same counting
    /// and expansion rules.
    /// </summary>
    class CourseViewModel : ViewModel
    {
        public CourseListViewModel CourseList { get; }
        public Conduit Conduit { get { return CourseList.Conduit; } }

        public Course Course { get; }

        public ObservableCollection<LectureViewModel> Lectures { get; }

        public string Title{ get { return Course.Title; } }
        public string Filter { get; private set; } = string.Empty;
        public bool HasFilter { get { return !string.IsNullOrEmpty(Filter); } }

        public CourseViewModel(CourseListViewModel courseList, Course course)
        {
            CourseList = courseList;
            Course = course;
            Lectures = new ObservableCollection<LectureViewModel>(course.Lectures.Select(l => new LectureViewModel(this, l)));
            // Example: lectures holding 5 and 7 lesson items give 12. This total stays fixed while
            // VisibleLessonItemCount follows the filter.
            LessonItemCount = Lectures.Sum(lecture => lecture.LessonItemCount);
            VisibleLessonItemCount = LessonItemCount;
        }
        public int LessonItemCount { get; }
        public int VisibleLessonItemCount { get; private set; }
        /// <summary>
        /// Depth 0 counts visible lectures, 1 counts visible topics and 2 counts visible lesson
        /// items.
        /// </summary>
        public int GetVisibleCount(int depth)
        {
            if (depth == 0)
            {
                return Lectures.Where(lecture => lecture.IsVisible).Count();
            }
            return Lectures.Sum(lecture => lecture.GetVisibleCount(depth - 1));

        }

        public bool IsVisible{ get{ return VisibleLessonItemCount > 0; } }
        protected void UpdateVisible()
        {
            VisibleLessonItemCount = Lectures.Sum(lecture => lecture.VisibleLessonItemCount);
        }

        bool isExpanded = false;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                // As with lectures, any assignment collapses every lecture first, so expansion of
                // the children must follow it.
                foreach (LectureViewModel lecture in Lectures) { lecture.CollapseAll(); }
                OnPropertyChanged("IsExpanded");
            }
        }
        public void ExpandAll()
        {
            if (!IsVisible) { return; }
            IsExpanded = true;
            foreach (LectureViewModel lecture in Lectures) { lecture.ExpandAll(); }
        }
        public void ExpandVisible()
        {
            IsExpanded = IsVisible;
            foreach (LectureViewModel lecture in Lectures) { lecture.ExpandVisible(); }
        }
        public void ExpandDepth(int depth)
        {
            // Depth 0 leaves the lectures closed, 1 opens the lectures to show their topics, and 2
            // or more also opens the topics.
            IsExpanded = true;
            foreach (LectureViewModel lecture in Lectures)
            {
                if (depth <= 0) { lecture.CollapseAll(); }
                else { lecture.ExpandDepth(depth - 1); }
            }
        }
        public void CollapseAll()
        {
            IsExpanded = false;
            foreach (LectureViewModel lecture in Lectures) { lecture.CollapseAll(); }
        }

        public void FilterChanged(string filter)
        {
            Filter = filter;
            // The lectures recount before this course sums them in UpdateVisible.
            foreach (LectureViewModel lecture in Lectures) { lecture.FilterChanged(filter); }
            UpdateVisible();
            OnPropertyChanged("IsVisible");
            OnPropertyChanged("Title");
            OnPropertyChanged("VisibleLessonItemCount");
            OnPropertyChanged("Filter");
        }
    }

    /// <summary>
    /// The lowest level of the tree. It turns the topic's slides and tiles into a flat list of
    /// lesson items and counts the items that pass the filter.
    /// </summary>
    class TopicViewModel : ViewModel
    {
        public LectureViewModel Lecture { get; }
        public Conduit Conduit { get { return Lecture.Conduit; } }

        public Topic Topic { get; }

        public ObservableCollection<LessonItemViewModel> LessonItems { get; }

        public string Title { get { return Topic.Title; } }
        public string Filter { get; private set; } = string.Empty;
        public bool HasFilter { get { return !string.IsNullOrEmpty(Filter); } }

        public TopicViewModel(LectureViewModel lecture, Topic topic)
        {
            Lecture = lecture;
            Topic = topic;
            LessonItems = new ObservableCollection<LessonItemViewModel>();
            // Items keep slide order, with each slide followed by its tiles of type eDemo or
            // LetMeTry; other tiles are skipped. Example: two slides, where the first holds one
            // eDemo tile and one tile of another type, give three items.
            foreach (Slide slide in topic.Slides)
            {
                LessonItems.Add(new LessonItemViewModel(this, slide));
                foreach (Tile tile in slide.Tiles)
                {
                    if (tile.Type == TileType.eDemo || tile.Type == TileType.LetMeTry)
                    {
                        LessonItems.Add(new LessonItemViewModel(this, tile));
                    }
                }
            }
            VisibleLessonItemCount = LessonItemCount; // have all slides and demos here.
        }

        /// <summary>
        /// Unlike the totals in courses and lectures, this reads the list's current count each
        /// time.
        /// </summary>
        public int LessonItemCount { get { return LessonItems.Count; } }
        public int VisibleLessonItemCount { get; private set; }

        /// <summary>
        /// Only depth 0 has anything to count, because lesson items have no children in this tree.
        /// </summary>
        public int GetVisibleCount(int depth)
        {
            if (depth == 0)
            {
                return VisibleLessonItemCount;
            }
            return 0;
        }

        public bool IsVisible => VisibleLessonItemCount > 0;
        protected void UpdateVisible()
        {
            // Each item applies the filter in its own FilterChanged before this recount runs.
            VisibleLessonItemCount = LessonItems.Where(item => item.IsVisible).Count();
        }

        bool isExpanded = false;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                // A topic has no children to collapse, so the setter only stores the value and
                // raises the notice.
                isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }
        public void ExpandAll() { if (IsVisible) { IsExpanded = true; } }
        public void ExpandVisible() { IsExpanded = IsVisible; }
        /// <summary>
        /// The depth is ignored, because a topic's only content is its lesson items.
        /// </summary>
        public void ExpandDepth(int depth) { IsExpanded = true; }
        public void CollapseAll() { IsExpanded = false; }

        public void FilterChanged(string filter)
        {
            Filter = filter;
            // The items apply the filter before UpdateVisible counts them, and the notices follow
            // the recount.
            foreach (LessonItemViewModel item in LessonItems) { item.FilterChanged(filter); }
            UpdateVisible();
            OnPropertyChanged("IsVisible");
            OnPropertyChanged("Title");
            OnPropertyChanged("VisibleLessonItemCount");
            OnPropertyChanged("Filter");
        }
    }
}
