// The IDE's side of the older SQL-project worker, for the example and its tests: a backend that
// starts the worker and owns the projects, and a frontend that connects to the worker for problems
// and schema comparisons. The worker's model classes expose the worker's side of each signal and
// call; the IDE's side of one is reached through its field, as the IDE's own model classes would
// expose it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Rider.SqlProj.Worker.Models;

/// <summary>
/// Drives the worker over two rd protocols that share one dedicated scheduler thread. The backend
/// model is served on a listening socket before the worker starts, and the frontend model connects
/// to the port the worker reports in its start status. Callers go in order from their own thread:
/// Start, LoadProject per project, WaitForProblems, Compare, UpdateTarget, then Dispose. Changes to
/// rd objects are queued onto the scheduler through OnScheduler, while the caller's thread polls
/// for answers with WaitFor.
/// </summary>
public sealed class WorkerIde : IDisposable
{
  /// <summary>
  /// Bounds every wait here: polling in WaitFor and WaitForProblems, queued work in OnScheduler,
  /// and both timeouts of synchronous calls.
  /// </summary>
  private static readonly TimeSpan ourTimeout = TimeSpan.FromMinutes(2);

  private readonly LifetimeDefinition myLifetimeDefinition = new();
  private readonly SingleThreadScheduler myScheduler;
  private readonly SocketWire.Server myBackendWire;
  private readonly SqlProjWorkerToBackendModel myBackend;
  private readonly string myWorkerDll;
  private readonly string myToolsFolder;
  private readonly Dictionary<Guid, string> myProjectNames = new();
  private SqlProjWorkerToFrontendModel myFrontend;
  private Process myWorker;
  /// <summary>
  /// Written by signal handlers on the scheduler thread and read by the polling caller thread,
  /// hence volatile; null until the worker sends its status.
  /// </summary>
  private volatile RdSqlProjWorkerStartStatus myStatus;
  /// <summary>
  /// Holds the Ready signal's bool boxed, so that null means not yet received and WaitFor, which
  /// needs a reference type, can wait on it; a received false ends that wait but leaves IsReady
  /// false.
  /// </summary>
  private volatile object myReady;
  private int mySessionIds;

  public WorkerIde(string workerDll, string toolsFolder)
  {
    myWorkerDll = Path.GetFullPath(workerDll);
    myToolsFolder = toolsFolder;
    var lifetime = myLifetimeDefinition.Lifetime;
    myScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    myBackendWire = new SocketWire.Server(lifetime, myScheduler, null, "IDE backend");
    var protocol = new Protocol("IDE backend", new Serializers(), new Identities(IdKind.Server), myScheduler, myBackendWire, lifetime);
    myBackend = new SqlProjWorkerToBackendModel(lifetime, protocol);
    // Advised before the worker exists, so its first status and readiness signals cannot arrive
    // unobserved.
    Field<RdSignal<RdSqlProjWorkerStartStatus>>(myBackend, "StartStatus").Advise(lifetime, status => myStatus = status);
    Field<RdSignal<bool>>(myBackend, "Ready").Advise(lifetime, ready => myReady = ready);
  }

  public Lifetime Lifetime => myLifetimeDefinition.Lifetime;

  public bool IsReady => myReady is true;

  /// <summary>Starts the worker and waits for its start status; on success connects the frontend and waits until it is ready.</summary>
  public RdSqlProjWorkerStartStatus Start()
  {
    myWorker = Process.Start(new ProcessStartInfo("dotnet",
      new[] { myWorkerDll, $"--frontend-port={myBackendWire.Port}", $"--parent-pid={Environment.ProcessId}", $"--ssdt-paths={myToolsFolder}" })
    {
      RedirectStandardOutput = true,
      RedirectStandardError = true
    });
    myWorker.OutputDataReceived += (_, e) => { if (e.Data != null) WorkerOutput.Add(e.Data); };
    myWorker.ErrorDataReceived += (_, e) => { if (e.Data != null) WorkerOutput.Add(e.Data); };
    myWorker.BeginOutputReadLine();
    myWorker.BeginErrorReadLine();

    // A status other than success is returned without connecting the frontend, leaving IsReady
    // false.
    var status = WaitFor(() => myStatus, "the worker's start status");
    if (status is RdSqlProjWorkerStartStatusSuccess success)
    {
      var wire = new SocketWire.Client(Lifetime, myScheduler, success.SsdtWorkerPortForFrontend, "IDE frontend");
      var protocol = new Protocol("IDE frontend", new Serializers(), new Identities(IdKind.Client), myScheduler, wire, Lifetime);
      // Created on the scheduler thread, like every other change to rd state in this class.
      myFrontend = OnScheduler(() => new SqlProjWorkerToFrontendModel(Lifetime, protocol));
      Field<RdSignal<string>>(myFrontend, "Error").Advise(Lifetime, error => WorkerOutput.Add("error reported to the frontend: " + error));
      // Start returns only after Ready arrives; a worker that never sends it makes WaitFor throw.
      WaitFor(() => myReady, "the worker to be ready");
    }
    return status;
  }

