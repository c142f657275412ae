// The game editor's start with the game-engine plug-in's backend (part 043), as its plug-in starts it:
// it plays the plug-in's frontend, listening on a loopback port, and the editor of the game folder
// (RiderFlowEditor). It starts the backend (the host dll given) with /Product=RiderFlow on the folder's
// solution, with a plug-in folder whose build.txt holds the version it passes, opens each C# file of
// the folder on the editor's model, prints the documents once the backend is connected, types a line
// into the first, sends an error report, prints what comes back (the documents' markup, background
// tasks, log messages, the report's answer), asks the backend to shut down and gives its exit code.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;

internal static class RiderFlowFrontend
{
  public static int Run(string backendDll, string projectFolder)
  {
    projectFolder = Path.GetFullPath(projectFolder);
    var solution = Directory.GetFiles(projectFolder, "*.sln").FirstOrDefault();
    if (solution == null)
    {
      Console.Error.WriteLine($"{projectFolder} has no solution file");
      return 2;
    }
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Frontend");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Frontend");
    var shell = new RdShellModel(lifetime, new Protocol("Frontend", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime));

    var editor = new RiderFlowEditor(lifetime, projectFolder);
    editor.Connected.WhenTrue(lifetime, connection =>
    {
      editor.Logs.Message.Advise(connection, entry => Console.WriteLine($"Log from the backend: {entry.Message}"));
      editor.Tasks.Tasks.View(connection, (taskLifetime, id, task) =>
      {
        Console.WriteLine($"Background task {id}: {task.Header.Value}, {task.Description.Value}");
        taskLifetime.OnTermination(() => Console.WriteLine($"Background task {id} ended"));
      });
    });
    var files = Directory.GetFiles(projectFolder, "*.cs", SearchOption.AllDirectories).OrderBy(file => file).ToList();
    foreach (var file in files) editor.OpenDocument(file, File.ReadAllText(file));

    var plugin = Directory.CreateTempSubdirectory("RiderFlow").FullName;
    var version = typeof(RiderFlowFrontend).Assembly.GetName().Version!.ToString();
    File.WriteAllText(Path.Combine(plugin, "build.txt"), version);
    var start = new ProcessStartInfo("dotnet", new[] { backendDll, "/Product=RiderFlow", "/Port=" + wire.Port, "/SolutionPath=" + solution });
    start.Environment["RIDERFLOW_PATH"] = plugin;
    start.Environment["RIDERFLOW_VERSION"] = version;
    start.Environment["FRONTEND_LOG_FILE"] = Path.Combine(plugin, "frontend.log");
    start.Environment["JETLOGS"] = plugin;
    Console.WriteLine($"Listening on port {wire.Port}; starting the backend on {solution}, its log folder {plugin}");
    using var backend = Process.Start(start);
    if (!SpinWait.SpinUntil(() => editor.Registration?.BackendReady.Value == true || backend.HasExited, TimeSpan.FromMinutes(2)) || backend.HasExited)
    {
      Console.Error.WriteLine("The backend did not connect to the editor");
      if (!backend.HasExited) backend.Kill();
      return 1;
    }
    editor.Run(() =>
    {
      foreach (var (id, document) in editor.Api.Documents)
        Console.WriteLine($"Document {(id as RdFileDocumentId)?.FilePath ?? id.ToString()}: {document.Text.Text.Length} characters, opened by the {((UnityDocumentModel)document).CreationSide}");
    });

    if (files.Count > 0)
    {
      editor.Type(files[0], "// A line typed in the game editor" + Environment.NewLine);
      Console.WriteLine($"Typed a line into {files[0]}");
    }
    var answer = editor.SubmitError(new SubmitErrorEntry("An exception in the game editor", "Sent from the game editor's start", ErrorType.Frontend, 1, true, true));
    Console.WriteLine(answer == null ? "The error report got no answer" : $"The error report's answer: {answer.Result}, {answer.Message}");
    editor.Run(() =>
    {
      foreach (var highlighter in editor.Highlighters.Values.OrderBy(highlighter => highlighter.Start))
        Console.WriteLine($"Highlighter {highlighter.Id} at {highlighter.Start}-{highlighter.End}: {highlighter.TextAttributesKey}");
      Console.WriteLine($"The markup of the editor's documents: {editor.Highlighters.Count} highlighters");
    });

    Console.WriteLine("Asking the backend to shut down");
    scheduler.Queue(() => shell.ShutdownRequest.Value = true);
    if (!backend.WaitForExit(60_000))
    {
      Console.Error.WriteLine("The backend did not shut down");
      backend.Kill();
      return 1;
    }
    Console.WriteLine($"The backend exited with code {backend.ExitCode}");
    return backend.ExitCode;
  }
}
