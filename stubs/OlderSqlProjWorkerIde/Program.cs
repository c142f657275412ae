// Example that plays the IDE's part for the older SQL-project worker (part 003), as the IDE starts
// it: its backend listens on a loopback port and starts the worker with that port, its own pid and
// the SQL tools' folder; the frontend connects to the port the worker reports. It then loads the
// SQL projects given on its command line, prints their problems, compares the first (source) with
// the second (target), prints the differences as a tree, updates the target project from the
// comparison (applying the worker's changes to its files as the IDE does) and ends the worker.
//   OlderSqlProjWorkerIde <worker dll> <tools folder> [<source project dir> <target project dir>]
using System;
using System.Linq;

internal static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length != 2 && args.Length != 4)
    {
      Console.Error.WriteLine("Usage: OlderSqlProjWorkerIde <worker dll> <tools folder> [<source project dir> <target project dir>]");
      return 2;
    }

    using var ide = new WorkerIde(args[0], args[1]);
    var status = ide.Start();
    Console.WriteLine($"Start status: {status}");
    if (!ide.IsReady)
    {
      foreach (var line in ide.WorkerOutput) Console.WriteLine($"  worker: {line}");
      return 1;
    }
    if (args.Length == 2) return 0;

    var source = ide.LoadProject(args[2]);
    var target = ide.LoadProject(args[3]);
    foreach (var project in new[] { source, target })
    {
      var problems = ide.WaitForProblems(project);
      Console.WriteLine($"Problems of {project.ProjectFilePath}: {problems.Count}");
      foreach (var problem in problems) Console.WriteLine($"  {problem}");
    }

    var compare = ide.Compare(source, target);
    Console.WriteLine($"Comparison: {compare.Result}");
    foreach (var line in compare.TreeLines) Console.WriteLine($"  {line}");

    var update = ide.UpdateTarget(compare);
    foreach (var line in update.AppliedChanges) Console.WriteLine($"  {line}");
    Console.WriteLine($"Update of the target: {update.Result}");
    Console.WriteLine($"Project file after the update:{Environment.NewLine}{System.IO.File.ReadAllText(target.ProjectFilePath)}");
    return 0;
  }
}