  /// <summary>What the worker printed, for diagnostics.</summary>
  public List<string> WorkerOutput { get; } = new();

  /// <summary>Hands a SQL project (a folder with one .sqlproj) to the worker, as the IDE's backend does, and waits until it is loaded.</summary>
  public RdSqlProject LoadProject(string projectFolder)
  {
    // Single throws unless the folder holds exactly one .sqlproj.
    var projectFile = Directory.GetFiles(Path.GetFullPath(projectFolder), "*.sqlproj").Single();
    var document = XDocument.Load(projectFile);
    var project = new RdSqlProject(projectFile);
    var guid = Guid.NewGuid();
    myProjectNames[guid] = Path.GetFileNameWithoutExtension(projectFile);
    OnScheduler(() =>
    {
      // Every child of every PropertyGroup becomes a property keyed by its local name; a name
      // repeated later in the file overwrites the earlier one.
      foreach (var property in document.Root!.Elements().Where(x => x.Name.LocalName == "PropertyGroup").SelectMany(x => x.Elements()))
        project.Properties[property.Name.LocalName] = new RdSqlProjectProperty(property.Name.LocalName, property.Value);
      foreach (var file in ScriptsOf(document, projectFile))
        project.Files[file] = new RdSqlProjectFile(RdSqlProjectFileType.Script, file, null);
      // Update sessions the worker opens on this project are applied to disk by ApplyChanges; a
      // null session value is ignored.
      project.UpdateSession.Advise(Lifetime, session =>
      {
        if (session != null) ApplyChanges(projectFile, session);
      });
      // Properties, files and the update handler are in place before the project is published in
      // Projects and Initialized fires, so the worker sees it complete.
      myBackend.Projects[guid] = project;
      Field<RdSignal<Unit>>(project, "Initialized").Fire(Unit.Instance);
      return 0;
    });
    WaitFor(() => myFrontend.LoadedProjects.Contains(guid) ? project : null, $"project {projectFile} to load");
    return project;
  }

  /// <summary>The problems the worker reports on the project, once they stopped changing.</summary>
  public List<RdSqlProjProblem> WaitForProblems(RdSqlProject project)
  {
    // -1 makes the first read count as a change, starting the stability clock.
    var last = -1;
    var stableSince = Stopwatch.StartNew();
    var started = Stopwatch.StartNew();
    while (started.Elapsed < ourTimeout)
    {
      var count = OnScheduler(() => project.Problems.Count);
      // A count unchanged for over three seconds ends the wait: counts 0, 4, 4 read at 0 s, 1 s
      // and 1.1 s return at about 4 s. After two minutes the current list is returned without an
      // error.
      if (count != last)
      {
        last = count;
        stableSince.Restart();
      }
      else if (stableSince.Elapsed > TimeSpan.FromSeconds(3)) break;
      Thread.Sleep(100);
    }
    return OnScheduler(() => project.Problems.ToList());
  }

  public sealed class Comparison
  {
    public RdSchemaCompareSession Session;
    public RdComparisonResult Result;
    /// <summary>
    /// Node id to node and parent id, kept current by the tree's Add, Remove and Clear signals; a
    /// null parent marks a top-level node.
    /// </summary>
    public readonly Dictionary<int, (RdSchemaCompareNode Node, int? Parent)> Nodes = new();
    public List<string> TreeLines = new();
  }

