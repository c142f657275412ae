// Plays the IDE for the newer SQL-project worker (part 003), as the worker's two models expect it:
// the frontend listens on a loopback port, starts the worker with that port and its own pid and
// learns from it the port of the backend model; the backend connects there, hands over the
// .sqlproj projects it loads (their files, properties and variables, as the IDE's project model
// gives them), saves documents, takes the files the worker adds, and builds a project's .dacpac
// when the worker asks for a build (here with DacFx, where the IDE runs its build).
// Members that the worker's side of a model only fires are read through their fields.
using System.Diagnostics;
using System.Reflection;
using System.Xml.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.SqlServer.Dac;
using Microsoft.SqlServer.Dac.Model;
using Protocol = JetBrains.Rd.Impl.Protocol;
using RdLoadedSqlProject = JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdLoadedSqlProject;
using RdSqlCmdVariable = JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable;

/// <summary>
/// Start starts the worker with `dotnet`, passing the port of a frontend server wire and this
/// process's id. It then waits up to a minute for the start status to report the backend port,
/// which becomes -1 on a status other than success. Next it connects a client wire to that port,
/// answers FlushDocuments and ApplyChanges, runs Build on a pool task for each build session, and
/// returns once both models report connected. Model access mostly goes through On, which queues the
/// action on the given single-thread scheduler, blocks until it has run and rethrows its exception.
/// LoadProject reads the .sqlproj with SqlProjFile, remembers its path under a new Guid and
/// publishes it to the backend model. Build rereads that path, compiles the files into the target
/// .dacpac with DacFx and fires the session's Completed. Dispose kills a still-running worker
/// before terminating the shared lifetime.
/// </summary>
public sealed class WorkerIde : IDisposable
{
  private static readonly RpcTimeouts ourTimeouts = new(TimeSpan.FromSeconds(1), TimeSpan.FromMinutes(3));
  private readonly LifetimeDefinition myLifetime = Lifetime.Define();
  private readonly Action<string> myOutput;
  private readonly Dictionary<Guid, RdOperation> myOperations = new();
  private Process myWorker;

  private WorkerIde(Action<string> output) { myOutput = output; }

  public SingleThreadScheduler FrontendScheduler { get; private set; }
  public SingleThreadScheduler BackendScheduler { get; private set; }
  public SqlProjWorkerToFrontendModel Frontend { get; private set; }
  public SqlProjWorkerToBackendModel Backend { get; private set; }
  public List<string> Errors { get; } = new();
  public List<string> AppliedChanges { get; } = new();
  public Dictionary<Guid, string> ProjectPaths { get; } = new();

  public static WorkerIde Start(Action<string> output)
  {
    var ide = new WorkerIde(output);
    var lifetime = ide.myLifetime.Lifetime;
    ide.FrontendScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE frontend");
    var wire = new SocketWire.Server(lifetime, ide.FrontendScheduler, null, "IDE frontend");
    var protocol = new Protocol("IDE frontend", new Serializers(), new Identities(IdKind.Server), ide.FrontendScheduler, wire, lifetime);
    var backendPort = 0;
    ide.On(ide.FrontendScheduler, () =>
    {
      ide.Frontend = new SqlProjWorkerToFrontendModel(lifetime, protocol);
      Incoming<RdSqlProjWorkerStartStatus>(ide.Frontend, "_StartStatus").Advise(lifetime, status =>
        backendPort = (status as RdSqlProjWorkerStartStatusSuccess)?.SqlProjWorkerPortForBackend ?? -1);
      Incoming<string>(ide.Frontend, "_Error").Advise(lifetime, error => { lock (ide.Errors) ide.Errors.Add(error); output("worker error: " + error.TrimEnd()); });
      Incoming<RdRefreshFileSystemRequest>(ide.Frontend, "_RefreshFileSystem").Advise(lifetime, request => output("refresh file system: " + request));
      ide.Frontend.Operations.View(lifetime, (operationLifetime, id, operation) => ide.WatchOperation(operationLifetime, id, operation));
    });

    var workerDll = typeof(SqlProjWorkerToFrontendModel).Assembly.Location;
    ide.myWorker = Process.Start("dotnet", new[] { workerDll, wire.Port.ToString(), Environment.ProcessId.ToString() });
    if (!SpinWait.SpinUntil(() => backendPort != 0, TimeSpan.FromMinutes(1)) || backendPort < 0)
      throw new InvalidOperationException("The worker did not report a port for the backend");

    ide.BackendScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE backend");
    var backendWire = new SocketWire.Client(lifetime, ide.BackendScheduler, backendPort, "IDE backend");
    var backendProtocol = new Protocol("IDE backend", new Serializers(), new Identities(IdKind.Client), ide.BackendScheduler, backendWire, lifetime);
    ide.On(ide.BackendScheduler, () =>
    {
      ide.Backend = new SqlProjWorkerToBackendModel(lifetime, backendProtocol);
      ((IRdEndpoint<Unit, Unit>)ide.Backend.FlushDocuments).SetSync(_ => Unit.Instance);
      ((IRdEndpoint<RdSqlProjectApplyChangesRequest, RdSqlProjectApplyChangesResult>)ide.Backend.ApplyChanges).SetSync(request =>
      {
        lock (ide.AppliedChanges) ide.AppliedChanges.AddRange(request.AddedFiles);
        output($"backend: files added to the project: {string.Join(", ", request.AddedFiles)}; removed: {string.Join(", ", request.RemovedFiles)}");
        return new RdSqlProjectApplyChangesSucceeded();
      });
      ide.Backend.BuildProjectsSessions.View(lifetime, (_, _, session) => Task.Run(() => ide.Build(session)));
    });
    if (!SpinWait.SpinUntil(() => ide.Frontend.Connected.Value && ide.Backend.Connected.Value, TimeSpan.FromMinutes(1)))
      throw new InvalidOperationException("The worker did not connect");
    return ide;
  }

