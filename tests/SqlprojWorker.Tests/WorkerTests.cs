/*
 * Drives the worker process end to end through WorkerIde, which starts it and plays both its
 * frontend and its backend protocol sides. The tests cover project loading, problem reporting,
 * publishing, publish profiles, schema comparison and import from a database. Each test gets a
 * fresh worker and a fresh temporary folder, where projects are written as a .sqlproj plus SQL
 * scripts. Protocol objects are touched only on the scheduler that owns them, through myIde.On,
 * and later results are awaited with Eventually or WorkerIde.WaitFor. Sessions keep one order: add
 * the session to the frontend model, wait for its initialization result, then call its endpoints.
 * Every database step targets a server that is not there and is expected to fail with a named
 * pipes error.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.SqlServer.Dac;
using Microsoft.SqlServer.Dac.Model;
using Xunit;
using Xunit.Abstractions;
using Backend = JetBrains.Rider.Sqlproj.Worker.Backend.Generated;

// Each test starts the worker as the IDE does (the example under stubs/ plays the IDE) and runs
// one of its jobs over the protocol, on small SQL projects written here.
public sealed class WorkerTests : IDisposable
{
  /// <summary>
  /// The np: prefix makes the client use named pipes, which is the error text the tests look for;
  /// the password lets tests check that it stays out of profiles and displayed connection strings.
  /// </summary>
  private const string Unreachable = "Server=np:localhost;Database=Shop;User ID=sa;Password=secret";
  /// <summary>
  /// xUnit creates one instance per test, so each test has its own folder, which Dispose deletes
  /// recursively.
  /// </summary>
  private readonly string myFolder = Directory.CreateTempSubdirectory("sqlproj-worker-").FullName;
  private readonly WorkerIde myIde;

  public WorkerTests(ITestOutputHelper output)
  {
    // Writing to the xUnit output helper after its test has ended throws
    // InvalidOperationException; swallowing it keeps late worker output from failing a run.
    myIde = WorkerIde.Start(line => { try { output.WriteLine(line); } catch (InvalidOperationException) { } });
  }

  public void Dispose()
  {
    myIde.Dispose();
    Directory.Delete(myFolder, true);
  }

  /// <summary>
  /// The first version of a small schema: two tables, a view joining them and a procedure, keyed by
  /// path relative to the project folder.
  /// </summary>
  private static readonly Dictionary<string, string> ourVersion1 = new()
  {
    ["Tables/Customers.sql"] = "CREATE TABLE [dbo].[Customers] ([Id] INT NOT NULL PRIMARY KEY, [Name] NVARCHAR(100) NOT NULL)",
    ["Tables/Orders.sql"] = "CREATE TABLE [dbo].[Orders] ([Id] INT NOT NULL PRIMARY KEY, [CustomerId] INT NOT NULL, [Total] DECIMAL(10, 2) NOT NULL)",
    ["Views/CustomerOrders.sql"] = "CREATE VIEW [dbo].[CustomerOrders] AS SELECT c.[Name], o.[Total] FROM [dbo].[Customers] c JOIN [dbo].[Orders] o ON o.[CustomerId] = c.[Id]",
    ["Procedures/ListOrders.sql"] = "CREATE PROCEDURE [dbo].[ListOrders] AS SELECT [Id], [Total] FROM [dbo].[Orders]",
  };

  /// <summary>
  /// Copies version 1 and replaces only Customers, adding a nullable Email column, so comparing the
  /// two versions finds exactly one changed object.
  /// </summary>
  private static Dictionary<string, string> Version2() => new(ourVersion1)
  {
    ["Tables/Customers.sql"] = "CREATE TABLE [dbo].[Customers] ([Id] INT NOT NULL PRIMARY KEY, [Name] NVARCHAR(100) NOT NULL, [Email] NVARCHAR(200) NULL)",
  };

  /// <summary>
  /// The SDK-style project names no scripts and takes the .sql files under its folder; its single
  /// SqlCmd variable Stage, with default Test, is what the publish tests read back.
  /// </summary>
  private string WriteProject(string name, Dictionary<string, string> files)
  {
    var folder = Path.Combine(myFolder, name);
    foreach (var (path, text) in files)
    {
      // Creates subfolders such as Tables and Views before a script is written into them.
      Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, path))!);
      File.WriteAllText(Path.Combine(folder, path), text);
    }
    var project = Path.Combine(folder, "Shop.sqlproj");
    File.WriteAllText(project, """
      <Project Sdk="Microsoft.Build.Sql/0.1.3-preview">
        <PropertyGroup><DSP>Microsoft.Data.Tools.Schema.Sql.Sql160DatabaseSchemaProvider</DSP></PropertyGroup>
        <ItemGroup><SqlCmdVariable Include="Stage"><DefaultValue>Test</DefaultValue></SqlCmdVariable></ItemGroup>
      </Project>
      """);
    return project;
  }

  /// <summary>
  /// Polls for up to one minute; the message names what never happened.
  /// </summary>
  private static void Eventually(Func<bool> condition, string what) =>
    Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromMinutes(1)), what);

  /// <summary>
  /// Reads the frontend model on its own scheduler and copies the items into a list, so they can be
  /// inspected on the test thread.
  /// </summary>
  private List<T> Frontend<T>(Func<SqlProjWorkerToFrontendModel, IEnumerable<T>> items) =>
    myIde.On(myIde.FrontendScheduler, () => items(myIde.Frontend).ToList());

  /// <summary>
  /// LoadProject only asks; the project counts as loaded once a project with the same guid appears
  /// in the frontend's Projects.
  /// </summary>
  private Guid Load(string project)
  {
    var guid = myIde.LoadProject(project);
    Eventually(() => Frontend(m => m.Projects).Any(p => p.Guid == guid), "the project was loaded");
    return guid;
  }

  /// <summary>
  /// The session starts only once it is added to the frontend's PublishSessions, and success is
  /// required before any of its endpoints are used.
  /// </summary>
  private RdPublishSession OpenPublishSession(string project)
  {
    var session = new RdPublishSession(project);
    myIde.On(myIde.FrontendScheduler, () => myIde.Frontend.PublishSessions.Add(session));
    Assert.IsType<RdSessionInitializationSuccess>(WorkerIde.WaitFor(session.InitializationResult));
    return session;
  }

  /// <summary>
  /// Targets database Shop on the unreachable server, keeps the project's variables, turns on
  /// DropObjectsNotInSource and includes the Users object type; the profile test reads these
  /// choices back.
  /// </summary>
  private static RdPublishParameters Parameters(RdPublishSession session) =>
    new(Unreachable, "Shop", WorkerIde.WaitFor(session.VariablesInProject), new RdPublishSelectedOptions(new List<string> { "DropObjectsNotInSource" }, new List<string> { "Users" }));

  /// <summary>
  /// Given a .scmp path, the session starts from that saved comparison; without one it starts
  /// empty.
  /// </summary>
  private (RdSchemaCompareSession Session, List<RdSchemaCompareNode> Nodes) OpenCompareSession(string scmp = null)
  {
    var session = new RdSchemaCompareSession(Guid.NewGuid(), scmp);
    myIde.On(myIde.FrontendScheduler, () => myIde.Frontend.SchemaCompareSessions.Add(session));
    Assert.IsType<RdSessionInitializationSuccess>(WorkerIde.WaitFor(session.InitializationResult));
    var nodes = new List<RdSchemaCompareNode>();
    // Tree nodes arrive as "_Add" commands on the protocol thread while the compare runs; they are
    // gathered under a lock into a list that the test reads later, and the subscription never
    // ends.
    WorkerIde.Incoming<RdSchemaCompareAddNodeCommand>(WorkerIde.WaitFor(session.TreeModel), "_Add").Advise(JetBrains.Lifetimes.Lifetime.Eternal, c => { lock (nodes) nodes.Add(c.Node); });
    return (session, nodes);
  }

  /// <summary>
  /// Assigning a new compare session to the property on the frontend scheduler binds it, and its
  /// Compare call then blocks for the worker's boolean answer.
  /// </summary>
  private bool Compare(RdSchemaCompareSession session)
  {
    var compare = new RdCompareSession();
    myIde.On(myIde.FrontendScheduler, () => ((IViewableProperty<RdCompareSession>)session.CompareSession).Value = compare);
    return myIde.Call(compare.Compare, null);
  }

  [Fact]
  public void LoadsAndSyncsAProjectReportingItsProblems()
  {
    var broken = "CREATE TABLE [dbo].[Broken] ([Id] INT NOT NULL PRIMARY KEY,, )";
    var project = WriteProject("Shop", new Dictionary<string, string>(ourVersion1) { ["Tables/Broken.sql"] = broken });
    var brokenPath = Path.Combine(myFolder, "Shop", "Tables", "Broken.sql");
    var guid = myIde.LoadProject(project);

    Eventually(() => Frontend(m => m.Problems).Any(p => p.Document == brokenPath), "the broken script's problem reached the frontend");
    var problem = Frontend(m => m.Problems).Single(p => p.Document == brokenPath);
    Assert.Equal(RdSqlProjWorkerProblemSeverity.Error, problem.Severity);
    Assert.Equal(1, problem.Line);
    // The backend side's project is looked up by the guid that LoadProject returned.
    var rdProject = myIde.On(myIde.BackendScheduler, () => myIde.Backend.LoadedProjects[guid]);
    // Problems go to both sides: the frontend list and the backend project's own list, each with
    // the full path.
    Eventually(() => myIde.On(myIde.BackendScheduler, () => rdProject.Problems.OfType<Backend.RdSqlProjDocumentProblem>().Any(p => p.Path == brokenPath)), "and the backend's");
    var loaded = Assert.IsType<RdLoadedSqlProject>(Frontend(m => m.Projects).Single());
    Eventually(() => loaded.TargetPlatform.Value == RdTargetPlatform.SqlServer, "the frontend knows the target platform");

    // An edit in the editor that mends the script takes the problem away.
    myIde.On(myIde.BackendScheduler, () => WorkerIde.Fire(rdProject.DocumentChange, new Backend.RdDocumentChange(brokenPath, "CREATE TABLE [dbo].[Broken] ([Id] INT NOT NULL PRIMARY KEY)")));
    // The message lists any remaining problems, so a failure shows what the worker still reports.
    Eventually(() => !Frontend(m => m.Problems).Any(), "the mended script has no problem: " + string.Join("; ", Frontend(m => m.Problems)));
  }

  // Each project's backend list holds only the problems of its own scripts.
  [Fact]
  public void ReportsEachProjectsProblemsToTheBackendOnlyInThatProject()
  {
    var first = myIde.LoadProject(WriteProject("First", new Dictionary<string, string>(ourVersion1) { ["Tables/Broken.sql"] = "CREATE TABLE [dbo].[Broken] ([Id] INT NOT NULL PRIMARY KEY,, )" }));
    var second = myIde.LoadProject(WriteProject("Second", new Dictionary<string, string>(ourVersion1) { ["Tables/Broken.sql"] = "CREATE TABLE [dbo].[Broken] ([Id] INT NOT NULL PRIMARY KEY,, )" }));
    // Reads one project's backend problem paths on the backend scheduler.
    List<string> Paths(Guid guid) => myIde.On(myIde.BackendScheduler, () => myIde.Backend.LoadedProjects[guid].Problems.OfType<Backend.RdSqlProjDocumentProblem>().Select(p => p.Path).ToList());

    // Both projects hold a script with the same relative path, so only the folder prefix shows
    // whether a problem landed in the wrong project.
    Eventually(() => Paths(first).Contains(Path.Combine(myFolder, "First", "Tables", "Broken.sql")) && Paths(second).Contains(Path.Combine(myFolder, "Second", "Tables", "Broken.sql")), "both projects' problems reached the backend");
    Assert.All(Paths(first), p => Assert.StartsWith(Path.Combine(myFolder, "First"), p));
    Assert.All(Paths(second), p => Assert.StartsWith(Path.Combine(myFolder, "Second"), p));
  }

  [Fact]
  public void BuildsTheDacpacThroughTheBackendAndReportsTheUnreachableServerOfTheDeployScript()
  {
    var project = WriteProject("Shop", ourVersion1);
    Load(project);
    var session = OpenPublishSession(project);

    // Generating a script first builds the dacpac into bin/Debug and only then contacts the
    // server, so the build succeeds and the script step fails.
    WorkerIde.Fire(session.GenerateDeployScript, Parameters(session));
    Assert.Equal(RdOperationStatus.Succeeded, myIde.WaitForOperation("Building project Shop").Status);
    Assert.True(File.Exists(Path.Combine(myFolder, "Shop", "bin", "Debug", "Shop.dacpac")));
    // Operations are matched by title; Status is a flags value, so failure is tested with HasFlag.
    var (status, output) = myIde.WaitForOperation("Generating deployment script");
    Assert.True(status.HasFlag(RdOperationStatus.Failed));
    Assert.Contains(output, line => line.StartsWith("Error:") && line.Contains("named pipes"));
  }

  [Fact]
  public void PublishingReportsTheUnreachableServer()
  {
    var project = WriteProject("Shop", ourVersion1);
    Load(project);
    var session = OpenPublishSession(project);

    // A deploy runs inside a publish operation, and both must report failure.
    WorkerIde.Fire(session.Deploy, Parameters(session));
    var deploy = myIde.WaitForOperation("Deploying Shop.dacpac to Shop");
    Assert.True(deploy.Status.HasFlag(RdOperationStatus.Failed));
    Assert.Contains(deploy.Output, line => line.StartsWith("Error:"));
    Assert.True(myIde.WaitForOperation("Publishing Shop to Shop").Status.HasFlag(RdOperationStatus.Failed));
  }

  [Fact]
  public void SavesAndLoadsAPublishProfile()
  {
    var project = WriteProject("Shop", ourVersion1);
    Load(project);
    var session = OpenPublishSession(project);
    // The project file's one SqlCmd variable is offered to the session.
    Assert.Equal("Stage", WorkerIde.WaitFor(session.VariablesInProject).Single().Name);

    var profilePath = Path.Combine(myFolder, "Shop", "Shop.publish.xml");
    // The saved profile has to leave the password out, and the worker adds the file to the
    // project, seen as an applied change for that path.
    myIde.Call(session.SaveAsPublishProfile, new RdSaveAsPublishProfileRequest(profilePath, Parameters(session)));
    Assert.DoesNotContain("secret", File.ReadAllText(profilePath));
    Eventually(() => myIde.AppliedChanges.Contains(profilePath), "the profile was added to the project");

    // Loading the profile back restores the database, the server, the variable's default Test, the
    // chosen option and the chosen object type; an option never chosen reads as false.
    var profile = myIde.Call(session.UsePublishProfile, profilePath);
    Assert.Equal("Shop", profile.TargetDatabase);
    Assert.Equal("np:localhost", profile.TargetConnectionString.Server);
    Assert.Equal("Test", profile.VariablesInProject.Single(v => v.Name == "Stage").Value);
    Assert.True(profile.DefaultOptions.GeneralOptions.Single(o => o.Id == "DropObjectsNotInSource").Value);
    Assert.False(profile.DefaultOptions.GeneralOptions.Single(o => o.Id == "BlockOnPossibleDataLoss").Value);
    Assert.True(profile.DefaultOptions.ObjectTypes.Single(o => o.Id == "Users").Value);
  }

  [Fact]
  public void ComparesTwoVersionsOfAProjectAndUpdatesTheTarget()
  {
    // v2 is the source and v1 the target, so the only difference is the Email column in Customers.
    var source = WriteProject("v2", Version2());
    var target = WriteProject("v1", ourVersion1);
    Load(source);
    Load(target);
    var (session, nodes) = OpenCompareSession();
    var participants = WorkerIde.WaitFor(session.Participants);
    myIde.Call(participants.SetSource, new RdSetSchemaCompareParticipantForProjectRequest(source, "v2"));
    myIde.Call(participants.SetTarget, new RdSetSchemaCompareParticipantForProjectRequest(target, "v1"));

    Assert.True(Compare(session));
    // Single holds because the two versions differ in one table only.
    var customers = (RdSchemaCompareElement)nodes.Single();
    Assert.Equal(RdSchemaCompareUpdateType.Change, customers.UpdateType);
    Assert.Equal("[dbo].[Customers]", customers.ObjectNames.SourceObjectName);
    var scripts = myIde.Call(session.GetScripts, customers.Id);
    Assert.Contains("[Email]", scripts.SourceScript);
    Assert.DoesNotContain("[Email]", scripts.TargetScript);
    var generate = new RdGenerateScriptSession();
    myIde.On(myIde.FrontendScheduler, () => ((IViewableProperty<RdGenerateScriptSession>)session.ScriptGenerationSession).Value = generate);
    // Script generation is refused for a pair of projects, and the refusal comes back as an
    // RdFault saying it is not allowed.
    Assert.Contains("not allowed", Assert.Throws<RdFault>(() => myIde.Call(generate.GenerateDeploymentScript, null)).Message);

    var update = new RdUpdateTargetSession();
    myIde.On(myIde.FrontendScheduler, () => ((IViewableProperty<RdUpdateTargetSession>)session.UpdateTargetSession).Value = update);
    // Updating a project target rewrites its script file in place.
    myIde.Call(update.UpdateTarget, null);
    Assert.Contains("[Email]", File.ReadAllText(Path.Combine(myFolder, "v1", "Tables", "Customers.sql")));
  }

  [Fact]
  public void ComparesTwoDacpacsFromASavedComparison()
  {
    // Builds a dacpac straight from the scripts with the DacFx model API, without a project or the
    // worker.
    string Build(string name, Dictionary<string, string> files)
    {
      using var model = new TSqlModel(SqlServerVersion.Sql160, new TSqlModelOptions());
      // Only the script text goes into the model; the path key is ignored here.
      foreach (var (path, text) in files) model.AddObjects(text);
      var dacpac = Path.Combine(myFolder, name + ".dacpac");
      DacPackageExtensions.BuildPackage(dacpac, model, new PackageMetadata { Name = name });
      return dacpac;
    }
    var (session, _) = OpenCompareSession();
    var participants = WorkerIde.WaitFor(session.Participants);
    myIde.Call(participants.SetSource, new RdSetSchemaCompareParticipantForDacpacRequest(Build("v2", Version2()), "v2"));
    myIde.Call(participants.SetTarget, new RdSetSchemaCompareParticipantForDacpacRequest(Build("v1", ourVersion1), "v1"));
    var scmp = Path.Combine(myFolder, "Shop.scmp");
    // The session with two dacpac sides is saved, then a second session is opened from that file.
    myIde.Call(session.SaveToFile, scmp);

    var (fromFile, nodes) = OpenCompareSession(scmp);
    // Participants and their Source are each awaited, since both arrive after initialization.
    var source = WorkerIde.WaitFor(WorkerIde.WaitFor(fromFile.Participants).Source);
    Assert.Equal(Path.Combine(myFolder, "v2.dacpac"), Assert.IsType<RdSchemaCompareParticipantForDacpac>(source).Path);
    Assert.True(Compare(fromFile));
    Assert.Equal("[dbo].[Customers]", ((RdSchemaCompareElement)nodes.Single()).ObjectNames.SourceObjectName);
  }

  [Fact]
  public void ImportingADatabaseReportsTheUnreachableServer()
  {
    var project = WriteProject("Shop", ourVersion1);
    Load(project);
    // The import compares the database with the project first; that compare step carries the
    // connection error in its output, and the outer update operation fails.
    WorkerIde.Fire(myIde.Frontend.UpdateProjectFromDatabase, new RdUpdateProjectFromDatabaseParams(project, Unreachable, "Shop", RdExtractMode.SchemaObjectType));
    Assert.True(myIde.WaitForOperation("Updating project Shop from database Shop").Status.HasFlag(RdOperationStatus.Failed));
    Assert.Contains(myIde.WaitForOperation("Comparing Shop and Shop").Output, line => line.StartsWith("Error:") && line.Contains("named pipes"));
  }

  [Fact]
  public void ComparingWithADatabaseToUpdateItReportsTheUnreachableServer()
  {
    var project = WriteProject("Shop", ourVersion1);
    Load(project);
    var (session, _) = OpenCompareSession();
    var participants = WorkerIde.WaitFor(session.Participants);
    myIde.Call(participants.SetSource, new RdSetSchemaCompareParticipantForProjectRequest(project, "Shop"));
    myIde.Call(participants.SetTarget, new RdSetSchemaCompareParticipantForDatabaseRequest(Unreachable, "Shop"));
    Assert.Equal("Shop", Assert.IsType<RdSchemaCompareParticipantForDatabase>(WorkerIde.WaitFor(participants.Target)).Name);

    // The target cannot be reached, so Compare throws, and afterwards the session must not offer
    // an update.
    Assert.Throws<RdFault>(() => Compare(session));
    Assert.Contains(myIde.WaitForOperation("Comparing Shop and Shop").Output, line => line.StartsWith("Error:") && line.Contains("named pipes"));
    Eventually(() => !WorkerIde.WaitFor(session.ActionStatuses).HasFlag(RdSchemaCompareActionStatusesFlags.CanExecuteUpdateTarget), "no update is offered");
  }

  // A .scmp file saved by Visual Studio (a project side with a ProjectGuid) and a file that is no
  // comparison at all are refused with the reason, as the session's start result.
  [Fact]
  public void RefusesComparisonFilesItCannotOpen()
  {
    var fromVisualStudio = Path.Combine(myFolder, "vs.scmp");
    File.WriteAllText(fromVisualStudio, """
      <SchemaComparison><Version>10</Version>
        <SourceModelProvider><ProjectBasedModelProvider><ProjectGuid>{8e6fc0b4-0d5e-4c7b-9a42-1f0d39a3c1aa}</ProjectGuid><Name>Shop.sqlproj</Name></ProjectBasedModelProvider></SourceModelProvider>
      </SchemaComparison>
      """);
    var corrupt = Path.Combine(myFolder, "corrupt.scmp");
    File.WriteAllText(corrupt, "not a comparison");
    // Each file is paired with text that its refusal message must contain.
    foreach (var (scmp, reason) in new[] { (fromVisualStudio, "created in Visual Studio are not supported"), (corrupt, "Make sure the file is not corrupted") })
    {
      var session = new RdSchemaCompareSession(Guid.NewGuid(), scmp);
      myIde.On(myIde.FrontendScheduler, () => myIde.Frontend.SchemaCompareSessions.Add(session));
      Assert.Contains(reason, Assert.IsType<RdSessionInitializationFailed>(WorkerIde.WaitFor(session.InitializationResult)).Message);
    }
  }

  // A publish session for a project the backend has not handed over yet does not start.
  [Fact]
  public void RefusesToPublishAProjectThatIsNotLoaded()
  {
    // The project is written but never loaded, so the session fails to start with exactly this
    // message.
    var session = new RdPublishSession(WriteProject("Shop", ourVersion1));
    myIde.On(myIde.FrontendScheduler, () => myIde.Frontend.PublishSessions.Add(session));
    Assert.Equal("Project is not ready yet", Assert.IsType<RdSessionInitializationFailed>(WorkerIde.WaitFor(session.InitializationResult)).Message);
  }

  // A database side reaches the frontend as its server, database and sign-in, without the
  // password in the rest of the connection options.
  [Fact]
  public void ShowsADatabaseSideByItsParsedConnection()
  {
    var (session, _) = OpenCompareSession();
    var participants = WorkerIde.WaitFor(session.Participants);
    myIde.Call(participants.SetTarget, new RdSetSchemaCompareParticipantForDatabaseRequest(Unreachable, "Shop"));
    // The parsed form splits out the server and the authentication, and the password is kept only
    // in the authentication part.
    var sqlLogin = Assert.IsType<RdSchemaCompareParticipantForDatabase>(WorkerIde.WaitFor(participants.Target)).ParsedConnectionString;
    Assert.Equal("np:localhost", sqlLogin.Server);
    Assert.Equal("secret", Assert.IsType<RdSqlPasswordAuthentication>(sqlLogin.Authentication).Password);
    Assert.DoesNotContain("secret", sqlLogin.ConnectionString);

    myIde.Call(participants.SetTarget, new RdSetSchemaCompareParticipantForDatabaseRequest("Server=np:localhost;Integrated Security=true", "master"));
    // Target may still hold the previous side, so the wait filters for the new one named master.
    var integrated = Assert.IsType<RdSchemaCompareParticipantForDatabase>(WorkerIde.WaitFor(participants.Target, t => t is RdSchemaCompareParticipantForDatabase { Name: "master" })).ParsedConnectionString;
    Assert.IsType<RdIntegratedSecurityAuthentication>(integrated.Authentication);
  }
}

public class WorkerStartTests
{
  // The worker takes exactly its frontend port and its parent's pid; anything else ends it.
  [Fact]
  public void RefusesWrongStartArguments()
  {
    // The worker takes the frontend port and then the parent's pid; a port that is not a number
    // must end it with a non-zero exit code and the message on standard error.
    var start = new System.Diagnostics.ProcessStartInfo("dotnet", new[] { typeof(SqlProjWorkerToFrontendModel).Assembly.Location, "not-a-port", "1" }) { RedirectStandardError = true };
    using var worker = System.Diagnostics.Process.Start(start)!;
    // Standard error is read to its end before waiting, so a full pipe cannot hold the process up.
    var error = worker.StandardError.ReadToEnd();
    Assert.True(worker.WaitForExit(60_000));
    Assert.NotEqual(0, worker.ExitCode);
    Assert.Contains("Invalid frontend port: not-a-port", error);
  }
}