  /// <summary>Compares two loaded projects in a new session, expands the differences and returns them as a tree.</summary>
  public Comparison Compare(RdSqlProject source, RdSqlProject target)
  {
    var comparison = new Comparison();
    var session = new RdSchemaCompareSession(Guid.NewGuid(), null);
    comparison.Session = session;
    // Publishes the session in the frontend's Sessions map under a fresh key, starting at 1, then
    // waits for its initialization result; a failure is thrown with the worker's reason.
    OnScheduler(() => myFrontend.Sessions[Interlocked.Increment(ref mySessionIds)] = session);
    var initialization = WaitFor(() => session.InitializationResult.Value, "the comparison session");
    if (initialization is RdSchemaCompareSessionInitializationFailed failed) throw new InvalidOperationException(failed.Reason);

    var tree = WaitFor(() => session.TreeModel.Value, "the comparison tree");
    var expanded = new HashSet<int>();
    // Handlers go on the tree before participants are set and the comparison runs, so no Add or
    // Expanded signal is missed.
    OnScheduler(() =>
    {
      Field<RdSignal<RdSchemaCompareAddNodeCommand>>(tree, "Add").Advise(Lifetime, add => comparison.Nodes[add.Node.Id] = (add.Node, add.ParentId));
      Field<RdSignal<int>>(tree, "Remove").Advise(Lifetime, id => comparison.Nodes.Remove(id));
      Field<RdSignal<Unit>>(tree, "Clear").Advise(Lifetime, _ => comparison.Nodes.Clear());
      Field<RdSignal<int>>(tree, "Expanded").Advise(Lifetime, id => expanded.Add(id));
      return 0;
    });

    var participants = session.Participants.Value;
    // Each side is named by the guid LoadProject published it under and by its project file name
    // without extension.
    Call(participants.SetSource, new RdSetSchemaCompareParticipantForProjectRequest(ProjectGuid(source), myProjectNames[ProjectGuid(source)]));
    Call(participants.SetTarget, new RdSetSchemaCompareParticipantForProjectRequest(ProjectGuid(target), myProjectNames[ProjectGuid(target)]));

    var compare = new RdCompareSession();
    OnScheduler(() =>
    {
      // Result is advised before the compare session is set, so a result sent at once is still
      // caught.
      Field<RdSignal<RdComparisonResult>>(compare, "Result").Advise(Lifetime, result => comparison.Result = result);
      session.CompareSession.Value = compare;
      return 0;
    });
    WaitFor(() => comparison.Result, "the comparison");

    // Folders come collapsed: expand each one, as a user would, until every node is shown.
    for (var toExpand = NodesToExpand(comparison, expanded); toExpand.Count > 0; toExpand = NodesToExpand(comparison, expanded))
    {
      foreach (var id in toExpand)
      {
        OnScheduler(() => { Field<RdSignal<int>>(tree, "Expand").Fire(id); return 0; });
        // Each Expand is sent alone and awaited until the Expanded signal echoes that id; the set
        // is read on the scheduler, where it is written.
        WaitFor(() => OnScheduler(() => expanded.Contains(id)) ? (object)true : null, $"node {id} to expand");
      }
    }
    comparison.TreeLines = OnScheduler(() => TreeLines(comparison));
    return comparison;
  }

  public sealed class Update
  {
    public RdUpdateTargetResult Result;
    public readonly List<string> AppliedChanges = new();
  }

  /// <summary>
  /// The update in progress, which ApplyChanges fills with what it applied; a session arriving
  /// before any UpdateTarget is still applied, its descriptions going to a discarded list.
  /// </summary>
  private Update myUpdate;

  /// <summary>Updates the comparison's target project; the changes the worker sends are applied as the IDE applies them.</summary>
  public Update UpdateTarget(Comparison comparison)
  {
    var update = myUpdate = new Update();
    var session = new RdUpdateTargetSession();
    OnScheduler(() =>
    {
      // Advised before the session is set on the comparison, so the result cannot arrive
      // unobserved; UpdateTarget returns once the worker answers.
      Field<RdSignal<RdUpdateTargetResult>>(session, "Result").Advise(Lifetime, result => update.Result = result);
      comparison.Session.UpdateTargetSession.Value = session;
      return 0;
    });
    WaitFor(() => update.Result, "the update of the target");
    return update;
  }