  /// <summary>Hands a .sqlproj to the worker as the IDE's project model loads it.</summary>
  public Guid LoadProject(string sqlprojPath)
  {
    var project = SqlProjFile.Read(sqlprojPath);
    var guid = Guid.NewGuid();
    ProjectPaths[guid] = project.Path;
    On(BackendScheduler, () =>
    {
      var rdProject = new RdLoadedSqlProject(project.IsSdkBased, project.Path);
      ((IViewableProperty<RdSqlProjectChanges>)rdProject.ProjectModelDelta).Value = new RdSqlProjectChanges(
        new RdSqlProjectFilesChanges(project.Files.Select(f => new RdSqlProjectFile(f, File.ReadAllText(f), null, null)).ToList(), new List<string>()),
        project.Properties.Select(p => new RdSqlProjectProperty(p.Key, p.Value)).ToList(),
        new RdSqlProjectVariablesChanges(project.Variables.Select(v => new RdSqlCmdVariable(v.Key, v.Value, null)).ToList(), new List<string>()));
      Backend.LoadedProjects.Add(guid, rdProject);
      ((IViewableProperty<bool>)rdProject.Initialized).Value = true;
    });
    return guid;
  }

  /// <summary>Waits until the worker's frontend problems stay the same for two seconds.</summary>
  public List<RdSqlProjWorkerProblem> SettledProblems(TimeSpan minimum)
  {
    var watch = Stopwatch.StartNew();
    var last = ""; var stable = Stopwatch.StartNew();
    while (watch.Elapsed < TimeSpan.FromMinutes(2))
    {
      var now = string.Join("\n", On(FrontendScheduler, () => Frontend.Problems.Select(p => p.ToString()).ToList()));
      if (now != last) { last = now; stable.Restart(); }
      if (watch.Elapsed >= minimum && stable.Elapsed > TimeSpan.FromSeconds(2)) break;
      Thread.Sleep(100);
    }
    return On(FrontendScheduler, () => Frontend.Problems.ToList());
  }

  /// <summary>Makes a call; what the worker sent before its answer has reached the models when it returns.</summary>
  public TRes Call<TReq, TRes>(IRdEndpoint<TReq, TRes> endpoint, TReq request)
  {
    var result = ((IRdCall<TReq, TRes>)endpoint).Sync(request, ourTimeouts);
    On(FrontendScheduler, () => { });
    On(BackendScheduler, () => { });
    return result;
  }

  public static void Fire<T>(ISource<T> signal, T value) => ((ISignal<T>)signal).Fire(value);

  public static ISource<T> Incoming<T>(object entity, string field) =>
    (ISource<T>)entity.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(entity);

