using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LorsaTec.Conduit.Configuration;
using LorsaTec.Conduit.Learn;
using LorsaTec.Conduit.ViewModel.Util;

namespace LorsaTec.Conduit.ViewModel.Learn
{
    /// <summary>
    /// One entry under a topic: a slide, or an eDemo or LetMeTry tile of a slide. Opening it shows
    /// it in the browser window.
    /// </summary>
    class LessonItemViewModel : ViewModel
    {
        public TopicViewModel Topic { get; }
        public Conduit Conduit { get { return Topic.Conduit; } }

        public Slide Slide { get; }
        public Tile Tile { get; }

        private ILessonItem Item => (ILessonItem)Tile ?? Slide;

        public string Title => Item.WorkingTitle;
        public string Kind => Tile == null ? "Slide" : Tile.Type.ToString();

        public bool IsVisible { get; private set; } = true;

        public LessonItemViewModel(TopicViewModel topic, Slide slide)
        {
            Topic = topic;
            Slide = slide;
        }

        public LessonItemViewModel(TopicViewModel topic, Tile tile)
        {
            Topic = topic;
            Tile = tile;
            Slide = tile.Slide;
        }

        public ICommand OpenCommand { get { return openCommand ?? (openCommand = new RelayCommand(param => Open())); } }
        private RelayCommand openCommand;

        public void Open()
        {
            if (Tile != null) { Conduit.ShowTile(Tile); }
            else { Conduit.ShowSlide(Slide); }
        }

        /// <summary>
        /// Visible when its kind is switched on, and the filter is empty, is a tag of this item or
        /// of a level above it, or stands in its title; both ignoring case.
        /// </summary>
        public void FilterChanged(string filter)
        {
            IsVisible = IsKindShown() && (string.IsNullOrEmpty(filter)
                || GetTags().Any(tag => string.Equals(tag, filter, StringComparison.OrdinalIgnoreCase))
                || (Title ?? "").IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
            OnPropertyChanged("IsVisible");
        }

        private bool IsKindShown()
        {
            ContentFilter shown = Settings.Instance.Separate.Public.ContentFilter;
            if (Tile == null) { return shown.ShowSlides; }
            return Tile.Type == TileType.eDemo ? shown.ShoweDemos : shown.ShowLetMeTrys;
        }

        private IEnumerable<string> GetTags()
        {
            var tags = Tile == null ? Enumerable.Empty<string>() : Tile.Tags;
            Topic topic = Slide.Topic;
            return tags.Concat(Slide.Tags).Concat(topic.Tags).Concat(topic.Lecture.Tags).Concat(topic.Lecture.Course.Tags);
        }
    }
}
