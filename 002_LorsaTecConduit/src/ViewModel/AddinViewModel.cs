/*
 * Acts as the panel's root view model: Contents holds the current screen for the view to bind to,
 * and the filter text and display switches live in Settings. Conduit drives the screen flow by
 * calling the Show methods. Filter and content-switch changes are pushed down into the course list
 * whenever it is the current screen. As the IErrorHandler passed to the screens' AsyncCommands,
 * this class turns any failure into an error screen.
 */
using System;
using System.Threading;
using System.Windows.Input;
using LorsaTec.Conduit.Configuration;
using LorsaTec.Conduit.ViewModel.Learn;
using LorsaTec.Conduit.ViewModel.Util;

namespace LorsaTec.Conduit.ViewModel
{
    /// <summary>
    /// The add-in panel: the screen shown now, the command filter, and the panel-wide switches.
    /// Conduit calls the Show methods from task continuations too, so screen changes go through
    /// the context of the thread that built this (the UI thread).
    /// </summary>
    public class AddinViewModel : ViewModel, IErrorHandler
    {
        /// <summary>
        /// As many rows as the panel shows at once; ExpandWidth opens the course list to fit them.
        /// </summary>
        private const int ExpandRows = 20;

        /// <summary>
        /// Captured once, at construction. It is null when the building thread has no context, and
        /// Show then sets Contents directly from whichever thread calls it.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private object contents;
        private string filter = string.Empty;

        public AddinViewModel(Conduit conduit)
        {
            Conduit = conduit;
            // The loader stays shown until Conduit calls one of the Show methods.
            contents = new LoaderViewModel("Loading...");
        }

        public Conduit Conduit { get; }

        public object Contents
        {
            get { return contents; }
            private set { contents = value; OnPropertyChanged("Contents"); }
        }

        public string Filter
        {
            get { return filter; }
            set
            {
                // Null is stored as an empty string, so the course list receives an empty filter,
                // which shows every item of a switched-on kind.
                filter = value ?? string.Empty;
                OnPropertyChanged("Filter");
                (Contents as CourseListViewModel)?.FilterChanged(filter);
            }
        }

        public bool ReactiveMode
        {
            get { return Settings.Instance.Separate.Public.ReactiveMode; }
            set
            {
                Settings.Instance.Separate.Public.ReactiveMode = value;
                // The setting is saved at once, not when the panel closes.
                Settings.Instance.SaveSeparate(true);
                OnPropertyChanged("ReactiveMode");
            }
        }

        public bool ShowSlides
        {
            get { return Settings.Instance.Separate.Public.ContentFilter.ShowSlides; }
            // The switch is written into the shared ContentFilter settings that
            // LessonItemViewModel.IsKindShown reads, so the list must be refiltered afterwards.
            set { Settings.Instance.Separate.Public.ContentFilter.ShowSlides = value; ContentFilterChanged(); }
        }

        public bool ShoweDemos
        {
            get { return Settings.Instance.Separate.Public.ContentFilter.ShoweDemos; }
            set { Settings.Instance.Separate.Public.ContentFilter.ShoweDemos = value; ContentFilterChanged(); }
        }

        public bool ShowLetMeTrys
        {
            get { return Settings.Instance.Separate.Public.ContentFilter.ShowLetMeTrys; }
            set { Settings.Instance.Separate.Public.ContentFilter.ShowLetMeTrys = value; ContentFilterChanged(); }
        }

        public bool UseLegacyBrowser
        {
            get { return Conduit.UseLegacyBrowser; }
            set { Conduit.UseLegacyBrowser = value; OnPropertyChanged("UseLegacyBrowser"); }
        }

        public ICommand OpenLmsCommand => new RelayCommand(param => Run(Conduit.LmsSsoLogin));

        public ICommand LogoutCommand => new RelayCommand(param => Run(Conduit.Logout));

        private void ContentFilterChanged()
        {
            Settings.Instance.SaveSeparate(true);
            // Reassigning the same text only runs the setter: it announces Filter and refilters
            // the current course list, so each item checks its kind against the new switches.
            Filter = Filter;
        }

        private void Run(Action action)
        {
            // Only synchronous failures of the action are caught here. Each of them replaces the
            // current screen with an error screen.
            try
            {
                action();
            }
            catch (Exception e)
            {
                HandleError(e);
            }
        }

        public void HandleError(Exception e)
        {
            // Only the message reaches the screen; the exception itself is not kept.
            ShowError(e.Message);
        }

        public void ShowLoader(string message) => Show(new LoaderViewModel(message));

        public void ShowError(string message) => Show(new ErrorViewModel(this, message));

        /// <summary>
        /// With a saved token the user stays signed in: sign-in starts at once instead of the form.
        /// </summary>
        public void ShowLogin()
        {
            LoginElement login = Settings.Instance.Separate.Protected.Login;
            // A stored login with StaySignedIn skips the form. The loader is shown first, then
            // sign-in starts as an AsyncCommand with this class as the error handler, so a failure
            // becomes an error screen. Execute is async void, so ShowLogin returns before sign-in
            // ends.
            if (login != null && login.StaySignedIn)
            {
                ShowLoader("Signing in...");
                new AsyncCommand(param => Conduit.LoginWithoutAuthentication(), this).Execute(null);
                return;
            }
            Show(new LoginViewModel(this));
        }

        public void ShowRequestAccessCode() => Show(new RequestAccessCodeViewModel(this));

        public void ShowSubmitAccessCode() => Show(new SubmitAccessCodeViewModel(this));

        public void ShowCourses()
        {
            var courseList = new CourseListViewModel(this, Conduit.CurrentCourses);
            // The current filter is applied before the list is shown, so its first display is
            // already filtered. Its width is then fitted to ExpandRows rows, which is 20.
            courseList.FilterChanged(Filter);
            courseList.ExpandWidth(ExpandRows);
            Show(courseList);
        }

        private void Show(object screen)
        {
            // Contents is set directly on the UI thread, or when no context was captured. From any
            // other thread the change is posted and runs later on the UI thread, so Contents may
            // still hold the old screen when Show returns.
            if (context == null || context == SynchronizationContext.Current)
            {
                Contents = screen;
            }
            else
            {
                context.Post(state => Contents = screen, null);
            }
        }
    }
}
