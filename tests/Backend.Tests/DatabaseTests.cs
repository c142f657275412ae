extern alias SqlProjWorker;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Options;
using JetBrains.Rider.Model;
using Xunit;

public class DatabaseTests
{
  // The IDE's database support has the backend split a connection string into its keys and values
  // (a malformed one fails with the reason) and join keys and values into one, quoting a value that
  // needs it.
  [Fact]
  public void SplitsAndJoinsConnectionStrings()
  {
    var (parsed, malformed, joined) = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, scheduler) =>
    {
      var model = solution.GetDatabaseModel();
      var parse = (IRdCall<string, ParseConnectionStringResult>)model.ParseConnectionString;
      return (ProjectTemplatesTests.Call(scheduler, parse, "Server=db;Database=Shop;User Id=me"), ProjectTemplatesTests.Call(scheduler, parse, "Server"),
        ProjectTemplatesTests.Call(scheduler, (IRdCall<List<RdConnectionStringKeyValuePair>, ConstructConnectionStringResult>)model.ConstructConnectionString,
          new List<RdConnectionStringKeyValuePair> { new("Server", "db"), new("Password", "a;b") }));
    });
    Assert.Equal(new[] { new RdConnectionStringKeyValuePair("server", "db"), new("database", "Shop"), new("user id", "me") }, ((ParseConnectionStringSuccess)parsed).Pairs);
    Assert.StartsWith("Format of the initialization string", ((ParseConnectionStringFailure)malformed).Message);
    Assert.Equal("Server=db;Password=\"a;b\"", ((ConstructConnectionStringSuccess)joined).ConnectionString);
  }

  // The IDE asks for the SQL-project worker; on a machine without the SQL tools (no Visual Studio
  // installation, no location set) the backend tells it that the worker's startup place is not found.
  [Fact]
  public void TellsTheIdeWhenTheSqlProjectWorkersStartupPlaceIsNotFound()
  {
    var result = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, scheduler) =>
    {
      SqlProjWorkerInitializationResult initialized = null;
      scheduler.Queue(() =>
      {
        var model = solution.GetDatabaseModel();
        // In this copy of the model only the backend's side may fire it, so its field is advised.
        var initialize = (ISource<SqlProjWorkerInitializationResult>)typeof(DatabaseModel).GetField("_Initialize", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(model);
        initialize.Advise(JetBrains.Lifetimes.Lifetime.Eternal, value => initialized = value);
        model.StartWorker.Value = true;
      });
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => initialized == null, System.TimeSpan.FromMinutes(1));
      return initialized;
    });
    Assert.Equal(WorkerInitializationFailureReason.StartupPlaceNotFound, ((SqlProjWorkerInitializationFailed)result).Reason);
  }

  // The backend sends a SQL project's references to a CLR project and to an assembly with their SQL
  // owner, visibility and model flags; the older worker reads the same bytes: each reference's path,
  // assembly name and permission set come through and nothing of it is left unread.
  [Fact]
  public void TheSqlProjectWorkerReadsTheClrReferencesTheBackendSends()
  {
    var ctx = new JetBrains.Rd.SerializationCtx(new Serializers());
    var project = new JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdDatabaseProjectToOtherProjectReference("/s/Clr/Clr.csproj");
    var assembly = new JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdDatabaseProjectToAssemblyReference("/s/Lib.dll");
    project.SqlAssemblyName.Value = assembly.SqlAssemblyName.Value = "Clr";
    project.SqlOwnerName.Value = assembly.SqlOwnerName.Value = "dbo";
    project.SqlPermissionSet.Value = "SAFE";
    project.IsModelAware.Value = assembly.GenerateSqlClrDdl.Value = true;
    using var cookie = JetBrains.Serialization.UnsafeWriter.NewThreadLocalWriter();
    JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdDatabaseProjectToOtherProjectReference.Write(ctx, cookie.Writer, project);
    JetBrains.Rider.Model.BackendToSqlProjWorkerModel.RdDatabaseProjectToAssemblyReference.Write(ctx, cookie.Writer, assembly);
    var bytes = cookie.CloneData();
    var reader = new JetBrains.Serialization.UnsafeReader(bytes);
    var readProject = SqlProjWorker::Rider.SqlProj.Worker.Models.RdDatabaseProjectToOtherProjectReference.Read(ctx, reader);
    var readAssembly = SqlProjWorker::Rider.SqlProj.Worker.Models.RdDatabaseProjectToAssemblyReference.Read(ctx, reader);
    Assert.Equal(("/s/Clr/Clr.csproj", "Clr", "SAFE"), (readProject.Path, readProject.SqlAssemblyName.Value, readProject.SqlPermissionSet.Value));
    Assert.Equal(("/s/Lib.dll", "Clr", bytes.Length), (readAssembly.Path, readAssembly.SqlAssemblyName.Value, reader.Position));
  }

  // A solution folder with a SQL project whose view does not parse and which references a CLR
  // project, opened with the SQL tools' location set: the backend starts the older SQL-project worker
  // (built beside it) on those tools, tells the IDE the worker's port, hands the worker the project
  // with its reference, and the worker reports the project's problem to the IDE's side over its
  // frontend model.
  [Fact]
  public void TheSqlProjectWorkerReportsTheProblemsOfTheSolutionsSqlProject()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var script = Path.Combine(folder, "Broken.sql");
    File.WriteAllText(script, "CREATE VIEW [dbo].[Broken] AS SELEC 1");
    File.WriteAllText(Path.Combine(folder, "Db.sqlproj"), @"<Project xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">
  <PropertyGroup><Name>Db</Name><DSP>Microsoft.Data.Tools.Schema.Sql.Sql160DatabaseSchemaProvider</DSP></PropertyGroup>
  <ItemGroup><Build Include=""Broken.sql"" /></ItemGroup>
  <ItemGroup><ProjectReference Include=""Clr/Clr.csproj""><SqlOwnerName>dbo</SqlOwnerName><IsModelAware>True</IsModelAware><GenerateSqlClrDdl>True</GenerateSqlClrDdl></ProjectReference></ItemGroup>
</Project>");
    Directory.CreateDirectory(Path.Combine(folder, "Clr"));
    File.WriteAllText(Path.Combine(folder, "Clr", "Clr.csproj"), @"<Project Sdk=""Microsoft.NET.Sdk""><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var tools = typeof(DatabaseTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(x => x.Key == "SqlToolsFolder").Value;
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    SqlProjWorkerInitializationResult initialized = null;
    solutionModel.Solutions.View(lifetime, (solutionLifetime, _, solution) =>
      ((ISource<SqlProjWorkerInitializationResult>)typeof(DatabaseModel).GetField("_Initialize", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(solution.GetDatabaseModel()))
        .Advise(solutionLifetime, value => initialized = value));
    // This thread is the backend's main thread here: as in the host's process, no context of the test
    // runner's takes its awaits elsewhere. The tools' location is written as the product's default,
    // which the user's settings file does not keep.
    System.Threading.SynchronizationContext.SetSynchronizationContext(null);
    BackendTests.OpenInProcess(lifetime, folder, wire.Port, container => container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ProductDefaults)
      .SetValue((SqlProjSettings s) => s.SsdtLocation, new SsdtLocation { PrimaryPath = tools, SecondaryPaths = new List<string>() }));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => initialized == null, System.TimeSpan.FromMinutes(1));
    var port = Assert.IsType<SqlProjWorkerInitializationSuccess>(initialized).SsdtWorkerPortForFrontend;

    var frontendWire = new SocketWire.Client(lifetime, scheduler, port, "Test IDE frontend");
    var frontendProtocol = new Protocol("Test IDE frontend", new Serializers(), new Identities(IdKind.Client), scheduler, frontendWire, lifetime);
    var problems = new List<SqlProjWorker::JetBrains.Rider.Model.RdSqlProjWorkerProblem>();
    scheduler.Queue(() => new SqlProjWorker::JetBrains.Rider.Model.SqlProjWorkerToFrontendModel(lifetime, frontendProtocol).Problems
      .View(lifetime, (problemLifetime, _, problem) =>
      {
        lock (problems) problems.Add(problem);
        problemLifetime.OnTermination(() => { lock (problems) problems.Remove(problem); });
      }));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => problems.Count == 0), System.TimeSpan.FromMinutes(2));
    var problem = Assert.IsType<SqlProjWorker::JetBrains.Rider.Model.RdSqlProjectProblem>(Assert.Single(scheduler.OnIde(() => problems.ToList())));
    Assert.Equal((script, 46010, 1), (problem.Document, problem.ErrorCode, problem.Line));
  }
}
