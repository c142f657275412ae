/*
 * Drives the backend's mobile-platform features (Android, Apple, MAUI and Windows Store projects)
 * by writing small project files into temporary folders and opening them in the backend in
 * process. Tests that need the IDE side build a test IDE: a single-thread scheduler, a socket wire
 * server whose port goes to OpenInProcess, a client protocol, and a SolutionModel whose Solutions
 * view captures the IDE's solution once the backend publishes it. IDE-side values are written only
 * through scheduler.Queue and read through scheduler.OnIde. Waits poll with
 * JetDispatcher.RunOrSleep until a timeout, and each test's lifetime, ended by its using, is the
 * one handed to the scheduler, the wire and OpenInProcess.
 */
using System.IO;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Model;
using Xunit;

/// <summary>
/// Each test owns its temporary solution folder. The archive tests and the SDK folder test also
/// write to shared places (the archive loader's root, application-wide settings), and they delete
/// or restore what they wrote in finally blocks.
/// </summary>
public class MobilePlatformsTests
{
  // An Android project of the opened folder is detected as a mobile project: the shell's technology
  // provider names it Xamarin.Android, and the IDE's runnable projects list it under the Android kind
  // with its manifest. Its deployment builds the project's Install target for the device, which this
  // project has not: it ends failed with the build's errors, answered on the deployment session that
  // the IDE started.
  [Fact]
  public void DetectsAnAndroidProjectAndAnswersItsDeployment()
  {
    // A fresh folder per test, so no project of another test is picked up when this folder is
    // opened as a solution.
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Phone"));
    var projectFile = Path.Combine(folder, "Phone", "Phone.csproj");
    // The file has no Sdk attribute and no targets; the MonoAndroid identifier and its version are
    // the only properties that the detection and listing below can go by.
    File.WriteAllText(projectFile,
      "<Project><PropertyGroup><TargetFrameworkIdentifier>MonoAndroid</TargetFrameworkIdentifier><TargetFrameworkVersion>v13.0</TargetFrameworkVersion></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    // The IDE's half of the protocol runs on this one thread; IDE-side models are only touched
    // through Queue and OnIde of this scheduler.
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    // A server wire: it listens on a port that OpenInProcess passes to the backend, so the backend
    // connects to this test IDE.
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    // Client identities keep the ids that this side allocates apart from those the backend
    // allocates on the same protocol.
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    // Created before the backend opens, so the view below is already advising when the backend's
    // solution reaches the IDE.
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    // Runs once for each solution that appears in the IDE's map; here the single solution of the
    // opened folder.
    solutionModel.Solutions.View(lifetime, (_, _, s) =>
    {
      ((JetBrains.Rd.Tasks.RdCall<bool, JetBrains.Core.Unit>)s.GetRiderProjectDocumentOperationModel().SaveAllEditorsAfterBackendSync).SetSync(_ => JetBrains.Core.Unit.Instance);
      ideSolution = s;
    });
    // OpenInProcess returns three things; the second is the container of shell components, used
    // below for the technology provider.
    var (_, container, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    // RunOrSleep keeps polling while its condition is true, up to the timeout; its result is not
    // checked, so a timeout shows up as a null or a failed assertion further down.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, System.TimeSpan.FromSeconds(30));
    // The project takes its name from the file name Phone.csproj.
    var project = solution.GetAllProjects().Single(p => p.Name == "Phone");

    // Both checks go by the project's target framework: Android yes, the Apple platforms no.
    Assert.True(project.IsXamarinAndroid());
    Assert.False(project.IsXamarinMacios());
    // Order matters: Assert.Equal compares the arrays element by element, the general technology
    // first and the Android one second.
    Assert.Equal(new[] { "Xamarin", "Xamarin.Android" }, container.GetComponent<XamarinProjectTechnologyProvider>().GetProjectTechnology(project).ToArray());
    // This is the backend's side of the runnable projects model, read here directly from the test
    // thread rather than through the IDE scheduler.
    var runnable = JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetRunnableProjectsModel().Projects;
    // The property may be unset, or set to null, while the backend still works the list out.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !runnable.HasValue || runnable.Value == null, System.TimeSpan.FromSeconds(30));
    // The kind is compared with Equals against a new instance, so the match is by value; Single
    // also fails if the project is listed twice under this kind.
    var phone = Assert.Single(runnable.Value, p => p.Kind.Equals(new RunnableProjectKind("XamarinAndroid")));
    // The test wrote no manifest file, so this relative path is the one the backend fills in for a
    // project that names none.
    Assert.Contains(phone.CustomAttributes, a => a.Key == Key.XamarinAndroidManifestRelativePath && a.Value == "AndroidManifest.xml");

    // The arguments carry the device id, the full project file path and the runnable kind that the
    // listing above reported.
    var session = new DeploymentSession(new XamarinAndroidDeploymentArgs("emulator-5554", projectFile, new RunnableProjectKind("XamarinAndroid")));
    // Setting the request on the IDE's thread is what starts the deployment on the backend; its
    // progress and result come back on this session object.
    scheduler.Queue(() => ideSolution.GetDeploymentHost().NextDeployRequestWithProgress.Value = session);
    // Two minutes, as the deployment runs a real build; the result is unset or null until the
    // build has ended.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => !session.Result.Maybe.HasValue || session.Result.Value == null), System.TimeSpan.FromMinutes(2));
    // IsType checks the exact type, so the backend answered with the Android deployment result and
    // not a general one.
    var result = Assert.IsType<XamarinAndroidDeploymentResult>(scheduler.OnIde(() => session.Result.Value));
    Assert.Equal(DeploymentResultStatus.Failed, result.Status);
    // At least one of the build's errors names the Install target that the deployment asked for.
    Assert.Contains(result.Errors, error => error.Contains("Install"));
  }

  // The project view marks the folder of a MAUI project's Platforms folder that holds the code of one
  // of its target platforms with that platform, and the project with its kind.
  [Fact]
  public void MarksTheFolderOfAMauiProjectsPlatform()
  {
    // The Platforms/Android folder is created on disk; its name is what the view's mark below is
    // derived from.
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "App", "Platforms", "Android"));
    File.WriteAllText(Path.Combine(folder, "App", "App.csproj"),
      "<Project><PropertyGroup><UseMaui>true</UseMaui><TargetFrameworks>net10.0-android</TargetFrameworks></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    // No port is passed, so this test runs the backend without any test IDE.
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = solution.GetAllProjects().Single(p => p.Name == "App");
    // The view host maps project model items to the ids that index the protocol's project model
    // view.
    var view = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>();

    // A folder object built from the project and the path, not fetched from the project's tree;
    // the id the view host gives for it still indexes the view's item for that folder.
    var platform = new JetBrains.ProjectModel.ProjectFolderImpl(project, project.Location.Combine("Platforms").Combine("Android"));
    // Items is keyed by the ids of the view host; indexing it fails if the folder has no view
    // item.
    var item = JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetProjectModelView().Items[view.GetIdByItem(platform)];
    // Worked example: the folder on disk is named Android, and the mark's value is the lower-case
    // android.
    Assert.Contains(item.UserData, data => data.Name == "MauiPlatformFolder" && data.Value == "android");
    // The project item itself carries its kind; here Android, from the net10.0-android target
    // framework.
    Assert.Contains(JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetProjectModelView().Items[view.GetIdByItem(project)].UserData,
      data => data.Name == "ProjectType" && data.Value == "Android");
    // Resources is not a platform folder and is never created on disk; its view item must carry no
    // user data at all.
    var other = new JetBrains.ProjectModel.ProjectFolderImpl(project, project.Location.Combine("Resources"));
    Assert.Empty(JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetProjectModelView().Items[view.GetIdByItem(other)].UserData);
  }

  // The mobile run configuration that the IDE selects is what the backend's provider of the current
  // run configuration answers, and its project is marked changed for the incremental build.
  [Fact]
  public void FollowsTheMobileRunConfigurationThatTheIdeSelects()
  {
    // Same MAUI Android project layout as the folder-marking test, this time with a test IDE
    // attached.
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "App"));
    var projectFile = Path.Combine(folder, "App", "App.csproj");
    File.WriteAllText(projectFile, "<Project><PropertyGroup><UseMaui>true</UseMaui><TargetFrameworks>net10.0-android</TargetFrameworks></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    // The view's first argument is the solution's own lifetime, used below so the sync handler
    // ends with the solution.
    solutionModel.Solutions.View(lifetime, (solutionLifetime, _, s) =>
    {
      // Captured first, so the wait below ends as soon as the solution exists even before the
      // handler is advised.
      ideSolution = s;
      // The IDE answers each file system sync request at once by firing its Ready signal; the
      // null-conditionals skip a null request or a null signal.
      s.GetFileSystemModel().SyncRequest.Advise(solutionLifetime, request => ((ISignal<JetBrains.Core.Unit>)request?.Ready)?.Fire(JetBrains.Core.Unit.Instance));
    });
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, System.TimeSpan.FromSeconds(30));
    // The backend's provider whose answers the assertions compare with what the IDE selects.
    var provider = solution.GetComponent<JetBrains.Rider.Backend.Features.RunConfiguration.MauiCurrentRunConfigurationProvider>();
    // Single fails unless exactly one dirty-state tracker is registered in the solution.
    var tracker = solution.GetComponents<JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking.IProjectDirtyStateTracker>().Single();
    // A concurrent queue: the signal may fire on a backend thread while the test thread reads the
    // queue.
    var dirty = new System.Collections.Concurrent.ConcurrentQueue<string>();
    // Records the name of each project marked dirty, in order, so duplicates would show in the
    // final assertion.
    tracker.DirtyProject.Advise(lifetime, p => dirty.Enqueue(p.Project.Name));
    // Before the IDE selects a run configuration the provider has no target framework.
    Assert.Null(provider.GetTargetFramework());

