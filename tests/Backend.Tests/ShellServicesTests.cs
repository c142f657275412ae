using System;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Collections.Viewable;
using JetBrains.dotMemoryUnit.Interop.Ide;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

public class ShellServicesTests
{
  // The shell's file locator is the backend's: it names the IDE's action that shows a file and
  // asks the IDE to show the file in the system's file browser.
  [Fact]
  public void TheIdeShowsTheFileThatTheBackendLocates()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    string located = null;
    scheduler.Queue(() =>
    {
      var ide = new ServicesUtils(lifetime, protocol);
      ide.LocateActionName.Value = "Reveal in Files";
      ((RdSignal<string>)typeof(ServicesUtils).GetField("_LocateFile", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(ide)!)
        .Advise(lifetime, path => located = path);
    });
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    var locator = container.GetComponent<ICommonLocateFile>();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => locator.LocateActionName() == null, TimeSpan.FromSeconds(30));
    Assert.Equal("Reveal in Files", locator.LocateActionName());
    var file = Path.Combine(Path.GetTempPath(), "located.txt");
    locator.LocateFile(FileSystemPath.Parse(file));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => located == null, TimeSpan.FromSeconds(30));
    Assert.Equal(file, located);
  }

  // The platform's actions that the backend replaces map to the backend's own; others keep their id.
  [Fact]
  public void TheBackendsActionsStandInThePlaceOfThePlatformsOnes()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var mapper = container.GetComponent<OverridenActionsMapper>();
    Assert.Equal("RiderLineComment", mapper.MapId("LineComment"));
    Assert.Equal("GotoType", mapper.MapId("GotoType"));
  }

  // The IDE's actions learn, on the shell's thread, whether the memory-unit test library can run.
  [Fact]
  public void TheIdeLearnsWhetherTheMemoryUnitLibraryCanRun()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var availability = container.GetComponent<ActionsModel>().DotMemoryUnitAvailability;
    container.GetComponent<IDotMemoryUnitDetector>().DotMemoryUnitAvailable.Value = true;
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !availability.Value, TimeSpan.FromSeconds(10));
    Assert.True(availability.Value);
  }

  // A search's notification in the IDE's context is shown as a background task while it runs,
  // its header following the search's progress.
  [Fact]
  public void ASearchsContextNotificationIsABackgroundTaskWhileItRuns()
  {
    using var definition = Lifetime.Define();
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var tasks = container.GetComponent<JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress.BackgroundProgressManager>();
    var search = definition.Lifetime.CreateNested();
    var indicator = new JetBrains.Application.Progress.ProgressIndicator(search.Lifetime);
    indicator.Start(2);
    container.GetComponent<JetBrains.Application.ContextNotifications.IContextNotificationHost>()
      .Create(new JetBrains.Rider.Backend.Features.Usages.RiderSearchContextNotificationModel(search, solution.Locks, indicator));
    var task = Assert.Single(tasks.Tasks);
    indicator.TaskName = "Usages of Main";
    Assert.Equal("Usages of Main", task.Header);
    task.Cancel();
    Assert.True(indicator.IsCanceled.Value);
    Assert.Empty(tasks.Tasks);
  }

  // The IDE asks the backend to make the profiler's tool ready for profiling itself: the answer is
  // bound at once and its result tells, once the download ends, that it failed and why.
  [Fact]
  public void TheIdeLearnsWhyTheSelfProfilersToolIsNotReady()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JetBrains.Rd.Tasks.RdCall<PrerequisiteInfo, PrerequisiteBindableResult> ensure = null;
    scheduler.Queue(() => ensure = (JetBrains.Rd.Tasks.RdCall<PrerequisiteInfo, PrerequisiteBindableResult>)typeof(SelfProfilingModel)
      .GetField("_EnsurePrerequisite", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(new SelfProfilingModel(lifetime, protocol)));
    BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    var answer = ProjectTemplatesTests.Call(scheduler, ensure, new PrerequisiteInfo(Path.GetTempPath(), ProfilerKind.DotMemory));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => answer.Result.Value) == null, TimeSpan.FromSeconds(30));
    var result = scheduler.OnIde(() => answer.Result.Value);
    Assert.False(result.Success);
    Assert.Contains("DotMemory", result.Error);
  }
  // The shell's file dialogs are the IDE's: the backend sends the dialog's title and file kinds
  // (extensions without wildcard) and takes the path the IDE answers.
  [Fact]
  public void TheShellsFileDialogIsTheIdes()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JetBrains.Rider.Model.Dialog.FileDialogParams asked = null;
    scheduler.Queue(() => ((JetBrains.Rd.Tasks.RdCall<JetBrains.Rider.Model.Dialog.FileDialogParams, JetBrains.Rider.Model.Dialog.RdFileSystemPath>)
        typeof(JetBrains.Rider.Model.Dialog.DialogModel).GetField("_BrowseForOpenFile", BindingFlags.NonPublic | BindingFlags.Instance)!
          .GetValue(new JetBrains.Rider.Model.Dialog.DialogModel(lifetime, protocol))!)
      .SetSync(request => { asked = request; return new JetBrains.Rider.Model.Dialog.RdFileSystemPath("/tmp/chosen.txt"); }));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    var chosen = container.GetComponent<ICommonFileDialogs>()
      .BrowseForOpenFile("Open a text", new[] { new ChooseFileType("Texts", "*.txt") }, null);
    Assert.Equal("/tmp/chosen.txt", chosen.FullPath);
    Assert.Equal("Open a text", asked.Title);
    Assert.Equal(new[] { "txt" }, Assert.Single(asked.FileTypes).Extensions);
  }
  // The IDE asks about a project's methods: the public static methods it can run and whether a
  // method exists (the stand-in code model reads no file, so it finds none).
  [Fact]
  public void TheIdeAsksAboutAProjectsMethods()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var projectId = solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>()
      .GetIdByItem(solution.GetAllProjects().Single());
    var model = ideSolution.GetBackendPsiHelperModel();
    Assert.Empty(ProjectTemplatesTests.Call(scheduler, (JetBrains.Rd.Tasks.RdCall<int, System.Collections.Generic.List<string>>)model.GetPublicStaticMethods, projectId));
    Assert.False(ProjectTemplatesTests.Call(scheduler, (JetBrains.Rd.Tasks.RdCall<RdMethodRequest, bool>)model.IsMethodExists,
      new RdMethodRequest("App.Program", "Main", projectId)));
  }

  // What the backend sends of its menus reaches the IDE's model under its id; an unknown id is
  // skipped.
  [Fact]
  public void TheBackendSendsItsMenusToTheIde()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var host = container.GetComponent<JetBrains.Rider.Backend.Features.Actions.RiderActionGroupHost>();
    var sent = container.GetComponent<RiderActionGroupModel>().TransferredActionGroups;
    host.SendGroupId("NoSuchGroup");
    host.SendGroupId("RiderOnlineHelpAction");
    Assert.False(sent.ContainsKey("NoSuchGroup"));
    Assert.IsType<ActionDescriptionAction>(sent["RiderOnlineHelpAction"]);
  }

  // A project model transaction is the backend's: while it runs, a file that it removes from the
  // disk is deleted by the IDE over the file system model (undoably).
  [Fact]
  public void TheIdeDeletesTheFilesOfAProjectModelTransaction()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup><ItemGroup><None Include=\"Notes.txt\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Notes.txt"), "notes");
    using var definition = Lifetime.Define();
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var deleted = new System.Collections.Generic.List<RdDeleteRequest>();
    using var handlerSet = new System.Threading.ManualResetEventSlim();
    scheduler.Queue(() =>
    {
      ideSolution.GetFileSystemModel().Delete.SetSync(request =>
      {
        deleted.Add(request);
        File.Delete(request.Path);
        return JetBrains.Core.Unit.Instance;
      });
      handlerSet.Set();
    });
    handlerSet.Wait();
    var project = solution.GetAllProjects().Single();
    JetBrains.ProjectModel.IProjectFile notes = null;
    Assert.True(System.Threading.SpinWait.SpinUntil(() => (notes = project.GetAllProjectFiles().SingleOrDefault(file => file.Name == "Notes.txt")) != null, TimeSpan.FromSeconds(20)));

    using (var cookie = JetBrains.DocumentManagers.Transactions.ProjectModelTransactionEx.CreateTransactionCookie(solution, JetBrains.ProjectModel.DefaultAction.Commit, "Delete"))
    {
      Assert.IsType<JetBrains.Rider.Backend.Features.FileSystem.HostProjectModelTransactionCookie>(cookie);
      cookie.Remove(notes, true);
    }

    var request = Assert.Single(scheduler.OnIde(() => deleted.ToList()));
    Assert.Equal(Path.Combine(folder, "Notes.txt"), request.Path);
    Assert.False(request.DisableUndo);
    Assert.False(File.Exists(request.Path));
    Assert.DoesNotContain(notes, project.GetAllProjectFiles());
  }
}
