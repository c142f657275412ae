// Example that plays the IDE's frontend for its backend (part 005): it listens on a loopback port,
// starts the backend's host program (the dll given on the command line) with that port, the
// solution folder, if one is given, and a log folder, waits for the backend to connect, prints the solutions it opens,
// with the project view's projects, the runnable projects and each project's target frameworks, asks
// the solution's builder for a build and prints its result, prints the publishable projects, asks the backend to shut down, and
// prints its exit code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;

internal static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length is < 1 or > 4 or 3)
    {
      Console.Error.WriteLine("Usage: BackendIde <path to BackendHost.dll> [<solution folder> [<file of the solution> <code>]]");
      return 2;
    }
    var relativeFile = args.Length == 4 ? Path.GetRelativePath(args[1], args[2]) : null;
    if (args.Length == 4 && (!File.Exists(args[2]) || relativeFile.StartsWith(".." + Path.DirectorySeparatorChar) || Path.IsPathRooted(relativeFile)))
    {
      Console.Error.WriteLine($"File {args[2]} not found in {args[1]}");
      return 1;
    }

    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "IDE");
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    var solutionOpened = new ManualResetEventSlim();
    Solution openSolution = null;
    solutionModel.Solutions.View(lifetime, (solutionLifetime, id, solution) =>
    {
      // The IDE saves its editors (it has none open) when the solution's builder asks before a build.
      ((RdCall<bool, Unit>)solution.GetRiderProjectDocumentOperationModel().SaveAllEditorsAfterBackendSync).SetSync(_ => Unit.Instance);
      // The IDE answers the file system's sync, which the solution's later load tasks wait for.
      solution.GetFileSystemModel().SyncRequest.Advise(solutionLifetime, request => ((ISignal<Unit>)request?.Ready)?.Fire(Unit.Instance));
      solution.DocumentsOperationModel.IsReady.WhenTrue(solutionLifetime, _ =>
      {
        Console.WriteLine($"The backend opened solution {id}; its documents are ready");
        openSolution = solution;
        solutionOpened.Set();
      });
    });

    Console.WriteLine($"Listening on port {wire.Port}");
    var start = new ProcessStartInfo("dotnet", new[] { args[0], "/Port=" + wire.Port }.Concat(args.Skip(1).Take(1)));
    start.Environment["JETLOGS"] = Path.Combine(Path.GetTempPath(), "BackendIdeLogs");
    using var backend = Process.Start(start);
    if (!SpinWait.SpinUntil(() => shellModel.Connected.Value || backend.HasExited, TimeSpan.FromMinutes(1)) || !shellModel.Connected.Value)
    {
      Console.Error.WriteLine("The backend did not connect");
      if (!backend.HasExited) backend.Kill();
      return 1;
    }
    Console.WriteLine("The backend connected");
    if (args.Length > 1 && !solutionOpened.Wait(TimeSpan.FromMinutes(1))) Console.Error.WriteLine("The backend did not open the solution");
    else if (args.Length == 4) CheckSyntax(solutionModel.Solutions.Values.Single(), scheduler, Path.GetFullPath(args[2]), args[3]);
    else if (openSolution != null)
    {
      ShowAndBuild(openSolution, scheduler);
      ShowPublishable(openSolution, scheduler);
      ShowProperties(openSolution, scheduler);
      ShowRuntimeAnalysis(openSolution, scheduler);
    }
    Console.WriteLine("Asking the backend to shut down");
    scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
    if (!backend.WaitForExit(60_000))
    {
      Console.Error.WriteLine("The backend did not shut down");
      backend.Kill();
      return 1;
    }
    Console.WriteLine($"The backend exited with code {backend.ExitCode}");
    return backend.ExitCode;
  }

  // Opens the file in an editor, as the IDE does, and asks the backend to check the code's syntax in the file's language.
  private static void CheckSyntax(Solution solution, IScheduler scheduler, string file, string code)
  {
    var documentId = new RdFileDocumentId(file);
    var document = new RdDocumentModel(CreationSide.Frontend, new System.Collections.Generic.List<DocumentExtension>(), false);
    scheduler.Queue(() =>
    {
      solution.DocumentsOperationModel.Documents.Add(documentId, document);
      document.Text.Reset(File.ReadAllText(file));
    });
    SpinWait.SpinUntil(() => document.IsBound, TimeSpan.FromSeconds(10));
    // The backend opens the document on its own thread after the binding: ask again while it holds none yet.
    CheckCodeResult result = null;
    SpinWait.SpinUntil(() => (result = solution.GetRiderPsiFeaturesModel().CheckCodeSyntax.Sync(new CheckCodeSyntaxParams(documentId, code))) is not CheckCodeError,
      TimeSpan.FromSeconds(10));
    Console.WriteLine($"Syntax check of `{code}` in {Path.GetFileName(file)}: {result}");
  }

  // Prints the solution's projects as the IDE's project view, run configurations and target framework
  // choosers get them, then asks for a build of the solution and prints its result.
  private static void ShowAndBuild(Solution solution, IScheduler scheduler)
  {
    var view = solution.GetProjectModelView().Items;
    var runnable = solution.GetRunnableProjectsModel().Projects;
    var frameworks = solution.GetProjectModelTasks().TargetFrameworks;
    // The projects are the items right under the solution (the items under a project are its files, folders and dependencies).
    bool IsProject(RdProjectModelItem item) => view.TryGetValue(item.ParentId, out var parent) && parent.ParentId == 0;
    SpinWait.SpinUntil(() => runnable.HasValue && runnable.Value != null && view.Count > 0 &&
      view.Where(item => IsProject(item.Value) && item.Value.UnloadReason == null).All(item => frameworks.ContainsKey(item.Key)), TimeSpan.FromMinutes(1));
    using (var shown = new ManualResetEventSlim())
    {
      scheduler.Queue(() =>
      {
        foreach (var (id, item) in view.Where(item => item.Value.ParentId == 0 || IsProject(item.Value)).OrderBy(item => item.Key))
        {
          var userData = string.Concat(item.UserData.Select(data => $", {data.Name} = {data.Value}"));
          Console.WriteLine(item.ParentId == 0 ? $"Solution {item.Name} ({item.Location})"
            : item.UnloadReason != null ? $"  Project {item.Name} ({item.Location}), not loaded: {item.UnloadReason}"
            : $"  Project {item.Name} ({item.Location}){userData}");
          if (frameworks.TryGetValue(id, out var projectFrameworks))
            Console.WriteLine($"    target frameworks: {string.Join(", ", projectFrameworks.TargetFrameworkIds.Value.Select(f => f.PresentableName))}");
        }
        foreach (var project in runnable.Value ?? new List<RunnableProject>())
        {
          Console.WriteLine($"Runnable project {project.Name} ({project.Kind.Name})");
          foreach (var output in project.ProjectOutputs)
            Console.WriteLine($"  {output.Tfm?.PresentableName}: {output.ExePath} [{string.Join(" ", output.DefaultArguments)}] in {output.WorkingDirectory}");
        }
        shown.Set();
      });
      shown.Wait();
    }

    Console.WriteLine("Asking the solution's builder for a build");
    IRdTask<BuildResultKind> build = null;
    scheduler.Queue(() => build = solution.GetSolutionBuilderModel().Build.Start(new BuildArgs(new BuildTarget())));
    if (!SpinWait.SpinUntil(() => build != null && build.Result.HasValue, TimeSpan.FromMinutes(5)))
      Console.Error.WriteLine("The build did not finish");
    else if (build.Result.Value.Status == RdTaskStatus.Success)
      Console.WriteLine($"The build finished: {build.Result.Value.Result}");
    else
      Console.Error.WriteLine($"The build was not run: {build.Result.Value}");
  }

  // Prints the publishable projects as the IDE's publish run configurations get them: their outputs,
  // whether they have the publish target and their publish profiles.
  private static void ShowPublishable(Solution solution, IScheduler scheduler)
  {
    var publishable = solution.GetPublishableProjectsModel().PublishableProjects;
    SpinWait.SpinUntil(() => publishable.Count > 0, TimeSpan.FromSeconds(30));
    using var shown = new ManualResetEventSlim();
    scheduler.Queue(() =>
    {
      foreach (var project in publishable.Values.OrderBy(project => project.Name))
        Console.WriteLine($"Publishable project {project.Name}: {string.Join(", ", project.ProjectOutputs.Select(output => output.Moniker))}, " +
                          $"publish target {project.HasPublishTarget}, profiles [{string.Join(", ", project.PublishProfiles.Select(profile =>
                            profile is PublishXmlModel xml ? $"{xml.FileName} ({xml.PublishMethod})" : $"{profile.FileName} (invalid)"))}]");
      shown.Set();
    });
    shown.Wait();
  }

  // Opens the properties of each loaded project as the IDE does (by its id in the project view) and
  // prints the tabs that the backend's providers give it.
  private static void ShowProperties(Solution solution, IScheduler scheduler)
  {
    var model = solution.GetEditProjectPropertiesModel();
    var projects = new List<(int Id, string Name)>();
    using (var listed = new ManualResetEventSlim())
    {
      scheduler.Queue(() =>
      {
        projects.AddRange(solution.GetProjectModelView().Items.Where(item => item.Value.ParentId != 0 && item.Value.UnloadReason == null &&
          item.Value.Location.EndsWith("proj", StringComparison.OrdinalIgnoreCase)).Select(item => (item.Key, item.Value.Name)));
        listed.Set();
      });
      listed.Wait();
    }
    foreach (var (id, name) in projects)
    {
      IRdTask<int> open = null;
      scheduler.Queue(() => open = model.Open.Start(id));
      if (!SpinWait.SpinUntil(() => open != null && open.Result.HasValue, TimeSpan.FromMinutes(1)) || open.Result.Value.Status != RdTaskStatus.Success)
      {
        Console.Error.WriteLine($"The properties of {name} were not opened");
        continue;
      }
      var sessionId = open.Result.Value.Result;
      SpinWait.SpinUntil(() => model.Sessions.TryGetValue(sessionId, out var opened) && opened.TabGroups.Any(group => group.Tabs.Count > 0), TimeSpan.FromSeconds(30));
      using var shown = new ManualResetEventSlim();
      scheduler.Queue(() =>
      {
        var tabs = model.Sessions.TryGetValue(sessionId, out var session) ? session.TabGroups.SelectMany(group => group.Tabs).Select(tab => tab.Title) : new string[0];
        Console.WriteLine($"Properties of {name}: {string.Join(", ", tabs)}");
        shown.Set();
      });
      shown.Wait();
    }
  }

  // Turns the runtime analysis on as the IDE does (its integration level, the collector it runs, the
  // monitoring's start), waits for the backend's analysis process to be ready and prints the state
  // of the solution's build configuration as the IDE's model shows it, then turns it off again.
  private static void ShowRuntimeAnalysis(Solution solution, IScheduler scheduler)
  {
    var dpa = solution.GetDpaModel();
    var flow = solution.GetDpaRiderProcessControlFlow();
    scheduler.Queue(() =>
    {
      dpa.CollectorMode.Value = DpaCollectorMode.EventPipe;
      dpa.MonitoringStartMode.Value = MonitoringStartMode.RunAndKeepMonitoring;
      dpa.IntegrationLevel.Value = 10;
    });
    var ready = SpinWait.SpinUntil(() => flow.DpaReady.Value && flow.MonitoringReady.Value && dpa.IsHighlightingsReady.Value, TimeSpan.FromMinutes(1));
    Console.WriteLine($"Runtime analysis: analysis ready {flow.DpaReady.Value}, monitoring ready {flow.MonitoringReady.Value}, " +
                      $"the build configuration's issues {(dpa.IsHighlightingsReady.Value ? "ready" : "not ready")}{(ready ? "" : " (timed out)")}");
    scheduler.Queue(() => dpa.IntegrationLevel.Value = 0);
    SpinWait.SpinUntil(() => !flow.DpaReady.Value && !flow.MonitoringReady.Value, TimeSpan.FromMinutes(1));
    Console.WriteLine($"Runtime analysis off: {!flow.DpaReady.Value && !flow.MonitoringReady.Value}");
  }
}