  /// <summary>
  /// What the IDE's backend does with an update session: writes the files, adds new scripts to the
  /// project file and removes deleted ones, sets changed properties, and answers the session.
  /// </summary>
  private void ApplyChanges(string projectFile, RdSqlProjectUpdateSession session)
  {
    var applied = myUpdate?.AppliedChanges ?? new List<string>();
    RdSqlProjectUpdateResult result;
    try
    {
      var document = XDocument.Load(projectFile);
      var ns = document.Root!.Name.Namespace;
      var folder = Path.GetDirectoryName(projectFile)!;
      // New Build items go into the first ItemGroup, or into one appended to the root when the
      // file has none.
      var items = document.Root.Elements(ns + "ItemGroup").FirstOrDefault() ?? new XElement(ns + "ItemGroup");
      if (items.Parent == null) document.Root.Add(items);
      var changes = session.Changes.FilesChanges;
      foreach (var file in changes.FilesToCreate)
      {
        Directory.CreateDirectory(Path.GetDirectoryName(file.Path)!);
        File.WriteAllText(file.Path, file.Content);
        items.Add(new XElement(ns + "Build", new XAttribute("Include", ProjectItem(folder, file.Path))));
        applied.Add($"created {ProjectItem(folder, file.Path)}:{Environment.NewLine}{file.Content.TrimEnd()}");
      }
      foreach (var file in changes.FilesToUpdate)
      {
        File.WriteAllText(file.Path, file.Content);
        applied.Add($"updated {ProjectItem(folder, file.Path)}:{Environment.NewLine}{file.Content.TrimEnd()}");
      }
      foreach (var file in changes.FilesToDelete)
      {
        File.Delete(file.Path);
        var relative = ProjectItem(folder, file.Path);
        // Removes every Build item, in any group, whose Include equals the deleted file's
        // project-relative path, such as Tables\T.sql.
        document.Descendants(ns + "Build").Where(x => (string)x.Attribute("Include") == relative).Remove();
        applied.Add($"deleted {relative}");
      }
      foreach (var set in session.Changes.PropertiesChanges)
      {
        var group = document.Root.Elements(ns + "PropertyGroup").First();
        // Properties are set in the first PropertyGroup only; a null value removes the element,
        // and a project without a PropertyGroup makes First throw, which becomes a failure.
        group.SetElementValue(ns + set.Property.Name, set.Property.Value);
        applied.Add($"set {set.Property.Name} = {set.Property.Value}");
      }
      // The project file is saved only after all changes succeed; files already written or deleted
      // before an exception stay as they are.
      document.Save(projectFile);
      result = new RdSqlProjectUpdateSuccess();
    }
    catch (Exception e)
    {
      // Every exception becomes a failure with its message, so the session is answered either way.
      result = new RdSqlProjectUpdateFailure(e.Message);
    }
    Field<RdSignal<RdSqlProjectUpdateResult>>(session, "Result").Fire(result);
  }

  /// <summary>A file as a project item names it: relative to the project, with backslashes.</summary>
  private static string ProjectItem(string projectFolder, string file) => Path.GetRelativePath(projectFolder, file).Replace('/', '\\');

  /// <summary>
  /// Looks the project up by reference, not by value; Single throws for a project that is not in
  /// Projects.
  /// </summary>
  private Guid ProjectGuid(RdSqlProject project) => OnScheduler(() => myBackend.Projects.Single(x => ReferenceEquals(x.Value, project)).Key);

  private static List<string> ScriptsOf(XDocument document, string projectFile)
  {
    var folder = Path.GetDirectoryName(projectFile)!;
    var builds = document.Descendants().Where(x => x.Name.LocalName == "Build").Select(x => (string)x.Attribute("Include")).ToList();
    // Build items get the platform's separator, so Tables\T.sql becomes folder/Tables/T.sql on
    // Linux; a project with no Build items takes every .sql file under its folder instead.
    var files = builds.Count > 0
      ? builds.Select(x => Path.Combine(folder, x.Replace('\\', Path.DirectorySeparatorChar)))
      : Directory.GetFiles(folder, "*.sql", SearchOption.AllDirectories);
    return files.Select(Path.GetFullPath).ToList();
  }

