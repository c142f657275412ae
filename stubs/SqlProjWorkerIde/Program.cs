// Example that plays the IDE for the newer SQL-project worker (part 003): it starts the worker as
// the IDE does, hands it the .sqlproj named on its command line, and makes the calls of the
// worker's jobs with values from its command line, printing what comes back:
//   SqlProjWorkerIde <project.sqlproj> [<other version: .sqlproj or .dacpac>] [<connection string>]
// The connection string names a SQL Server for publishing, importing and updating a database; by
// default a named pipe on this machine, which this platform cannot reach, so that these fail at
// once (DacFx retries a TCP address that does not answer for about 13 minutes).
using JetBrains.Core;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;

internal static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length == 0)
    {
      Console.Error.WriteLine("usage: SqlProjWorkerIde <project.sqlproj> [<other version: .sqlproj or .dacpac>] [<connection string>]");
      return 2;
    }
    var project = Path.GetFullPath(args[0]);
    var other = args.Length > 1 ? Path.GetFullPath(args[1]) : null;
    var connection = args.Length > 2 ? args[2] : "Server=np:localhost;Database=Sample;User ID=sa;Password=unused";
    var name = Path.GetFileNameWithoutExtension(project);

    using var ide = WorkerIde.Start(Console.WriteLine);
    Console.WriteLine("== load " + project);
    ide.LoadProject(project);
    foreach (var problem in ide.SettledProblems(TimeSpan.FromSeconds(3)))
      Console.WriteLine($"problem: {problem.Severity} {problem.ErrorCode} {problem.Document}({problem.Line},{problem.Column}): {problem.Text}");

    Console.WriteLine("== publish profile");
    var publish = new RdPublishSession(project);
    ide.On(ide.FrontendScheduler, () => ide.Frontend.PublishSessions.Add(publish));
    Console.WriteLine("publish session: " + WorkerIde.WaitFor(publish.InitializationResult));
    var parameters = new RdPublishParameters(connection, name, WorkerIde.WaitFor(publish.VariablesInProject),
      new RdPublishSelectedOptions(new List<string> { "BlockOnPossibleDataLoss", "DropObjectsNotInSource" }, new List<string> { "Users" }));
    var profilePath = Path.Combine(Path.GetDirectoryName(project)!, name + ".publish.xml");
    ide.Call(publish.SaveAsPublishProfile, new RdSaveAsPublishProfileRequest(profilePath, parameters));
    Console.WriteLine("saved " + profilePath);
    var profile = ide.Call(publish.UsePublishProfile, profilePath);
    Console.WriteLine($"loaded: database {profile.TargetDatabase}, server {profile.TargetConnectionString?.Server}, " +
                      $"options on: {string.Join(", ", profile.DefaultOptions.GeneralOptions.Where(o => o.Value).Select(o => o.Id))}, " +
                      $"object types left out: {string.Join(", ", profile.DefaultOptions.ObjectTypes.Where(o => o.Value).Select(o => o.Id))}");

    Console.WriteLine("== build and deploy script");
    WorkerIde.Fire(publish.GenerateDeployScript, parameters);
    Console.WriteLine("deploy script: " + ide.WaitForOperation("Generating deployment script").Status);
    Console.WriteLine("== publish");
    WorkerIde.Fire(publish.Deploy, parameters);
    Console.WriteLine("publish: " + ide.WaitForOperation($"Publishing {name} to {name}").Status);

    if (other != null)
    {
      Console.WriteLine("== schema compare with " + other);
      RdSetSchemaCompareParticipantRequest target = other.EndsWith(".dacpac")
        ? new RdSetSchemaCompareParticipantForDacpacRequest(other, Path.GetFileNameWithoutExtension(other))
        : new RdSetSchemaCompareParticipantForProjectRequest(other, Path.GetFileNameWithoutExtension(other));
      if (!other.EndsWith(".dacpac")) ide.LoadProject(other);
      var scmp = Path.ChangeExtension(project, ".scmp");
      Compare(ide, new RdSetSchemaCompareParticipantForProjectRequest(project, name), target, scmp);
      Console.WriteLine("== schema compare from " + scmp);
      var fromFile = OpenSession(ide, scmp);
      var participants = WorkerIde.WaitFor(fromFile.Participants);
      Console.WriteLine($"source: {WorkerIde.WaitFor(participants.Source)}, target: {WorkerIde.WaitFor(participants.Target)}");
    }

    Console.WriteLine("== import database");
    WorkerIde.Fire(ide.Frontend.UpdateProjectFromDatabase, new RdUpdateProjectFromDatabaseParams(project, connection, name, RdExtractMode.SchemaObjectType));
    Console.WriteLine("import: " + ide.WaitForOperation($"Updating project {name} from database {name}").Status);
    Console.WriteLine("== update database");
    Compare(ide, new RdSetSchemaCompareParticipantForProjectRequest(project, name), new RdSetSchemaCompareParticipantForDatabaseRequest(connection, name), null);
    return 0;
  }

  private static RdSchemaCompareSession OpenSession(WorkerIde ide, string scmp)
  {
    var session = new RdSchemaCompareSession(Guid.NewGuid(), scmp);
    ide.On(ide.FrontendScheduler, () => ide.Frontend.SchemaCompareSessions.Add(session));
    Console.WriteLine("compare session: " + WorkerIde.WaitFor(session.InitializationResult));
    return session;
  }

  private static void Compare(WorkerIde ide, RdSetSchemaCompareParticipantRequest source, RdSetSchemaCompareParticipantRequest target, string saveTo)
  {
    var session = OpenSession(ide, null);
    var participants = WorkerIde.WaitFor(session.Participants);
    ide.Call(participants.SetSource, source);
    ide.Call(participants.SetTarget, target);
    var tree = WorkerIde.WaitFor(session.TreeModel);
    var nodes = new List<RdSchemaCompareAddNodeCommand>();
    WorkerIde.Incoming<RdSchemaCompareAddNodeCommand>(tree, "_Add").Advise(JetBrains.Lifetimes.Lifetime.Eternal, command => { lock (nodes) nodes.Add(command); });
    var compare = new RdCompareSession();
    ide.On(ide.FrontendScheduler, () => ((JetBrains.Collections.Viewable.IViewableProperty<RdCompareSession>)session.CompareSession).Value = compare);
    try
    {
      Console.WriteLine("differences: " + ide.Call(compare.Compare, new RdOperationEnvironment(new List<RdOperationEnvironmentPart>())));
    }
    catch (Exception e)
    {
      Console.WriteLine("compare failed: " + (e as JetBrains.Rd.Tasks.RdFault)?.ReasonTypeFqn + " " + e.Message);
      return;
    }
    foreach (var node in nodes.Select(c => c.Node).OfType<RdSchemaCompareElement>())
    {
      Console.WriteLine($"{node.UpdateType} {node.ElementType} {node.ObjectNames.SourceObjectName ?? node.ObjectNames.TargetObjectName}");
      var scripts = ide.Call(session.GetScripts, node.Id);
      Console.WriteLine("  source: " + scripts.SourceScript?.Trim().Replace("\n", "\n          "));
      Console.WriteLine("  target: " + scripts.TargetScript?.Trim().Replace("\n", "\n          "));
    }
    var generate = new RdGenerateScriptSession();
    ide.On(ide.FrontendScheduler, () => ((JetBrains.Collections.Viewable.IViewableProperty<RdGenerateScriptSession>)session.ScriptGenerationSession).Value = generate);
    try
    {
      Console.WriteLine("script: " + ide.Call(generate.GenerateDeploymentScript, null));
    }
    catch (Exception e)
    {
      Console.WriteLine("script: " + e.Message);
    }
    if (saveTo == null) return;
    ide.Call(session.SaveToFile, saveTo);
    Console.WriteLine("saved " + saveTo);
  }
}
