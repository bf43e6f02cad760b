/*
 * Hosts a sign-in, course-catalog and lesson-viewer add-in that talks to a remote server and shows
 * content in one of two browser windows. The constructor loads settings, reads the service URLs,
 * builds the add-in view model and picks the browser window. `Initialize` must be called next: it
 * downloads the LMS list and the wrapper script, then shows the login. One of the login methods
 * connects a client and loads the catalog. `ShowCourses` then builds the visible course list and
 * sets `IsLoggedIn`. Slides and tiles are shown by filling the wrapper script's placeholders and
 * passing the result to the active window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using LorsaTec.Conduit.Configuration;
using LorsaTec.Conduit.Learn;
using LorsaTec.Conduit.Net;
using LorsaTec.Conduit.View;
using LorsaTec.Conduit.ViewModel;
using GeT.Util;
using GeT.Util.Net;
using GeT.Util.Net.Conduit;
using GeT.Util.Net.Rest;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System.Windows;
using Course = GeT.Util.Net.Conduit.Course;

namespace LorsaTec.Conduit
{
	public class Conduit : INotifyPropertyChanged
	{
		private User user;

		/// <summary>
		/// Only resolves to an assembly already loaded into the domain whose full name matches
		/// exactly; otherwise it returns null and the load fails as usual.
		/// </summary>
		private static System.Reflection.Assembly AssemblyResolve(object sender, ResolveEventArgs args)
		{
			return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault((System.Reflection.Assembly assembly) => assembly.FullName == args.Name);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void SetupBrowserSettings(Version version)
		{
			// The feature-control values are keyed by the executable's file name, such as
			// "App.exe".
			string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName + ".exe";
			using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", RegistryKeyPermissionCheck.ReadWriteSubTree))
			{
				// Writes only when no value exists, so a value already set for this process is
				// kept.
				if (key.GetValue(processName) == null)
				{
					key.SetValue(processName, 11001, RegistryValueKind.DWord);
				}
			}
			using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_WEBOC_POPUPMANAGEMENT", RegistryKeyPermissionCheck.ReadWriteSubTree))
			{
				if (key.GetValue(processName) == null)
				{
					key.SetValue(processName, 0, RegistryValueKind.DWord);
				}
			}
		}

		private static void EnsureAssemblies()
		{
			// Creating an instance needs the type's assembly, so this forces the assembly to load
			// before any view uses it.
			new FontAwesome.WPF.FontAwesome();
		}

		internal bool IsWebView2Available { get; set; }

		internal Uri ServerUrl { get; set; }

		internal Uri GeneratorUrl { get; private set; }

		internal Uri GeneratorCdnUrl { get; private set; }

		internal Uri WrapperUrl { get; private set; }

		public Version Version { get; }

		public ApplicationInfo AppInfo { get; }

		private AddinControl Addin { get; }

		private AddinViewModel AddinViewModel { get; }

		private BrowserWindow BrowserWindow { get; set; }

		private WebViewWindow WebViewWindow { get; set; }

		/// <summary>
		/// Prefers the WebView2 window when it exists; `InitializeBrowserWindow` keeps exactly one
		/// of the two non-null.
		/// </summary>
		private WebBrowserWindow WebBrowserWindow => (WebBrowserWindow)WebViewWindow ?? BrowserWindow;

		public bool UseLegacyBrowser
		{
			get
			{
				return Settings.Instance.Shared.Public.UseLegacyBrowser;
			}
			set
			{
				Settings.Instance.Shared.Public.UseLegacyBrowser = value;
				Settings.Instance.SaveShared(true);
				// Switches the browser window at once so the new choice applies without a restart.
				InitializeBrowserWindow();
			}
		}

		private string ContentJs { get; set; }

		public IReadOnlyList<Lms> LmsList { get; private set; }

		public Lms CurrentLms { get; private set; }

		private GeT.Util.Net.Conduit.Conduit Client { get; set; }

		private Generator Generator { get; set; }

		public User User
		{
			get
			{
				return user;
			}
			set
			{
				user = value;
				NotifyPropertyChanged("User");
				// `HasUser` is derived from `User`, so bindings on it are notified here as well.
				NotifyPropertyChanged("HasUser");
			}
		}

		public bool HasUser => User != null;

		public bool IsLoggedIn { get; private set; }

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		internal List<Course> Courses { get; private set; }

		internal List<Learn.Course> CurrentCourses { get; private set; }

		public Conduit(ApplicationInfo appInfo)
		{
			EnsureAssemblies();
			// Registered before any settings or views load, so resolution requests raised during
			// the rest of construction can be served from loaded assemblies.
			AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolve;
			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
			Version = System.Reflection.AssemblyName.GetAssemblyName(System.Reflection.Assembly.GetExecutingAssembly().Location).Version;
			try
			{
				// The probe may throw when no runtime is installed; the catch then leaves
				// `IsWebView2Available` false and the legacy browser is used.
				string availableBrowserVersionString = CoreWebView2Environment.GetAvailableBrowserVersionString(null);
				IsWebView2Available = !string.IsNullOrEmpty(availableBrowserVersionString);
			}
			catch (Exception)
			{
			}
			SetupBrowserSettings(Version);
			AppInfo = appInfo;
			try
			{
				// Must run before the URL reads below, which all come from `Settings.Instance`.
				Settings.Init(Version, AppInfo);
			}
			catch (TypeInitializationException ex)
			{
				throw new InitializationError("Error parsing configuration file", ex);
			}
			ServerUrl = new Uri(Settings.Instance.Shared.Public.ServerUrl);
			GeneratorUrl = new Uri(Settings.Instance.Shared.Protected.GeneratorUrl);
			GeneratorCdnUrl = new Uri(Settings.Instance.Shared.Protected.GeneratorCdnUrl);
			WrapperUrl = new Uri(Settings.Instance.Shared.Protected.WrapperUrl);
			// The view model is created before `InitializeBrowserWindow`, and the window
			// constructors receive this instance.
			AddinViewModel = new AddinViewModel(this);
			Addin = new AddinControl(AddinViewModel);
			InitializeBrowserWindow();
			Dispatcher.CurrentDispatcher.ShutdownStarted += Exit;
		}

		/// <summary>
		/// The wrapper script is downloaded once the LMS list is in, and the sign-in is shown only
		/// once both are; a failure of either download shows its error instead.
		/// </summary>
		public void Initialize()
		{
			// If this task faults, `downloadContentJs` is cancelled rather than faulted, so only
			// the last continuation reports the error and it is not shown twice.
			Task download = DownloadLmsList();
			Task downloadContentJs = download.ContinueWith(delegate
			{
				using (System.Net.WebClient webClient = new System.Net.WebClient())
				{
					ContentJs = webClient.DownloadString($"{WrapperUrl}/content.js");
				}
			}, TaskContinuationOptions.OnlyOnRanToCompletion);
			downloadContentJs.ContinueWith(t => AddinViewModel.ShowError(t.Exception.InnerException.Message), TaskContinuationOptions.OnlyOnFaulted);
			downloadContentJs.ContinueWith(delegate
			{
				// A saved LMS id that is not in the downloaded list leaves `CurrentLms` null.
				CurrentLms = LmsList.Where((Lms lms) => lms.Id == Settings.Instance.Shared.Public.CurrentLms).FirstOrDefault();
				AddinViewModel.ShowLogin();
			}, TaskContinuationOptions.OnlyOnRanToCompletion);
			download.ContinueWith(delegate(Task t)
			{
				Exception ex = t.Exception;
				if (ex != null && ex.InnerException != null)
				{
					ex = ex.InnerException;
				}
				if (ex != null)
				{
					AddinViewModel.ShowError(ex.Message);
				}
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		protected void InitializeBrowserWindow()
		{
			// Destroys the other window type, so only one kind of window exists at a time, and keeps
			// a window of the chosen kind that already exists.
			if (IsWebView2Available && !UseLegacyBrowser)
			{
				if (BrowserWindow != null)
				{
					BrowserWindow.Destroy();
					BrowserWindow = null;
				}
				WebViewWindow = WebViewWindow ?? new WebViewWindow(this, AppInfo.Icon);
			}
			else if (!IsWebView2Available || UseLegacyBrowser)
			{
				if (WebViewWindow != null)
				{
					WebViewWindow.Destroy();
					WebViewWindow = null;
				}
				BrowserWindow = BrowserWindow ?? new BrowserWindow(this, AppInfo.Icon);
			}
		}

		private async Task DownloadLmsList()
		{
			List<Lms> lmsList = await new GeT.Util.Net.Conduit.Conduit(new SimpleClient(ServerUrl, new TokenAuthenticator(""))).GetLmsList();
			// Sorting on a bool puts false first, so the LMS with exactly that name leads and the
			// rest follow alphabetically: "Zeta", that name, "Alpha" becomes that name, "Alpha",
			// "Zeta".
			LmsList = lmsList.OrderBy((Lms lms) => lms.Name != "Global ixroFen").ThenBy((Lms lms) => lms.Name).ToList().AsReadOnly();
		}

		public IEnumerable<Lms> GetLmsList()
		{
			return LmsList;
		}

		internal void SelectLms(Guid id)
		{
			// `CurrentLms` is assigned before the check, so an unknown id also clears the current
			// selection; nothing is then saved.
			CurrentLms = LmsList.Where((Lms lms) => lms.Id == id).FirstOrDefault();
			if (CurrentLms != null)
			{
				Settings.Instance.Shared.Public.CurrentLms = CurrentLms.Id;
				Settings.Instance.SaveShared(true);
				// Changing the LMS ends any session, since the client was connected for the
				// previous LMS.
				Logout();
			}
		}

		internal async Task ShowLogin()
		{
			AddinViewModel.ShowLogin();
		}

		internal async Task Login(string username, System.Security.SecureString password, bool staySignedIn = false, System.Threading.CancellationToken cancel = default(System.Threading.CancellationToken))
		{
			try
			{
				// Needs `CurrentLms` set, because its name goes into the credentials.
				Client = await GeT.Util.Net.Conduit.Conduit.Connect(ServerUrl, new ConduitCredentials(CurrentLms.Name, username, password));
				cancel.ThrowIfCancellationRequested();
				User = await Client.GetUser();
				cancel.ThrowIfCancellationRequested();
				// Without `staySignedIn` the user name is still stored, but with an empty token.
				Settings.Instance.Separate.Protected.Login = new Configuration.LoginElement(username, staySignedIn ? Client.Client.AuthenticationToken : "");
				Settings.Instance.SaveSeparate(true);
				await LoadCourses();
			}
			catch (System.OperationCanceledException)
			{
			}
			catch (GeT.Util.Net.AuthenticationFailure)
			{
				// Rejected credentials drop the whole stored login before the failure is passed to
				// the caller.
				Settings.Instance.Separate.Protected.Login = null;
				Settings.Instance.SaveSeparate(true);
				throw;
			}
		}

		internal async Task ShowRequestAccessCode()
		{
			AddinViewModel.ShowRequestAccessCode();
		}

		internal async Task RequestAccessCode(string emailAddress)
		{
			// This request goes out with an empty token, as the user is not signed in yet.
			var conduit = new GeT.Util.Net.Conduit.Conduit(new SimpleClient(ServerUrl, new TokenAuthenticator("")));
			await conduit.RequestAccessCode(CurrentLms.Name, emailAddress);
			AddinViewModel.ShowSubmitAccessCode();
		}


		internal async Task LoginWithAccessCode(string accessCode, bool staySignedIn, System.Threading.CancellationToken cancel = default(System.Threading.CancellationToken))
		{
			try
			{
				Client = await GeT.Util.Net.Conduit.Conduit.ConnectWithAccessCode(ServerUrl, accessCode);
				cancel.ThrowIfCancellationRequested();
				User = await Client.GetUser();
				cancel.ThrowIfCancellationRequested();
				// The user name comes from the server's user record, since an access code carries
				// none.
				Settings.Instance.Separate.Protected.Login = new Configuration.LoginElement(User.Username, staySignedIn ? Client.Client.AuthenticationToken : "");
				Settings.Instance.SaveSeparate(true);
				await LoadCourses();
			}
			catch (System.OperationCanceledException)
			{
			}
			catch (GeT.Util.Net.AuthenticationFailure)
			{
				Settings.Instance.Separate.Protected.Login = null;
				Settings.Instance.SaveSeparate(true);
				throw;
			}
		}

		internal async Task LoginWithoutAuthentication(System.Threading.CancellationToken cancel = default(System.Threading.CancellationToken))
		{
			try
			{
				// Precondition: a stored login exists; its saved token is the only credential
				// used.
				string authenticationToken = Settings.Instance.Separate.Protected.Login.Token;
				Client = await GeT.Util.Net.Conduit.Conduit.Connect(ServerUrl, authenticationToken);
				cancel.ThrowIfCancellationRequested();
				User = await Client.GetUser();
				cancel.ThrowIfCancellationRequested();
				await LoadCourses();
			}
			catch (System.OperationCanceledException)
			{
			}
			catch (GeT.Util.Net.AuthenticationFailure)
			{
				// Only the token is cleared here, so the stored user name survives a failed
				// automatic login.
				Settings.Instance.Separate.Protected.Login.Token = null;
				Settings.Instance.SaveSeparate(true);
				throw;
			}
		}

		internal async Task LoadCourses(System.Threading.CancellationToken cancel = default(System.Threading.CancellationToken))
		{
			AddinViewModel.ShowLoader("Loading Catalog...");
			try
			{
				// Built once and reused by later logins with the `User` it was first given.
				if (Generator == null)
				{
					Generator = new Generator(GeneratorUrl, User);
				}
				List<Course> list = await Client.GetCatalog(AppInfo.Name);
				cancel.ThrowIfCancellationRequested();
				// Catalog order: application name, then versions, course name and languages.
				Courses = list.OrderBy((Course p) => p.ApplicationName).ThenBy((Course p) => p.ApplicationVersions).ThenBy((Course p) => p.Name)
					.ThenBy((Course p) => p.ApplicationLanguages)
					.ToList();
				// Not awaited, so `LoadCourses` returns while tables of contents are still
				// downloading; `ShowCourses` reports its own errors.
				ShowCourses(cancel);
			}
			catch (System.OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				AddinViewModel.ShowError(ex.Message);
			}
		}

		internal void Logout()
		{
			// Before `ShowCourses` completes `IsLoggedIn` is still false, so a logout started
			// during loading does nothing.
			if (!IsLoggedIn)
			{
				return;
			}
			// The user name is kept and the token dropped, so the next start cannot sign in on its
			// own.
			Settings.Instance.Separate.Protected.Login = new Configuration.LoginElement(User.Username, "");
			Settings.Instance.SaveSeparate(true);
			IsLoggedIn = false;
			Client = null;
			Courses = null;
			CurrentCourses = null;
			User = null;
			// The page is blanked before the window closes, so reopening the window does not show
			// the last lesson.
			WebBrowserWindow.Navigate((string)null);
			WebBrowserWindow.Close();
			AddinViewModel.ShowLogin();
		}

		internal IEnumerable<Course> GetAvailableCourses()
		{
			if (!HasUser || Courses == null)
			{
				return Enumerable.Empty<Course>();
			}
			// Returns a copy, so callers cannot change `Courses`.
			return Courses.ToList();
		}

		internal async void ShowCourses(System.Threading.CancellationToken cancel = default(System.Threading.CancellationToken))
		{
			AddinViewModel.ShowLoader("Downloading Courses...");
			try
			{
				List<Learn.Course> courses = new List<Learn.Course>();
				foreach (Course course in Courses)
				{
					CourseElement courseOverride = Settings.Instance.Separate.Public.Courses.Get(course.Id);
					// Course overrides win over the checks: Hide always skips, Show skips the
					// version and language checks, and with no override or another value both
					// checks must pass.
					if (courseOverride != null && courseOverride.Visibility == CourseVisibility.Hide)
					{
						continue;
					}
					if (courseOverride == null || courseOverride.Visibility != CourseVisibility.Show)
					{
						if (!course.CheckVersion(AppInfo.Version))
						{
							continue;
						}
						if (!course.CheckLanguage(AppInfo.Language))
						{
							continue;
						}
					}
					if (course.HasAccess)
					{
						try
						{
							// A failed table-of-contents download for one course becomes a
							// placeholder carrying the error as its `Issue`, so the other courses
							// still load.
							JObject tableOfContents = await Generator.GetTableOfContents(course, retry: true);
							cancel.ThrowIfCancellationRequested();
							// The course tree is read from the `content.toc` object of the
							// response.
							courses.Add(Learn.Course.Parse((JObject)((JObject)tableOfContents["content"])["toc"]));
						}
						catch (System.OperationCanceledException)
						{
							// On cancellation, `CurrentCourses` and `IsLoggedIn` are left
							// unchanged and the loader stays on screen.
							return;
						}
						catch (Exception ex)
						{
							Learn.Course placeholder = Learn.Course.Create(course.Name);
							placeholder.Issue = ex.Message;
							courses.Add(placeholder);
						}
					}
					else
					{
						Learn.Course placeholder = Learn.Course.Create(course.Name);
						placeholder.Issue = "Not available in Catalog or Enrolled";
						courses.Add(placeholder);
					}
				}
				CurrentCourses = courses;
				// Set only after the whole list is built; `Logout` and `LmsSsoLogin` depend on it.
				IsLoggedIn = true;
				AddinViewModel.ShowCourses();
			}
			catch (Exception ex)
			{
				AddinViewModel.ShowError(ex.Message);
			}
		}

		internal void ShowCourses(List<Learn.Course> courses)
		{
			CurrentCourses = courses;
			AddinViewModel.ShowCourses();
		}

		internal void ShowCurrentCourses()
		{
			if (CurrentCourses != null)
			{
				ShowCourses(CurrentCourses);
			}
		}

		private int CompareCourse(Course courseA, Course courseB)
		{
			int value = courseA.ApplicationName.CompareTo(courseB.ApplicationName);
			if (value != 0)
			{
				return value;
			}
			value = courseA.ApplicationVersions.CompareTo(courseB.ApplicationVersions);
			if (value != 0)
			{
				return value;
			}
			value = courseA.ApplicationLanguages.CompareTo(courseB.ApplicationLanguages);
			if (value != 0)
			{
				return value;
			}
			return 0;
		}

		public UserControl GetAddin()
		{
			return Addin;
		}

		public AddinPosition GetAddinSettings()
		{
			return new AddinPosition(Settings.Instance.Separate.Public.AddinPosition);
		}

		public void SetAddinSettings(AddinPosition toSave)
		{
			Settings.Instance.ReloadSeparate();
			Settings.Instance.Separate.Public.AddinPosition = toSave.ToElement();
			Settings.Instance.SaveSeparate(true);
		}

		public void ShowBrowser(string url = null)
		{
			if (string.IsNullOrEmpty(url))
			{
				// A null or empty address opens a blank page instead of failing the `Uri`
				// constructor.
				url = "about:blank";
			}
			ShowBrowser(new Uri(url));
		}

		public void ShowBrowser(Uri url)
		{
			if (url != null)
			{
				WebBrowserWindow.Navigate(url);
			}
			WebBrowserWindow.Show();
			WebBrowserWindow.Activate();
		}

		internal string PrepareContentJs(Slide slide)
		{
			Learn.Course currentCourse = slide.Topic.Lecture.Course;
			// Matches the lesson course's string id against each catalog course's generator course
			// id; with no match the result is null and callers show nothing.
			Course course = Courses.Where((Course c) => c.GeneratorCourseId.ToString() == currentCourse.Id).FirstOrDefault();
			if (course == null)
			{
				return null;
			}
			// Fills every placeholder except the tile position, which `ShowSlide` and `ShowTile`
			// set themselves.
			string content = ContentJs.Replace("<^~:referer:~^>", CurrentLms.Url ?? "")
				.Replace("<^~:pluginContext:~^>", AppInfo.Name + ", " + AppInfo.Version + ", " + AppInfo.Language + ", " + Version.ToString(4))
				.Replace("<^~:cdnHost:~^>", Text.TruncateEnding(GeneratorCdnUrl.ToString(), "/"))
				.Replace("<^~:packageType:~^>", "static_listing")
				.Replace("<^~:learnerId:~^>", User.Id.ToString())
				.Replace("<^~:learnerName:~^>", User.FirstName + " " + User.LastName)
				.Replace("<^~:positionId:~^>", slide.Id)
				.Replace("<^~:positionType:~^>", slide.PositionType.ToString())
				.Replace("<^~:libraryUploadId:~^>", course.GeneratorLibraryId.ToString())
				.Replace("<^~:courseId:~^>", course.GeneratorCourseId.ToString())
				.Replace("<^~:versionId:~^>", course.GeneratorVersionId.ToString())
				.Replace("<^~:outlineId:~^>", slide.Topic.Id.ToString())
				.Replace("<^~:clientId:~^>", course.GeneratorClientId.ToString())
				.Replace("<^~:clientSecret:~^>", course.GeneratorSecret)
				.Replace("'<^~:lockdown:~^>'", "false");

			return content;
		}

		internal void ShowSlide(Slide slide)
		{
			if (Generator == null)
			{
				return;
			}
			string content = PrepareContentJs(slide);
			if (string.IsNullOrEmpty(content))
			{
				return;
			}
			content = content.Replace("<^~:tilePosition:~^>", "");
			// Runs on the window's dispatcher thread, because the caller may be on another thread.
			WebBrowserWindow.Dispatcher.Invoke(delegate
			{
				WebBrowserWindow.Show();
				WebBrowserWindow.Activate();
				WebBrowserWindow.ShowWrapper(content);
			});
		}

		internal void ShowTile(Tile tile)
		{
			if (Generator == null)
			{
				return;
			}
			Slide slide = tile.Slide;
			string content = PrepareContentJs(slide);
			if (string.IsNullOrEmpty(content))
			{
				return;
			}
			// A tile sends its position, while `ShowSlide` sends an empty string for the same
			// placeholder.
			content = content.Replace("<^~:tilePosition:~^>", "" + tile.Position);
			WebBrowserWindow.Dispatcher.Invoke(delegate
			{
				WebBrowserWindow.Show();
				WebBrowserWindow.Activate();
				WebBrowserWindow.ShowWrapper(content);
			});
		}

		public void HideBrowser()
		{
			WebBrowserWindow.Hide();
		}

		public void LmsSsoLogin()
		{
			if (!IsLoggedIn)
			{
				throw new InvalidOperationException("You must be logged in to an LMS.");
			}
			System.Diagnostics.Process.Start(Client.GetLmsSsoUrl());
		}

		protected string SanitizeCommand(string commandName)
		{
			// Line breaks become spaces and then every space becomes an underscore:
			// "Insert\r\nTable" becomes "Insert_Table".
			return commandName.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ")
				.Replace(" ", "_");
		}

		public void ProcessApplicationCommand(string commandName)
		{
			if (string.IsNullOrEmpty(commandName))
			{
				return;
			}
			// Commands are ignored until a course list has been built.
			if (CurrentCourses == null)
			{
				return;
			}
			commandName = SanitizeCommand(commandName);
			string filter = "CMD:" + commandName;
			// The filter is only applied in reactive mode; otherwise the command is dropped.
			if (AddinViewModel.ReactiveMode)
			{
				AddinViewModel.Filter = filter;
				ViewModel.Learn.CourseListViewModel courseListViewModel = AddinViewModel.Contents as ViewModel.Learn.CourseListViewModel;
				if (courseListViewModel != null)
				{
					courseListViewModel.ExpandVisible();
				}
			}
		}

		public async Task<VersionInfo> GetLatestVersion()
		{
			return await new GeT.Util.Net.Conduit.Conduit(new SimpleClient(ServerUrl, new TokenAuthenticator(""))).GetLatestVersion();
		}

		private void Exit(object sender, EventArgs e)
		{
			Shutdown();
		}

		public void Shutdown()
		{
			try
			{
				BrowserWindowElement browser = Settings.Instance.Separate.Public.BrowserWindow;
				// The current window bounds are copied into settings before `Settings.Shutdown` is
				// called.
				browser.Left = WebBrowserWindow.Left;
				browser.Top = WebBrowserWindow.Top;
				browser.Width = WebBrowserWindow.Width;
				browser.Height = WebBrowserWindow.Height;
				Settings.Shutdown();
				WebBrowserWindow.Destroy();
			}
			catch (Exception)
			{
			}
		}
	}

}