  /// <summary>The root, the folders and the changed elements: what a user opens to see the differences.</summary>
  private static List<int> NodesToExpand(Comparison comparison, HashSet<int> expanded) =>
    comparison.Nodes.Values
      .Where(x => x.Node.Children && !expanded.Contains(x.Node.Id))
      .Where(x => x.Node is RdSchemaCompareRoot or RdSchemaCompareFolder || x.Node is RdSchemaCompareElement { UpdateType: RdSchemaCompareUpdateType.Change })
      .Select(x => x.Node.Id).ToList();

  private static List<string> TreeLines(Comparison comparison)
  {
    var lines = new List<string>();
    void Print(int? parent, int depth)
    {
      // Depth-first from the parentless nodes, siblings in id order, two spaces per level: a root,
      // its folder and an element in it print at 0, 2 and 4 spaces.
      foreach (var (node, _) in comparison.Nodes.Values.Where(x => x.Parent == parent).OrderBy(x => x.Node.Id))
      {
        lines.Add(new string(' ', depth * 2) + Describe(node));
        Print(node.Id, depth + 1);
      }
    }
    Print(null, 0);
    return lines;
  }

  private static string Describe(RdSchemaCompareNode node) => node switch
  {
    RdSchemaCompareRoot root => $"[root] {root.Name}",
    RdSchemaCompareFolder folder => $"{folder.Name} ({folder.UpdateType})",
    RdSchemaCompareElement element => $"{element.ObjectType} {element.Names.Source ?? "-"} -> {element.Names.Target ?? "-"} ({element.UpdateType}, {element.InclusionState})",
    RdSchemaCompareProperty property => $"property {property.Names.Source ?? "-"} -> {property.Names.Target ?? "-"} ({property.UpdateType})",
    _ => node.ToString()
  };

  /// <summary>
  /// The endpoint of the worker's model is cast to its calling side and called synchronously, both
  /// rd timeouts set to two minutes.
  /// </summary>
  private TRes Call<TReq, TRes>(IRdEndpoint<TReq, TRes> endpoint, TReq request) =>
    ((IRdCall<TReq, TRes>)endpoint).Sync(request, new RpcTimeouts(ourTimeout, ourTimeout));

  public T OnScheduler<T>(Func<T> action)
  {
    // Runs inline when already on the scheduler, since queuing and then waiting there would block
    // the very thread that must run the work.
    if (myScheduler.IsActive) return action();
    T result = default;
    Exception error = null;
    using var done = new ManualResetEventSlim();
    myScheduler.Queue(() =>
    {
      try { result = action(); }
      catch (Exception e) { error = e; }
      finally { done.Set(); }
    });
    done.Wait(ourTimeout);
    // An exception thrown by the work on the scheduler reaches the caller as the inner exception
    // of this one.
    if (error != null) throw new InvalidOperationException("The IDE's scheduler failed", error);
    return result;
  }

  private T WaitFor<T>(Func<T> value, string what) where T : class
  {
    var started = Stopwatch.StartNew();
    Stopwatch ended = null;
    while (started.Elapsed < ourTimeout)
    {
      var current = value();
      if (current != null) return current;
      // What the worker sent just before it ended may still be on its way.
      if (myWorker is { HasExited: true }) ended ??= Stopwatch.StartNew();
      // A worker found exited at 10 s leaves the wait until about 15 s to deliver; then it throws
      // with all worker output attached.
      if (ended?.Elapsed > TimeSpan.FromSeconds(5)) throw new InvalidOperationException($"The worker ended while waiting for {what}:{Environment.NewLine}{string.Join(Environment.NewLine, WorkerOutput)}");
      Thread.Sleep(50);
    }
    throw new TimeoutException($"Timed out waiting for {what}:{Environment.NewLine}{string.Join(Environment.NewLine, WorkerOutput)}");
  }

  /// <summary>
  /// For a name such as Ready it reads the private field _Ready; a missing field makes the GetValue
  /// call throw NullReferenceException.
  /// </summary>
  private static T Field<T>(object owner, string name) =>
    (T)owner.GetType().GetField("_" + name, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(owner);

  public void Dispose()
  {
    if (myWorker is { HasExited: false })
    {
      // Kills the worker with its child processes and waits, then ends the lifetime, which stops
      // the scheduler and closes both wires.
      myWorker.Kill(true);
      myWorker.WaitForExit();
    }
    myLifetimeDefinition.Terminate();
  }
}
