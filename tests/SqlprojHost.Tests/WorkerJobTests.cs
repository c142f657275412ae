extern alias worker;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;
using worker::JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using worker::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Xunit;

// The test plays the IDE's frontend: it listens for the backend, which its host starts with a
// solution folder that holds a SQL project, and for the SQL-project worker, which it starts when
// the backend asks for it, as the IDE does.
public sealed class WorkerJobTests : IDisposable
{
  private static readonly string HostDll = Path.Combine(AppContext.BaseDirectory, "BackendHost.dll");
  private static readonly string WorkerDll = typeof(SqlProjWorkerToFrontendModel).Assembly.Location;
  private readonly LifetimeDefinition myLifetime = Lifetime.Define();
  private readonly List<Process> myProcesses = new();

  public void Dispose()
  {
    myLifetime.Terminate();
    foreach (var process in myProcesses)
    {
      if (!process.WaitForExit(30_000)) process.Kill(true);
      process.Dispose();
    }
  }

  private static void Eventually(Func<bool> condition, string what) =>
    Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromMinutes(2)), what);

  // The backend finds the SQL project of the solution folder and asks for the worker; once it has
  // the worker's port it connects and hands the project over, and the worker reports its
  // problems: a procedure of the sample reads a table that the project does not define.
  [Fact]
  public void HandsTheSolutionsSqlProjectToTheWorker()
  {
    var lifetime = myLifetime.Lifetime;
    var (model, scheduler, folder) = StartBackend(lifetime);

    var (frontend, backendPort) = StartWorker(lifetime);
    var connection = new RdSqlProjWorkerConnection(backendPort);
    scheduler.Queue(() => ((IViewableProperty<RdSqlProjWorkerConnection>)model.WorkerConnection).Value = connection);
    Eventually(() => connection.ConnectionEstablished.HasValue && connection.ConnectionEstablished.Value, "the backend did not connect to the worker");

    Eventually(() => frontend.Projects.ToList().Any(p => p.ProjectFilePath == Path.Combine(folder, "Sample.sqlproj")), "the worker has not the project");
    Eventually(() => frontend.Problems.ToList().Any(p => p.Text.Contains("[dbo].[ListInvoices]") && p.Text.Contains("[dbo].[Invoices]")),
      "the worker reported no problem of the project's procedure");
  }

  // The test plays the worker too: a build of a project that the solution does not hold ends as
  // failed, and the worker does not wait for it.
  [Fact]
  public void FailsTheBuildOfAProjectThatIsNotLoaded()
  {
    var lifetime = myLifetime.Lifetime;
    var (model, scheduler, _) = StartBackend(lifetime);
    var workerScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test worker");
    var wire = new SocketWire.Server(lifetime, workerScheduler, null, "Test worker");
    var protocol = new Protocol("Test worker", new Serializers(), new Identities(IdKind.Server), workerScheduler, wire, lifetime);
    SqlProjWorkerToBackendModel backend = null;
    workerScheduler.Queue(() => backend = new SqlProjWorkerToBackendModel(lifetime, protocol));
    var connection = new RdSqlProjWorkerConnection(wire.Port);
    scheduler.Queue(() => ((IViewableProperty<RdSqlProjWorkerConnection>)model.WorkerConnection).Value = connection);
    Eventually(() => connection.ConnectionEstablished.HasValue && connection.ConnectionEstablished.Value, "the backend did not connect to the worker");

    RdBuildStatus? status = null;
    workerScheduler.Queue(() =>
    {
      var session = new RdBuildProjectsSession([Guid.NewGuid()]);
      session.Completed.Advise(lifetime, result => status = result);
      backend.BuildProjectsSessions.Add(session);
    });
    Eventually(() => status == RdBuildStatus.Failed, "the build was not completed as failed");
  }

  /// <summary>Starts the backend on a copy of the sample, as the IDE does; returns its model, the test IDE's scheduler and the solution folder.</summary>
  private (IdeaToRiderModel, IScheduler, string) StartBackend(Lifetime lifetime)
  {
    var sample = Path.Combine(AppContext.BaseDirectory, "Sample");
    var folder = Directory.CreateTempSubdirectory("sqlproj-solution-").FullName;
    foreach (var file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
    {
      var target = Path.Combine(folder, Path.GetRelativePath(sample, file));
      Directory.CreateDirectory(Path.GetDirectoryName(target)!);
      File.Copy(file, target);
    }

    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    IdeaToRiderModel model = null;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => model = solution.GetIdeaToRiderModel());
    myProcesses.Add(Process.Start("dotnet", new[] { HostDll, "/Port=" + wire.Port, folder })!);
    lifetime.OnTermination(() => shellModel.ShutdownRequest.Value = true);

    Eventually(() => model != null && model.StartWorker.Value, "the backend did not ask for the worker");
    return (model, scheduler, folder);
  }

  /// <summary>Starts the worker as the IDE's frontend does; returns the frontend's model and the port the worker opened for the backend.</summary>
  private (SqlProjWorkerToFrontendModel, int) StartWorker(Lifetime lifetime)
  {
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE frontend of the worker");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE frontend of the worker");
    var protocol = new Protocol("Test IDE frontend of the worker", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
    SqlProjWorkerToFrontendModel frontend = null;
    var backendPort = 0;
    scheduler.Queue(() =>
    {
      frontend = new SqlProjWorkerToFrontendModel(lifetime, protocol);
      // In this copy of the model only the worker's side may fire it, so its field is advised.
      var startStatus = (ISource<RdSqlProjWorkerStartStatus>)typeof(SqlProjWorkerToFrontendModel)
        .GetField("_StartStatus", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(frontend);
      startStatus!.Advise(lifetime, status => backendPort = (status as RdSqlProjWorkerStartStatusSuccess)?.SqlProjWorkerPortForBackend ?? -1);
    });
    myProcesses.Add(Process.Start("dotnet", new[] { WorkerDll, wire.Port.ToString(), Environment.ProcessId.ToString() })!);
    Eventually(() => backendPort != 0, "the worker did not start");
    Assert.True(backendPort > 0, "the worker failed to start");
    return (frontend, backendPort);
  }
}