  public T On<T>(IScheduler scheduler, Func<T> action)
  {
    var result = default(T); Exception error = null;
    using var done = new ManualResetEventSlim();
    scheduler.Queue(() => { try { result = action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
    done.Wait();
    if (error != null) throw error;
    return result;
  }

  public void On(IScheduler scheduler, Action action) => On(scheduler, () => { action(); return 0; });

  public static T WaitFor<T>(IReadonlyProperty<T> property, Func<T, bool> condition = null)
  {
    T value = default;
    if (!SpinWait.SpinUntil(() => property.HasValue && (condition ?? (v => v != null))(value = property.Value), TimeSpan.FromMinutes(2)))
      throw new TimeoutException("No value came in time");
    return value;
  }

  /// <summary>Waits for the latest operation with this name to finish; returns its status and output.</summary>
  public (RdOperationStatus Status, List<string> Output) WaitForOperation(string name)
  {
    const RdOperationStatus finished = RdOperationStatus.Succeeded | RdOperationStatus.Failed | RdOperationStatus.Cancelled;
    RdOperation operation = null;
    if (!SpinWait.SpinUntil(() => On(FrontendScheduler, () => (operation = myOperations.Values.LastOrDefault(o => o.Name == name)) != null && (operation.Status.Value & finished) != 0), TimeSpan.FromMinutes(3)))
      throw new TimeoutException($"The operation '{name}' did not finish");
    return On(FrontendScheduler, () => (operation.Status.Value, operation.Output.Select(o => $"{o.Kind}: {o.Message}").ToList()));
  }

  private void WatchOperation(Lifetime lifetime, Guid id, RdOperation operation)
  {
    myOperations[id] = operation;
    myOutput($"operation '{operation.Name}' ({operation.GetType().Name})");
    operation.Status.Change.Advise(lifetime, status => myOutput($"  '{operation.Name}': {status}"));
    operation.Output.Advise(lifetime, e => { if (e.Kind == AddUpdateRemove.Add) myOutput($"  '{operation.Name}' {e.NewValue.Kind}: {e.NewValue.Message.Trim()}"); });
  }

  /// <summary>Builds the projects of a build session into their SqlTargetPath, as the IDE's build does.</summary>
  private void Build(RdBuildProjectsSession session)
  {
    var status = RdBuildStatus.Succeeded;
    foreach (var guid in session.ProjectIds)
    {
      try
      {
        var project = SqlProjFile.Read(ProjectPaths[guid]);
        var target = project.Properties["SqlTargetPath"];
        var platform = SqlPlatformsUtil.DatabaseSchemaProviderToSqlPlatform(project.Properties["DSP"]);
        using var model = new TSqlModel((SqlServerVersion)platform, new TSqlModelOptions());
        foreach (var file in project.Files) model.AddOrUpdateObjects(File.ReadAllText(file), file, new TSqlObjectOptions());
        Directory.CreateDirectory(Path.GetDirectoryName(target)!);
        DacPackageExtensions.BuildPackage(target, model, new PackageMetadata { Name = Path.GetFileNameWithoutExtension(target) });
        myOutput($"backend: built {target}");
      }
      catch (Exception e)
      {
        myOutput($"backend: build failed: {e.Message}");
        status = RdBuildStatus.Failed;
      }
    }
    On(BackendScheduler, () => Fire(session.Completed, status));
  }

  public void Dispose()
  {
    if (myWorker is { HasExited: false }) myWorker.Kill();
    myWorker?.WaitForExit();
    myWorker?.Dispose();
    myLifetime.Terminate();
  }
}

/// <summary>
/// What the IDE's project model gives for a .sqlproj: its files (every .sql file below it for an
/// SDK-style project, its Build items otherwise), its properties with the build output path, and
/// its SQLCMD variables.
/// </summary>
public sealed class SqlProjFile
{
  public string Path { get; private init; }
  public bool IsSdkBased { get; private init; }
  public List<string> Files { get; private init; }
  public Dictionary<string, string> Properties { get; private init; }
  public Dictionary<string, string> Variables { get; private init; }

  public static SqlProjFile Read(string path)
  {
    path = System.IO.Path.GetFullPath(path);
    var folder = System.IO.Path.GetDirectoryName(path)!;
    var xml = XDocument.Load(path).Root!;
    var sdkBased = xml.Attribute("Sdk") != null || xml.Elements().Any(e => e.Name.LocalName == "Sdk");
    var items = xml.Descendants().Where(e => e.Name.LocalName == "Build" && e.Attribute("Include") != null)
      .Select(e => System.IO.Path.GetFullPath(System.IO.Path.Combine(folder, e.Attribute("Include")!.Value.Replace('\\', '/'))));
    var files = sdkBased
      ? Directory.EnumerateFiles(folder, "*.sql", SearchOption.AllDirectories)
        .Where(f => !f.StartsWith(System.IO.Path.Combine(folder, "bin")) && !f.StartsWith(System.IO.Path.Combine(folder, "obj"))).Union(items)
      : items;
    var properties = xml.Elements().Where(e => e.Name.LocalName == "PropertyGroup").SelectMany(g => g.Elements())
      .GroupBy(e => e.Name.LocalName).ToDictionary(g => g.Key, g => g.Last().Value);
    properties.TryAdd("DSP", "Microsoft.Data.Tools.Schema.Sql.Sql160DatabaseSchemaProvider");
    properties.TryAdd("SqlTargetPath", System.IO.Path.Combine(folder, "bin", "Debug", System.IO.Path.GetFileNameWithoutExtension(path) + ".dacpac"));
    var variables = xml.Descendants().Where(e => e.Name.LocalName == "SqlCmdVariable" && e.Attribute("Include") != null)
      .ToDictionary(e => e.Attribute("Include")!.Value, e => e.Elements().FirstOrDefault(d => d.Name.LocalName == "DefaultValue")?.Value ?? "");
    return new SqlProjFile { Path = path, IsSdkBased = sdkBased, Files = files.OrderBy(f => f).ToList(), Properties = properties, Variables = variables };
  }
}
