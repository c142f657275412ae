// Stand-in for the coverage core's profiler launcher. The native coverage engine is not here: the
// program is started as it is, with no profiler core in it, and the session's events are the ones
// the stand-in can tell. In the program's environment, COVERAGE_ENGINE_STANDIN_SESSION names the
// session folder, where the profiler API's stand-in leaves a request for each snapshot the program
// asks for; the launcher writes that snapshot (the modules the request lists, the files of those
// with symbols, one empty group of statements for each group it names: no coverage is measured) and reports it. With automatic
// control a snapshot of the program's end is written too, with the modules that the engine's core
// (the startup hook of the session's processes) noted. When the program ends, the launcher
// writes its log, warns that the program ran without coverage and reports the end.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Application.Progress;
using JetBrains.Common.Util;
using JetBrains.dotCover.ClientCore.ProfilerLauncher.Model.Interface;
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.HabitatDetector;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Identities;
using JetBrains.Profiler.Profile;
using JetBrains.Profiler.Snapshot;
using JetBrains.Profiler.Snapshot.Interface.Section.ModuleStat;
using JetBrains.Profiler.Snapshot.Section.ModuleStat;
using JetBrains.Profiler.Snapshot.Storage;
using JetBrains.ProfilingInstance;
using JetBrains.Util;

namespace JetBrains.dotCover.ClientCore.ProfilerLauncher.Model
{
  public class ProfilerLauncher : IProfilerLauncher
  {
    public const string SessionFolderVariable = "COVERAGE_ENGINE_STANDIN_SESSION";
    public const string RequestExtension = ".request";
    public const ushort ModuleStatSectionType = 273;
    public const ushort StatementCoverageIndexSectionType = 8448;

    public IProfilingInstance StartProfiling(ProfilingConfiguration configuration, IProfilerResultsHandler handler,
      IProgressIndicator progress, IDictionary<string, string> environment, string logFolder)
    {
      if (progress != null && progress.IsCanceled) throw new OperationCanceledException();
      if (string.IsNullOrEmpty(configuration.Executable)) throw new InvalidOperationException("The configuration names no program to start");
      return new Session(configuration, handler, environment, logFolder);
    }

    private sealed class Session : IProfilingInstance
    {
      private readonly ProfilingConfiguration myConfiguration;
      private readonly IProfilerResultsHandler myHandler;
      private readonly FileSystemPath myFolder;
      private readonly FileSystemPath myLogFile;
      private readonly CoreIdentity myCore = new CoreIdentity(Guid.NewGuid());
      private readonly Process myProcess;
      private readonly FileSystemWatcher myWatcher;
      private readonly List<string> myLog = new List<string>();
      private readonly ProfileeProcessInfo myInfo;

      public Session(ProfilingConfiguration configuration, IProfilerResultsHandler handler, IDictionary<string, string> environment, string logFolder)
      {
        myConfiguration = configuration;
        myHandler = handler;
        myFolder = FileSystemPath.Parse(configuration.SnapshotFolder ?? Path.Combine(Path.GetTempPath(), "CoverageSessions", myCore.CoreGuid.ToString("N")));
        myFolder.CreateDirectory();
        myLogFile = FileSystemPath.Parse(logFolder ?? myFolder.FullPath) / $"Session.{myCore.CoreGuid:N}.log";
        Log($"Session {myCore.CoreGuid}, {configuration.Context}, control {configuration.ControlKind}, snapshots in {myFolder}");
        Log($"Coverage filters: {configuration.Filters.IncludeFilters.Count} included, {configuration.Filters.ExcludeFilters.Count} excluded; attribute filters: {configuration.AttributeFilters.ExcludeFilters.Count}");

        var startInfo = new ProcessStartInfo(configuration.Executable, configuration.Arguments ?? "")
        {
          UseShellExecute = false,
          WorkingDirectory = configuration.WorkingDirectory ?? Environment.CurrentDirectory
        };
        foreach (var variable in environment ?? new Dictionary<string, string>()) startInfo.Environment[variable.Key] = variable.Value;
        startInfo.Environment[SessionFolderVariable] = myFolder.FullPath;
        startInfo.Environment["DOTNET_STARTUP_HOOKS"] = typeof(ProfilerLauncher).Assembly.Location;

        myWatcher = new FileSystemWatcher(myFolder.FullPath, "*" + RequestExtension);
        myWatcher.Created += (_, args) => OnRequest(FileSystemPath.Parse(args.FullPath));
        myWatcher.Renamed += (_, args) => OnRequest(FileSystemPath.Parse(args.FullPath));
        myWatcher.EnableRaisingEvents = true;

        myProcess = new Process { StartInfo = startInfo, EnableRaisingEvents = true };
        myProcess.Exited += (_, _) => OnExited();
        myProcess.Start();
        ProcessId = myProcess.Id;
        myInfo = new ProfileeProcessInfo(myProcess.Id, configuration.Executable, Enum.TryParse(System.Runtime.InteropServices.RuntimeInformation.OSArchitecture.ToString(), out JetArchitecture architecture) ? architecture : JetArchitecture.Unknown, JetClrImplementation.CoreClr);
        Log($"Started {configuration.Executable} {configuration.Arguments}: process {ProcessId}");
      }