    // The run configuration carries the project file path, the target framework and the runtime
    // identifier, set on the IDE's thread.
    scheduler.Queue(() => ideSolution.GetXamarinFeaturesModel().CurrentRunConfiguration.Value = new RdRunConfiguration(projectFile, "net10.0-android", "android-arm64"));
    // The dirty mark is what the test waits on; the provider's values are read only once a dirty
    // project has been seen.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => dirty.IsEmpty, System.TimeSpan.FromSeconds(30));

    Assert.Equal("net10.0-android", provider.GetTargetFramework());
    Assert.Equal("android-arm64", provider.GetRuntimeIdentifier());
    // The provider returns a path object; its full path equals the project file written above.
    Assert.Equal(projectFile, provider.GetProjectPath().FullPath);
    // Exactly one dirty event, for App, after a single change of the run configuration.
    Assert.Equal(new[] { "App" }, dirty.ToArray());
  }

  // A build that the IDE asks for while a mobile run configuration is selected gets the custom
  // properties of the build: the project of the run configuration is built for the frameworks
  // without a platform and the run configuration's one, not for its other platforms' frameworks.
  [Fact]
  public void BuildsTheRunConfigurationsPlatformOfAProject()
  {
    // The project is at the solution folder's root, so its outputs land under
    // bin/Debug/<framework> there.
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var projectFile = Path.Combine(folder, "App.csproj");
    // Three frameworks: one without a platform, a Windows one and a browser one.
    // EnableWindowsTargeting lets the Windows framework build on hosts other than Windows.
    File.WriteAllText(projectFile, "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFrameworks>net10.0;net10.0-windows;net10.0-browser</TargetFrameworks>" +
      "<EnableWindowsTargeting>true</EnableWindowsTargeting></PropertyGroup></Project>");
    // A source file, so each framework that is built produces an App.dll.
    File.WriteAllText(Path.Combine(folder, "A.cs"), "public class A {}");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    solutionModel.Solutions.View(lifetime, (_, _, s) =>
    {
      ((JetBrains.Rd.Tasks.RdCall<bool, JetBrains.Core.Unit>)s.GetRiderProjectDocumentOperationModel().SaveAllEditorsAfterBackendSync).SetSync(_ => JetBrains.Core.Unit.Instance);
      ideSolution = s;
    });
    BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, System.TimeSpan.FromSeconds(30));

    // Stays null until the queued action below has run on the IDE's thread.
    JetBrains.Rd.Tasks.IRdTask<BuildResultKind> build = null;
    // Both steps run in one queued action, so the run configuration is already set when the build
    // starts.
    scheduler.Queue(() =>
    {
      ideSolution.GetXamarinFeaturesModel().CurrentRunConfiguration.Value = new RdRunConfiguration(projectFile, "net10.0-windows", null);
      // The build is started as an RdTask; its result arrives later on this handle.
      build = ideSolution.GetSolutionBuilderModel().Build.Start(new BuildArgs(new BuildTarget()));
    });
    // Polls while the build has not started or has no result yet, for up to three minutes.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => build == null || !build.Result.HasValue, System.TimeSpan.FromMinutes(3));

    Assert.Equal(BuildResultKind.Success, build.Result.Value.Result);
    // Worked example: with frameworks net10.0, net10.0-windows and net10.0-browser and
    // net10.0-windows selected, outputs exist for net10.0-windows and for net10.0, the framework
    // without a platform.
    Assert.True(File.Exists(Path.Combine(folder, "bin/Debug/net10.0-windows/App.dll")));
    Assert.True(File.Exists(Path.Combine(folder, "bin/Debug/net10.0/App.dll")));
    // The browser framework, another platform's, has no output folder at all.
    Assert.False(Directory.Exists(Path.Combine(folder, "bin/Debug/net10.0-browser")));
  }

  // A project's properties: those of an Android project let the user choose its Android API level,
  // the one that the project's target framework version names being chosen.
  [Fact]
  public void OffersTheAndroidApiLevelOfAnAndroidProject()
  {
    // The project file sits at the folder's root, so it is the solution's only project.
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Phone.csproj"),
      "<Project><PropertyGroup><TargetFrameworkIdentifier>MonoAndroid</TargetFrameworkIdentifier><TargetFrameworkVersion>v13.0</TargetFrameworkVersion></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    // A helper that opens the folder with a test IDE and returns the IDE's solution, the IDE
    // scheduler and the backend's solution.
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(solution.GetAllProjects().Single());
    // The IDE's side of the project properties editing, on which sessions and their tabs appear.
    var model = ideSolution.GetEditProjectPropertiesModel();

    // Opens a properties session for the project through the helper and returns the session id
    // that the backend answered.
    var sessionId = ProjectTemplatesTests.Call(scheduler, model.Open, projectId);
    // Waits until the session is in the IDE's map; TryGetValue runs on the IDE's thread.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => model.Sessions.TryGetValue(sessionId, out _)), System.TimeSpan.FromSeconds(30));
    // The session's tabs reach the IDE after the session, on the IDE's thread.
    RdEditProjectPropertyTab general = null;
    // Each round queues a read on the IDE's thread and then checks the field from the test thread,
    // which may run before the read; the next round catches it, and ??= keeps the first tab found.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() =>
    {
      scheduler.Queue(() => general ??= model.Sessions[sessionId].TabGroups.FirstOrDefault()?.Tabs.FirstOrDefault());
      return general == null;
    }, System.TimeSpan.FromSeconds(30));
    // null or 0 covers both content that has not arrived and content that has no sections yet.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => general.Content.Maybe.Value?.Sections.Count) is null or 0, System.TimeSpan.FromSeconds(10));
    // The item list is taken on the IDE's thread; the search for the API level combo box then runs
    // on the test thread over that copy.
    var api = scheduler.OnIde(() => general.Content.Value.Sections.SelectMany(section => section.Items).OfType<RdEditPropertyItemComboBox>().ToList()).Single(item => item.Id == "AndroidApiProperty");
    // Worked example: the project names v13.0, and the chosen entry's id is 33.
    Assert.Equal("33", scheduler.OnIde(() => api.Value.Value).Id);
  }

  // A project's properties: an Android project gets the Android tab with a check box per ABI (the
  // default one checked while the project names none); ticking another writes the checked ABIs,
  // joined in the tab's order, as one property of the project file.
  [Fact]
  public void WritesTheCheckedAbisOfAnAndroidProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    // The path is kept to read back what Apply writes to the project file.
    var projectFile = Path.Combine(folder, "Phone.csproj");
    File.WriteAllText(projectFile,
      "<Project><PropertyGroup><TargetFrameworkIdentifier>MonoAndroid</TargetFrameworkIdentifier><TargetFrameworkVersion>v13.0</TargetFrameworkVersion></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    // Same project as the API level test; this time the Android tab is sought by its title.
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(solution.GetAllProjects().Single());
    var model = ideSolution.GetEditProjectPropertiesModel();

    var sessionId = ProjectTemplatesTests.Call(scheduler, model.Open, projectId);
    RdEditProjectPropertyTab android = null;
    JetBrains.Threading.JetDispatcher.RunOrSleep(() =>
    {
      // TryGetValue, because the session may not be in the map yet; this wait covers both the
      // session and its Android tab.
      scheduler.Queue(() => android ??= model.Sessions.TryGetValue(sessionId, out var session)
        ? session.TabGroups.FirstOrDefault()?.Tabs.FirstOrDefault(tab => tab.Title == "Android") : null);
      return android == null;
    }, System.TimeSpan.FromSeconds(30));
    // Sections arrive after the tab; the content is read only once it has at least one.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => android.Content.Maybe.Value?.Sections.Count) is null or 0, System.TimeSpan.FromSeconds(10));
    // The check boxes of the first section, in the tab's order, which is also the order in which
    // Apply joins them.
    var abis = scheduler.OnIde(() => android.Content.Value.Sections.First().Items.OfType<RdEditPropertyItemCheckBox>().ToList());
    // The project names no ABIs, so only the default armeabi-v7a is checked.
    Assert.Equal(new[] { "armeabi-v7a" }, scheduler.OnIde(() => abis.Where(abi => abi.Value.Value).Select(abi => abi.Title).ToArray()));

    // The tick is made on the IDE's thread, as the user would make it.
    scheduler.Queue(() => abis.Single(abi => abi.Title == "x86_64").Value.Value = true);
    // Apply is fetched from the session on the IDE's thread and called through the helper; it
    // answers true once the changes are written.
    Assert.True(ProjectTemplatesTests.Call(scheduler, scheduler.OnIde(() => model.Sessions[sessionId].Apply), JetBrains.Core.Unit.Instance));
    // Worked example: armeabi-v7a and then x86_64, in the tab's order, joined by a semicolon into
    // one AndroidSupportedAbis property.
    Assert.Contains("<AndroidSupportedAbis>armeabi-v7a;x86_64</AndroidSupportedAbis>", File.ReadAllText(projectFile));
  }

  // A project's properties: an iOS project gets the iOS tab; its signing identity, which no keychain
  // here holds, stays chosen as a missing entry rather than being replaced by None.
  [Fact]
  public void KeepsTheMissingSigningIdentityOfAnIosProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    // The project names a signing identity by its CodesignKey property.
    File.WriteAllText(Path.Combine(folder, "Phone.csproj"),
      "<Project><PropertyGroup><TargetFrameworkIdentifier>Xamarin.iOS</TargetFrameworkIdentifier><TargetFrameworkVersion>v1.0</TargetFrameworkVersion>" +
      "<CodesignKey>iPhone Developer: Someone</CodesignKey></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(solution.GetAllProjects().Single());
    var model = ideSolution.GetEditProjectPropertiesModel();

    var sessionId = ProjectTemplatesTests.Call(scheduler, model.Open, projectId);
    RdEditProjectPropertyTab ios = null;
    JetBrains.Threading.JetDispatcher.RunOrSleep(() =>
    {
      // The tab titled iOS is looked for in the first tab group.
      scheduler.Queue(() => ios ??= model.Sessions.TryGetValue(sessionId, out var session)
        ? session.TabGroups.FirstOrDefault()?.Tabs.FirstOrDefault(tab => tab.Title == "iOS") : null);
      return ios == null;
    }, System.TimeSpan.FromSeconds(30));
    // Waits for the iOS tab's sections before any of them is read.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => ios.Content.Maybe.Value?.Sections.Count) is null or 0, System.TimeSpan.FromSeconds(10));
    // The section's title is compared with its key-like name, as the backend sends it here.
    var signing = scheduler.OnIde(() => ios.Content.Value.Sections.ToList()).Single(section => section.Title == "BundleSigning_SectionName");
    var identity = scheduler.OnIde(() => signing.Items.OfType<RdEditPropertyItemComboBox>().ToList()).Single(item => item.Id == "CodesignKeyPropertyId");
    // The chosen entry keeps the project's identity string as its id.
    Assert.Equal("iPhone Developer: Someone", scheduler.OnIde(() => identity.Value.Value).Id);
  }

  // A project's properties: a watchOS project gets the tab of its own platform, titled WatchOS.
  [Fact]
  public void TitlesTheAppleTabOfAWatchOsProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    // Same layout as the iOS test with the WatchOS framework identifier.
    File.WriteAllText(Path.Combine(folder, "Watch.csproj"),
      "<Project><PropertyGroup><TargetFrameworkIdentifier>Xamarin.WatchOS</TargetFrameworkIdentifier><TargetFrameworkVersion>v1.0</TargetFrameworkVersion></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(solution.GetAllProjects().Single());
    var model = ideSolution.GetEditProjectPropertiesModel();

    var sessionId = ProjectTemplatesTests.Call(scheduler, model.Open, projectId);
    System.Collections.Generic.List<string> titles = null;
    JetBrains.Threading.JetDispatcher.RunOrSleep(() =>
    {
      // Waits until the first group holds more than one tab, so the platform tab has arrived and
      // not only the first one.
      scheduler.Queue(() => titles ??= model.Sessions.TryGetValue(sessionId, out var session) && session.TabGroups.FirstOrDefault() is { Tabs.Count: > 1 } group
        ? group.Tabs.Select(tab => tab.Title).ToList() : null);
      return titles == null;
    }, System.TimeSpan.FromSeconds(30));
    Assert.Contains("WatchOS", titles);
    // Only the watchOS tab; no tab titled Mac stands beside it.
    Assert.DoesNotContain("Mac", titles);
  }

  // A Windows Store app project for x64 is listed as runnable under the UWP deployment's kind, run by
  // the WinRT launcher that the application's packages ship for that processor.
  [Fact]
  public void ListsAWindowsStoreAppAsRunnableThroughItsLauncher()
  {
    // The launcher is put under the test's own output folder, in the win-x64 folder that matches
    // the project's x64 platform.
    var launcher = Path.Combine(System.AppContext.BaseDirectory, "WinRTLauncher", "win-x64", "WinRTLauncher.exe");
    Directory.CreateDirectory(Path.GetDirectoryName(launcher));
    // An empty file: the listing below needs only the launcher's path to exist.
    File.WriteAllText(launcher, "");
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Store"));
    // UAP platform identifier, x64 and .NETCore v5.0 are what makes this a Windows Store app
    // project.
    File.WriteAllText(Path.Combine(folder, "Store", "Store.csproj"),
      "<Project><PropertyGroup><TargetPlatformIdentifier>UAP</TargetPlatformIdentifier><Platform>x64</Platform><TargetFrameworkIdentifier>.NETCore</TargetFrameworkIdentifier><TargetFrameworkVersion>v5.0</TargetFrameworkVersion></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    // Read from the backend's side of the protocol; no test IDE is attached here.
    var runnable = JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetRunnableProjectsModel().Projects;
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !runnable.HasValue || runnable.Value == null, System.TimeSpan.FromSeconds(30));

    // Compared with == against the provider's own kind object.
    var store = Assert.Single(runnable.Value, project => project.Kind == JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp.UwpDeploymentProvider.UwpRunnableProjectKind);
    // The project's single output runs through the launcher: its ExePath is the launcher's path,
    // not the project's own assembly.
    Assert.Equal(launcher, Assert.Single(store.ProjectOutputs).ExePath);
  }

  // An Android archive is published unsigned by copying its package and its per-processor packages
  // to the export folder, which the publisher creates.
  [Fact]
  public void PublishesAnAndroidArchiveWithItsPackages()
  {
    // Layout of an archive: archive.xml names the package, the main package sits at the root and
    // per-processor packages in abi-apks.
    var archive = Directory.CreateTempSubdirectory("archive").FullName;
    File.WriteAllText(Path.Combine(archive, "archive.xml"), "<Archive><PackageName>com.example.app</PackageName></Archive>");
    File.WriteAllText(Path.Combine(archive, "com.example.app.apk"), "package");
    Directory.CreateDirectory(Path.Combine(archive, "abi-apks"));
    // The file contents are markers, compared after the copy to show which file landed where.
    File.WriteAllText(Path.Combine(archive, "abi-apks", "com.example.app-x86_64.apk"), "x86_64");
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    using var definition = Lifetime.Define();
    // An empty solution opened in process; the executor below is constructed by hand, not fetched
    // from it.
    BackendTests.OpenInProcess(definition.Lifetime, folder);
    // The export folder does not exist yet; the executor has to create it.
    var export = JetBrains.Util.FileSystemPath.Parse(Path.Combine(folder, "export"));
    var executor = new JetBrains.Rider.Backend.Features.Xamarin.Android.Archives.AndroidPublishArchiveExecutor(
      new JetBrains.Rider.Backend.Features.Xamarin.Android.Archives.AndroidProjectArchive(JetBrains.Util.FileSystemPath.Parse(archive)),
      export, JetBrains.Rider.Backend.Features.Xamarin.Android.Archives.AndroidArchiveType.Apk, null, null);
    // null until Finish fires; then it holds whether the publishing succeeded.
    bool? finished = null;
    executor.Finish.Advise(definition.Lifetime, success => finished = success);

    executor.Execute(definition.Lifetime);
    // Execute runs asynchronously; the test waits for Finish rather than for Execute's return.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => finished == null, System.TimeSpan.FromSeconds(30));
    Assert.True(finished);
    Assert.Equal("package", File.ReadAllText(Path.Combine(export.FullPath, "com.example.app.apk")));
    // Worked example: abi-apks/<package>-x86_64.apk is copied flat into the export folder, beside
    // the main package, not into an abi-apks subfolder.
    Assert.Equal("x86_64", File.ReadAllText(Path.Combine(export.FullPath, "com.example.app-x86_64.apk")));
  }

  // An Android project is archived: a manifest whose package has no dot is refused, then the project
  // is built and packed through the solution's builder and its bundle (the format that the project
  // names) is kept, with the manifest's package and version, in a folder of the day that the archives'
  // loader lists.
  [Fact]
  public void ArchivesAnAndroidProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Phone"));
    // Build does nothing and PackageForAndroid only creates bin and touches the two bundles, so
    // archiving finds its outputs without compiling anything.
    File.WriteAllText(Path.Combine(folder, "Phone", "Phone.csproj"),
      "<Project><PropertyGroup><TargetFrameworkIdentifier>MonoAndroid</TargetFrameworkIdentifier><TargetFrameworkVersion>v13.0</TargetFrameworkVersion>" +
      "<TargetPath>$(MSBuildProjectDirectory)/bin/Phone.dll</TargetPath><AndroidPackageFormat>aab</AndroidPackageFormat></PropertyGroup><Target Name=\"Build\" />" +
      "<Target Name=\"PackageForAndroid\"><MakeDir Directories=\"bin\" /><Touch Files=\"bin/com.example.phone.aab;bin/com.example.phone-x86_64.aab\" AlwaysCreate=\"true\" /></Target></Project>");
    var manifest = Path.Combine(folder, "Phone", "AndroidManifest.xml");
    // The package phone has no dot, which the configuration check refuses.
    File.WriteAllText(manifest, "<manifest package=\"phone\" />");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    solutionModel.Solutions.View(lifetime, (_, _, s) =>
    {
      ((JetBrains.Rd.Tasks.RdCall<bool, JetBrains.Core.Unit>)s.GetRiderProjectDocumentOperationModel().SaveAllEditorsAfterBackendSync).SetSync(_ => JetBrains.Core.Unit.Instance);
      ideSolution = s;
    });
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, System.TimeSpan.FromSeconds(30));
    var project = solution.GetAllProjects().Single(p => p.Name == "Phone");
    // Single fails unless exactly one of the solution's archivers takes this project.
    var archiver = Assert.Single(solution.GetComponents<JetBrains.Rider.Backend.Features.Xamarin.Archives.IProjectArchiver>(), a => a.IsApplicable(project));

    // The refusal comes back through the out parameter as a resource key.
    Assert.False(archiver.CheckProjectConfiguration(project, out var refused));
    Assert.Equal("ThePackageNameOfAnAndroidAppMustConsist_Text", refused);
    // The manifest is rewritten on disk; the next check reads it anew, with no reload of the
    // project.
    File.WriteAllText(manifest, "<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"com.example.phone\" android:versionCode=\"3\" android:versionName=\"1.2\" />");
    Assert.True(archiver.CheckProjectConfiguration(project, out _));
    // Returns a task; the archiving runs the build and the packing in the background.
    var result = archiver.TryArchiveAsync(project);
    // Polls while the task is running, for up to two minutes.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !result.IsCompleted, System.TimeSpan.FromMinutes(2));

    Assert.Equal(JetBrains.Rider.Backend.Features.Xamarin.Archives.ArchiveResult.Success, result.Result);
    // The loader lists archives from its own root, outside this test's folder; the archive is
    // picked out by the project's Guid.
    var archive = new JetBrains.Rider.Backend.Features.Xamarin.Android.Archives.AndroidProjectArchiveLoader().LoadArchives()
      .Single(a => a.ProjectGuid == project.Guid);
    try
    {
      // Worked example: name Phone from the project, id com.example.phone from the manifest,
      // version 1.2 from versionName (not the code 3), extension aab from AndroidPackageFormat.
      Assert.Equal(("Phone", "com.example.phone", "1.2", "aab"), (archive.Name, archive.ProjectId, archive.Version, archive.Extension));
      Assert.True(File.Exists(Path.Combine(archive.Root.FullPath, "com.example.phone.aab")));
      // The per-processor bundle goes into abi-apks even though it is an aab and not an apk.
      Assert.True(File.Exists(Path.Combine(archive.Root.FullPath, "abi-apks", "com.example.phone-x86_64.aab")));
    }
    finally
    {
      // The archive lives under the loader's shared root, so it is deleted whatever the assertions
      // did.
      Directory.Delete(archive.Root.FullPath, true);
      // The parent folder is removed only when empty, as it may hold archives other than this
      // test's.
      if (!Directory.EnumerateFileSystemEntries(archive.Root.Parent.FullPath).Any())
        Directory.Delete(archive.Root.Parent.FullPath);
    }
  }

  // The IDE views the archives of a solution with an Android project: the backend's action opens the
  // archives' dialog, whose list shows the solution's archive; its main button goes to the Android
  // publisher's page of the archive, already signed, and then publishes it, copying its package to the
  // export folder beside it.
  [Fact]
  public void PublishesAnArchiveThatTheIdeViews()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    Directory.CreateDirectory(Path.Combine(folder, "Phone"));
    File.WriteAllText(Path.Combine(folder, "Phone", "Phone.csproj"),
      "<Project><PropertyGroup><TargetFrameworkIdentifier>MonoAndroid</TargetFrameworkIdentifier><TargetFrameworkVersion>v13.0</TargetFrameworkVersion></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    // This test needs no answer to the save-all-editors call, so the view only captures the
    // solution.
    solutionModel.Solutions.View(lifetime, (_, _, s) => ideSolution = s);
    var (_, container, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, System.TimeSpan.FromSeconds(30));
    // A uniquely named folder under the loader's root: it lists with the real archives yet can be
    // deleted whole.
    var day = JetBrains.Rider.Backend.Features.Xamarin.Android.Archives.AndroidProjectArchiveLoader.ArchivesRoot / ("test-" + System.Guid.NewGuid());
    var archive = Directory.CreateDirectory(Path.Combine(day.FullPath, "Phone.apkarchive")).FullName;
    // SolutionPath ties the archive to the opened solution so the dialog lists it;
    // LastUsedKeystore is what makes the publisher page report it as signed.
    File.WriteAllText(Path.Combine(archive, "archive.xml"),
      $"<Archive><Name>Phone</Name><PackageName>com.example.phone</PackageName><SolutionPath>{solution.SolutionFilePath.FullPath}</SolutionPath><LastUsedKeystore>release.keystore</LastUsedKeystore></Archive>");
    // A marker content, compared with the exported copy at the end.
    File.WriteAllText(Path.Combine(archive, "com.example.phone.apk"), "package");
    try
    {
      // The IDE's generic action call; the action id selects the archives' dialog and no data
      // constants are sent.
      var execute = (JetBrains.Rd.Tasks.IRdCall<RdExecuteActionArgs, bool>)ideSolution.GetRdBackendActionsModel().ExecuteAction;
      var executed = JetBrains.Rd.Tasks.RdTaskEx.AsTask(execute.Start(lifetime, new RdExecuteActionArgs("Xamarin.ViewArchives", new System.Collections.Generic.List<RdDataConstant>())));
      // Polls until the action's task ends; true means the backend ran the action.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !executed.IsCompleted, System.TimeSpan.FromSeconds(30));
      Assert.True(executed.Result);
      // The shell's dialog host holds exactly one dialog, the one the action opened.
      var dialog = Assert.Single(container.GetComponent<JetBrains.IDE.UI.DialogHost>().Dialogs);
      var list = dialog.Descendants<JetBrains.Rider.Model.UIAutomation.BeTreeGrid>().Single();
      // Single fails if the dialog lists other archives; the row's third label holds the package
      // name.
      Assert.Equal("com.example.phone", Assert.Single(list.Rows).Descendants<JetBrains.Rider.Model.UIAutomation.BeLabel>().ElementAt(2).Text);
      // The only row is selected from the start, so the main button acts on it.
      Assert.Equal(0, list.SelectedRow.Value);

      // The dialog's last button is taken as the main one; it is enabled once a row is selected.
      var main = (JetBrains.Rider.Model.UIAutomation.BeButton)dialog.Buttons.Last();
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !main.Enabled.Value, System.TimeSpan.FromSeconds(30));
      // The first click only moves to the publisher's page of the archive.
      main.Click.Fire(JetBrains.Core.Unit.Instance);
      // Waits for the already-signed label, so the second click publishes rather than asking for a
      // key store.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !dialog.Descendants<JetBrains.Rider.Model.UIAutomation.BeLabel>()
        .Any(l => l.Text == "_AlreadySignedWith_Keystore_Text"), System.TimeSpan.FromSeconds(30));
      main.Click.Fire(JetBrains.Core.Unit.Instance);
      // Worked example: the archive sits in <folder>/Phone.apkarchive, and the export folder is
      // <folder>/Phone, named after the archive's Name.
      var exported = Path.Combine(day.FullPath, "Phone", "com.example.phone.apk");
      // The publisher copies on a task of its own: the copy is whole once the page's output tells it done.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !dialog.Descendants<JetBrains.Rider.Model.UIAutomation.BeTextControl>()
        .Any(output => output.Text.Maybe.Value?.Contains("[DONE]") == true), System.TimeSpan.FromSeconds(30));
      // The copy's content is the marker written into the archive's package.
      Assert.Equal("package", File.ReadAllText(exported));
    }
    finally
    {
      // Deletes the unique folder with the archive and its export together.
      Directory.Delete(day.FullPath, true);
    }
  }

  // The Java packages of an Android project: a Java library that the project's file comes to list is
  // told to the IDE as added to the project, once the project is read anew, and as removed once the
  // file lists it no more.
  [Fact]
  public void TellsTheIdeOfTheJavaPackagesOfAnAndroidProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var projectFile = Path.Combine(folder, "Phone.csproj");
    // Kept as a constant so the ItemGroup can be spliced in and then removed by writing the text
    // back as it was.
    const string project = "<Project><PropertyGroup><TargetFrameworkIdentifier>MonoAndroid</TargetFrameworkIdentifier><TargetFrameworkVersion>v13.0</TargetFrameworkVersion></PropertyGroup></Project>";
    File.WriteAllText(projectFile, project);
    // The jar exists beside the project, so the item added later points to a real file.
    File.WriteAllText(Path.Combine(folder, "maps.jar"), "jar");
    using var definition = Lifetime.Define();
    var (ideSolution, _, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    // The signal is read from the IDE model's private field by reflection and advised directly;
    // each notification's changes are queued one by one.
    var told = new System.Collections.Concurrent.ConcurrentQueue<XamarinAndroidProjectJavaPackagesChanges>();
    ((RdSignal<System.Collections.Generic.List<XamarinAndroidProjectJavaPackagesChanges>>)typeof(XamarinAndroidJavaPackagesModel)
        .GetField("_XamarinAndroidJavaPackagesUpdated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
        .GetValue(ideSolution.GetXamarinAndroidJavaPackagesModel())!)
      .Advise(definition.Lifetime, changes => changes.ForEach(told.Enqueue));
    // The properties updater rereads a project on request; the test asks for it after each write
    // rather than waiting for a file watch.
    var updater = solution.GetComponent<JetBrains.Rider.Backend.Features.ProjectModel.Interop.RiderProjectPropertiesUpdater>();
    var phone = solution.GetAllProjects().Single();

    // The ItemGroup is inserted just before the closing Project tag.
    File.WriteAllText(projectFile, project.Replace("</Project>", "<ItemGroup><AndroidJavaLibrary Include=\"maps.jar\" /></ItemGroup></Project>"));
    // The change is told only after the project has been read anew.
    updater.RequestProjectPropertiesUpdate(phone);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => told.IsEmpty, System.TimeSpan.FromSeconds(60));
    // Exactly one notification holding exactly one change.
    var added = Assert.Single(Assert.Single(told).Changes);
    Assert.Equal(projectFile, told.Single().ProjectFilePath);
    // Worked example: id maps from maps.jar, change Added, framework major version 13 from v13.0.
    Assert.Equal(("maps", ChangeType.Added, 13), (added.Id, added.ChangeType, added.FrameworkId.Major));
    Assert.Equal(Path.Combine(folder, "maps.jar"), added.ArchiveFilePath);

    // Writing the original text back removes the library from the project.
    File.WriteAllText(projectFile, project);
    updater.RequestProjectPropertiesUpdate(phone);
    // Waits for a second notification, which tells the removal.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => told.Count < 2, System.TimeSpan.FromSeconds(60));
    Assert.Equal(ChangeType.Removed, Assert.Single(told.Last().Changes).ChangeType);
  }

  // The NuGet packages of an Android project's bindings (those whose id starts Xamarin.Android.) are
  // told to the IDE, at their normalized versions, when the project's packages are updated; the
  // project's other packages are not.
  [Fact]
  public void TellsTheIdeOfTheAndroidPackagesOfAnAndroidProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    // Two packages: a binding id written in lower case with version 28.0, and a package that is
    // not a binding.
    File.WriteAllText(Path.Combine(folder, "Phone.csproj"),
      "<Project><PropertyGroup><TargetFrameworkIdentifier>MonoAndroid</TargetFrameworkIdentifier><TargetFrameworkVersion>v13.0</TargetFrameworkVersion></PropertyGroup>" +
      "<ItemGroup><PackageReference Include=\"xamarin.android.support.core\" Version=\"28.0\" /><PackageReference Include=\"Newtonsoft.Json\" Version=\"13.0.3\" /></ItemGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, _, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    // Queued per project, as each notification may list several projects.
    var told = new System.Collections.Concurrent.ConcurrentQueue<XamarinAndroidProjectWithReferences>();
    ((RdSignal<System.Collections.Generic.List<XamarinAndroidProjectWithReferences>>)typeof(XamarinAndroidNugetPackagesModel)
        .GetField("_NugetPackagesUpdated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
        .GetValue(ideSolution.GetXamarinAndroidNugetPackagesModel())!)
      .Advise(definition.Lifetime, projects => projects.ForEach(told.Enqueue));

    // Asks the reference tracker to update all of the solution's projects; the string is the
    // reason passed with the request.
    solution.GetComponent<JetBrains.ProjectModel.NuGet.Packaging.NuGetPackageReferenceTracker>().EnqueueUpdate(solution.GetAllProjects(), "restored");
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => told.IsEmpty, System.TimeSpan.FromSeconds(30));
    // The NuGet tree of the opened solution may ask for an update of its own: each tells the same.
    var phone = told.First();
    Assert.Equal(Path.Combine(folder, "Phone.csproj"), phone.ProjectFilePath);
    // Only the binding package is told; its id keeps the project's lower case and 28.0 becomes
    // 28.0.0.
    Assert.Equal(("xamarin.android.support.core", "28.0.0"), (Assert.Single(phone.References).Id, phone.References[0].Version));
  }

  // The Android options page, which the IDE's options dialog asks for, offers the SDK's folder: the
  // folder that the user chooses there in the IDE becomes the mobile settings' Android SDK path.
  [Fact]
  public void TheAndroidOptionsPageChoosesTheSdkFolder()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    // Stays null until the queued constructor has run on the IDE's thread.
    SettingsViewModel model = null;
    // The settings view model is created on the IDE's thread before the backend opens.
    scheduler.Queue(() => model = new SettingsViewModel(lifetime, protocol));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    // Application-wide, the layer that the page writes the chosen folder to.
    var settings = container.GetComponent<JetBrains.Application.Settings.ISettingsStore>().BindToContextTransient(JetBrains.Application.Settings.ContextRange.ApplicationWide);
    System.Linq.Expressions.Expression<System.Func<JetBrains.Rider.Backend.Features.Settings.Xamarin.XamarinSettings, string>> sdkPath = s => s.AndroidSdkPath;
    // The prior value, written back in finally so the shared setting outlives this test unchanged.
    var before = settings.GetValue(sdkPath);
    // A real temporary folder, chosen as the SDK folder below.
    var sdk = Directory.CreateTempSubdirectory("android-sdk").FullName;
    try
    {
      OptionsPageInfo body = null;
      scheduler.Queue(() =>
      {
        // A new options dialog set as the IDE's current one; the page is asked for by putting a
        // loaded page under its id.
        var dialog = new OptionsDialog(null);
        model.OptionsDialog.Value = dialog;
        var page = new LoadedOptionsPage();
        // Advised before the page is added, so the body that the backend sends is caught.
        page.Body.Advise(lifetime, value => body = value);
        dialog.LoadedPages[new PageId("AndroidSettingsPage")] = page;
      });
      // Polls until the page's body reaches the IDE.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => body == null, System.TimeSpan.FromSeconds(30));
      // The body is a simple options page whose content is a vertical grid of controls.
      var grid = (JetBrains.Rider.Model.UIAutomation.BeVerticalGrid)Assert.IsType<BeSimpleOptionsPageContent>(body.Content).Content;
      // The controls reach the IDE after the page's body, on the IDE's thread; the chooser stands in an indented grid.
      System.Collections.Generic.IEnumerable<JetBrains.Rider.Model.UIAutomation.BeControl> All(System.Collections.Generic.IEnumerable<JetBrains.Rider.Model.UIAutomation.BeControl> controls) =>
        controls.SelectMany(control => new[] { control }.Concat(control is JetBrains.Rider.Model.UIAutomation.BeGrid inner ? All(inner.Items) : Enumerable.Empty<JetBrains.Rider.Model.UIAutomation.BeControl>()));
      // The first chooser whose tooltip is AndroidSdk; ??= keeps it once found.
      JetBrains.Rider.Model.UIAutomation.BeFileChooser chooser = null;
      JetBrains.Threading.JetDispatcher.RunOrSleep(() =>
      {
        // All walks nested grids depth first, so the chooser is found inside the indented grid;
        // the walk runs on the IDE's thread.
        scheduler.Queue(() => chooser ??= All(grid.Items.ToList()).OfType<JetBrains.Rider.Model.UIAutomation.BeFileChooser>().FirstOrDefault(c => c.Tooltip == "AndroidSdk"));
        return chooser == null;
      }, System.TimeSpan.FromSeconds(30));
      // Choosing the folder on the IDE's side, as the user would do in the dialog.
      scheduler.Queue(() => chooser.Path.Value = sdk);
      // Polls until the shared settings hold the chosen folder.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => settings.GetValue(sdkPath) != sdk, System.TimeSpan.FromSeconds(30));
      Assert.Equal(sdk, settings.GetValue(sdkPath));
    }
    finally
    {
      // Restores the setting even when the page was never shown or the assertion failed.
      settings.SetValue(sdkPath, before);
    }
  }

  // A build's evaluation of an Apple project's properties runs the bundle name target first: the
  // property that the target sets has its value, which a plain evaluation leaves empty.
  [Fact]
  public void EvaluatesAnAppleProjectsPropertiesAfterItsBundleName()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Phone.csproj"),
      "<Project><PropertyGroup><TargetFrameworkIdentifier>Xamarin.iOS</TargetFrameworkIdentifier><TargetFrameworkVersion>v1.0</TargetFrameworkVersion></PropertyGroup>" +
      "<Target Name=\"_GenerateBundleName\"><PropertyGroup><_AppBundleName>Phone</_AppBundleName></PropertyGroup></Target></Project>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    // The test IDE has a protocol and solution model so the backend opens with a port to connect
    // to.
    var solutionModel = new SolutionModel(lifetime, new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime));
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    var project = solution.GetAllProjects().Single(p => p.Name == "Phone");

    // Evaluates only the listed property names and answers them by name.
    var properties = solution.GetComponent<JetBrains.Platform.MsBuildHost.Build.MsBuildHostSession>().EvaluateProperties(project, new[] { "_AppBundleName" });
    // Phone can come only from the target, so it shows that the target ran before the properties
    // were read.
    Assert.Equal("Phone", properties["_AppBundleName"]);
  }

  // An Apple project exported to an Xcode project folder gets its Info.plist and an Xcode project
  // there; when the user comes back to the IDE, the Info.plist that Xcode changed is brought back
  // into the project, with the bundle identifier of the Xcode project in place of its variable.
  [Fact]
  public void SyncsAnInfoPListChangedInXcodeBackIntoTheProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    // Info.plist is a None item of a single Debug configuration; the export reads it from there.
    File.WriteAllText(Path.Combine(folder, "Phone.csproj"),
      "<Project><PropertyGroup><TargetFrameworkIdentifier>Xamarin.iOS</TargetFrameworkIdentifier><TargetFrameworkVersion>v1.0</TargetFrameworkVersion>" +
      "<Configuration>Debug</Configuration><Configurations>Debug;Release</Configurations></PropertyGroup><ItemGroup><None Include=\"Info.plist\" /></ItemGroup></Project>");
    var infoPList = Path.Combine(folder, "Info.plist");
    // The project's Info.plist holds the bundle identifier that the Xcode project is expected to
    // get.
    File.WriteAllText(infoPList, "<plist><dict><key>CFBundleIdentifier</key><string>com.example.phone</string></dict></plist>");
    // A separate temporary folder, where the Xcode project is exported to.
    var xcodeFolder = Directory.CreateTempSubdirectory("xcode").FullName;
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var solutionModel = new SolutionModel(lifetime, new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime));
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    var project = solution.GetAllProjects().Single(p => p.Name == "Phone");
    // The shell's locks, used to run the registration and the activation flip on the thread they
    // give.
    var locks = solution.GetComponent<JetBrains.Application.Threading.IShellLocks>();
    var exported = false;
    // Register runs through ExecuteOrQueue; the flag tells the test thread when it has run.
    locks.ExecuteOrQueue(lifetime, "Export", () =>
    {
      // The sync gets the project, its single target framework, the Xcode folder, the output
      // component and a progress indicator that shows nothing.
      solution.GetComponent<JetBrains.Rider.Backend.Features.Xamarin.XCode.XCodeProjectUpdater>().Register(new JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync.XCodeProjectSync(project,
        project.TargetFrameworkIds.Single(), JetBrains.Util.VirtualFileSystemPath.Parse(xcodeFolder, JetBrains.Util.InteractionContext.SolutionContext),
        solution.GetComponent<JetBrains.Rider.Backend.Features.Xamarin.XCode.XCodeOutput>(), JetBrains.Application.Progress.NullProgressIndicator.Create()));
      exported = true;
    });
    // The export is written by the time the flag is set; the project file is read right after.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !exported, System.TimeSpan.FromSeconds(30));
    // The bundle identifier from the project's Info.plist is written into the Xcode project.
    Assert.Contains("PRODUCT_BUNDLE_IDENTIFIER = \"com.example.phone\";", File.ReadAllText(Path.Combine(xcodeFolder, "Phone.xcodeproj", "project.pbxproj")));

    var xcodeInfoPList = Path.Combine(xcodeFolder, "Info.plist");
    // As Xcode writes it: the identifier is the Xcode variable and a display name has been added.
    File.WriteAllText(xcodeInfoPList, "<plist><dict><key>CFBundleIdentifier</key><string>$(PRODUCT_BUNDLE_IDENTIFIER)</string><key>CFBundleDisplayName</key><string>Phone</string></dict></plist>");
    // Stamps the file a minute in the future so its write time lies after the export's.
    File.SetLastWriteTimeUtc(xcodeInfoPList, System.DateTime.UtcNow.AddMinutes(1));
    var active = solution.GetComponent<JetBrains.Application.UI.Components.IIsApplicationActiveState>().IsApplicationActive;
    // Deactivation then activation is what the sync reacts to as the user coming back to the IDE.
    locks.ExecuteOrQueue(lifetime, "Come back", () =>
    {
      active.Value = false;
      active.Value = true;
    });
    // Polls until the project's Info.plist has the display name from the Xcode copy.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !File.ReadAllText(infoPList).Contains("CFBundleDisplayName"), System.TimeSpan.FromSeconds(30));
    // Worked example: the variable is replaced by the identifier from the project's plist and the
    // added display name is kept.
    Assert.Equal("<plist><dict><key>CFBundleIdentifier</key><string>com.example.phone</string><key>CFBundleDisplayName</key><string>Phone</string></dict></plist>", File.ReadAllText(infoPList));
  }

  // A file added to an Apple project gets the build action of its kind: an asset catalog's file is
  // an image asset, a storyboard an interface definition.
  [Fact]
  public void GivesTheFilesAddedToAnAppleProjectTheirBuildActions()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var projectFile = Path.Combine(folder, "Phone.csproj");
    File.WriteAllText(projectFile,
      "<Project><PropertyGroup><TargetFrameworkIdentifier>Xamarin.iOS</TargetFrameworkIdentifier><TargetFrameworkVersion>v1.0</TargetFrameworkVersion></PropertyGroup></Project>");
    // An asset catalog's file sits inside an appiconset folder in the xcassets folder.
    Directory.CreateDirectory(Path.Combine(folder, "Assets.xcassets", "AppIcon.appiconset"));
    File.WriteAllText(Path.Combine(folder, "Assets.xcassets", "AppIcon.appiconset", "Contents.json"), "{}");
    File.WriteAllText(Path.Combine(folder, "Main.storyboard"), "<document/>");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var solutionModel = new SolutionModel(lifetime, new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime));
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, folder, wire.Port);
    var project = solution.GetAllProjects().Single(p => p.Name == "Phone");

    // The cookie commits on dispose, so both files are added and the project file is written when
    // the using block ends.
    using (var cookie = JetBrains.DocumentManagers.Transactions.ProjectModelTransactionEx.CreateTransactionCookie(solution, DefaultAction.Commit, "Add"))
    {
      cookie.AddFile(project, project.Location / "Assets.xcassets/AppIcon.appiconset/Contents.json");
      cookie.AddFile(project, project.Location / "Main.storyboard");
    }
    // Read after the block, once the transaction has committed.
    var written = File.ReadAllText(projectFile);
    // The Include paths use backslashes, whatever the host's separator.
    Assert.Contains("<ImageAsset Include=\"Assets.xcassets\\AppIcon.appiconset\\Contents.json\" />", written);
    Assert.Contains("<InterfaceDefinition Include=\"Main.storyboard\" />", written);
  }

  // The child projects that the projects host loads for a MAUI project with a platform's folder are
  // marked as sub-model projects of its platforms, so that the project model does not show them as
  // projects of their own.
  [Fact]
  public void MarksTheChildProjectsOfAMauiProjectAsItsSubModel()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    // The platform's folder is what leads the projects host to load a child project for Android.
    Directory.CreateDirectory(Path.Combine(folder, "App", "Platforms", "Android"));
    File.WriteAllText(Path.Combine(folder, "App", "App.csproj"),
      "<Project><PropertyGroup><UseMaui>true</UseMaui><TargetFrameworks>net10.0-android</TargetFrameworks></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    // The project's mark, from which the reload descriptor and its children are built.
    var mark = JetBrains.ProjectModel.ProjectMarkEx.GetProjectMark(solution.GetAllProjects().Single(p => p.Name == "App"));

    // Polls while any child is not a sub-model mark; All is true on an empty list, so no children
    // also ends the wait and the Single below then fails.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !solution.ProjectModelSynchronizer.CreateReloadDescriptorBy(mark).ChildrenProjectMarks.All(child => child is JetBrains.ProjectModel.ProjectsHost.SubModelProjectMark),
      System.TimeSpan.FromSeconds(30));
    // Exactly one child, for the single android framework.
    var child = Assert.IsType<JetBrains.ProjectModel.ProjectsHost.SubModelProjectMark>(Assert.Single(solution.ProjectModelSynchronizer.CreateReloadDescriptorBy(mark).ChildrenProjectMarks));
    // Worked example: classifier MauiPlatform, primary, named after the framework net10.0-android.
    Assert.Equal(("MauiPlatform", true, "net10.0-android"), (child.Classifier, child.Primary, child.Name));
  }
}