      public int? ProcessId { get; }

      private void Log(string line)
      {
        lock (myLog) myLog.Add($"{DateTime.Now:HH:mm:ss.fff} {line}");
      }

      private void OnRequest(FileSystemPath request)
      {
        string[] lines;
        try
        {
          lock (myLog)
          {
            if (request.ExtensionWithDot != RequestExtension || !request.ExistsFile) return;
            lines = File.ReadAllLines(request.FullPath);
            request.DeleteFile();
          }
        }
        catch (IOException e)
        {
          Log($"Snapshot request {request.Name} could not be read: {e.Message}");
          return;
        }
        var groups = lines.Where(l => l.StartsWith("group\t")).Select(l => l.Substring(6)).ToList();
        var modules = lines.Where(l => l.StartsWith("module\t")).Select(l => l.Split('\t')).ToList();
        WriteSnapshot(groups, modules.Select(m => new ModuleLoadInfo(m[1], Flags(m[1], m.Length > 2 && m[2] == "1"))).ToList(),
          modules.Where(m => m.Length > 3 && m[2] == "1").Select(m => m[3]).ToList());
      }

      private ModuleStatFlags Flags(string assemblyName, bool hasPdb)
      {
        var filters = myConfiguration.Filters;
        var includes = filters.IncludeFilters.Where(f => f.IsEnabled).ToList();
        var included = (includes.Count == 0 || includes.Any(f => Matches(f.ModuleMask, assemblyName)))
                       && !filters.ExcludeFilters.Any(f => f.IsEnabled && f.ClassMask == "*" && f.FunctionMask == "*" && Matches(f.ModuleMask, assemblyName));
        return (included ? ModuleStatFlags.IsIncluded : ModuleStatFlags.None) | (hasPdb ? ModuleStatFlags.HasPdb : ModuleStatFlags.None);
      }

      private static bool Matches(string mask, string name) =>
        Regex.IsMatch(name, "^" + Regex.Escape(mask ?? "*").Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);

      private void WriteSnapshot(IReadOnlyList<string> groups, IReadOnlyList<ModuleLoadInfo> modules, IReadOnlyList<string> moduleFiles = null)
      {
        var indexFile = myFolder / $"Snapshot.{Guid.NewGuid():N}.dcvr";
        using (var storage = SnapshotUtil.Open((FilePathWithHandle)indexFile, FileShare.None, StreamType.Writer))
        {
          var moduleStat = new ModuleStatSection();
          moduleStat.Entries[ProcessId!.Value] = modules.ToList();
          storage.AddSection(CommonSectionIO.WriteSection(ModuleStatSectionType, moduleStat));
          foreach (var moduleFile in moduleFiles ?? new List<string>())
            storage.AddSection(new SnapshotStorageSection(JetBrains.dotCover.Workspace.Contract.DocumentsMarkup.SnapshotStatements.ModuleFileSectionType, System.Text.Encoding.UTF8.GetBytes(moduleFile)));
          foreach (var group in groups)
            storage.AddSection(new SnapshotStorageSection(StatementCoverageIndexSectionType, System.Text.Encoding.UTF8.GetBytes(group)));
        }
        Log($"Snapshot {indexFile.Name}: {modules.Count} modules, groups {string.Join(", ", groups)}");
        myHandler.OnSnapshotDone(new SnapshotDoneEventArgs(indexFile, new SnapshotIdentity(myCore)), myInfo);
      }

      private void OnExited()
      {
        myWatcher.Dispose();
        foreach (var request in myFolder.GetChildFiles("*" + RequestExtension)) OnRequest(request);
        var exitCode = myProcess.ExitCode;
        Log($"Process {ProcessId} exited with code {exitCode}");
        if (myConfiguration.ControlKind == ControlKind.Auto)
        {
          // The modules that the session's processes noted as they ended.
          var modules = myFolder.GetChildFiles("*.modules").SelectMany(f => File.ReadAllLines(f.FullPath)).Select(l => l.Split('\t'))
            .Where(m => m.Length > 3).GroupBy(m => m[3]).Select(g => g.First()).ToList();
          WriteSnapshot(new List<string>(), modules.Select(m => new ModuleLoadInfo(m[1], Flags(m[1], true))).ToList(), modules.Select(m => m[3]).ToList());
        }
        lock (myLog) myLogFile.WriteAllText(string.Join(Environment.NewLine, myLog) + Environment.NewLine);
        myHandler.OnLogDone(new LogDoneEventArgs(LogSource.Host, myLogFile), myInfo);
        myHandler.OnHostAlert(new AlertEventArgs(AlertSeverity.Warn,
          $"The native coverage engine is not available here: {Path.GetFileName(myConfiguration.Executable)} ran without coverage analysis"));
        myHandler.OnProfilingFinished(_ => exitCode);
      }
    }
  }
}
