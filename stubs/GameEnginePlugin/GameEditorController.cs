// Stand-in for the game engine's own plug-in of the IDE, which is not here: its controller of the
// game editor bound to the solution, which takes the place of the backend's no-op controller. A
// solution folder is a game project when it holds ProjectSettings/ProjectVersion.txt, whose
// m_EditorVersion line names the editor's version. The editor's executable is the setting
// GAME_EDITOR (an environment variable), started with -projectPath and the solution folder; a
// running editor is known by the process id it writes to Library/EditorInstance.json. The editor's
// test runs and profiler are not here.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using JetBrains.Application.Components;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Unity;
using JetBrains.Util;

namespace GameEnginePlugin
{
  [SolutionComponent]
  public class GameEditorController : IUnityController, IHideImplementation<DefaultUnityController>
  {
    private readonly string myFolder;

    public GameEditorController(ISolution solution) => myFolder = solution.SolutionDirectory.FullPath;

    private string VersionFile => Path.Combine(myFolder, "ProjectSettings", "ProjectVersion.txt");

    private string PresentableVersion() =>
      File.Exists(VersionFile)
        ? File.ReadLines(VersionFile).Where(l => l.StartsWith("m_EditorVersion:")).Select(l => l.Substring("m_EditorVersion:".Length).Trim()).FirstOrDefault() ?? string.Empty
        : string.Empty;

    public Version GetUnityVersion() =>
      Version.TryParse(new string(PresentableVersion().TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), out var version) ? version : new Version();

    public string GetPresentableUnityVersion() => PresentableVersion();

    public bool IsUnityEditorUnitTestRunStrategy(IUnitTestRunStrategy strategy) => false;

    public bool IsUnitySolution() => File.Exists(VersionFile);

    public string[] GetUnityCommandline()
    {
      var editor = Environment.GetEnvironmentVariable("GAME_EDITOR");
      return IsUnitySolution() && !string.IsNullOrEmpty(editor) ? new[] { editor, "-projectPath", myFolder } : null;
    }

    public Task<int> StartUnity(Lifetime lifetime, Func<bool> condition = null)
    {
      var commandline = GetUnityCommandline();
      if (commandline == null || condition?.Invoke() == false) return Task.FromResult(0);
      Process.Start(commandline[0], commandline.Skip(1));
      return WaitConnectedUnityProcessId(lifetime);
    }

    public int? TryGetUnityProcessId()
    {
      var instanceFile = Path.Combine(myFolder, "Library", "EditorInstance.json");
      try
      {
        using var json = JsonDocument.Parse(File.ReadAllText(instanceFile));
        var pid = json.RootElement.GetProperty("process_id").GetInt32();
        using var process = Process.GetProcessById(pid);
        return process.HasExited ? null : pid;
      }
      catch (Exception e) when (e is IOException or JsonException or ArgumentException or InvalidOperationException or UnauthorizedAccessException)
      {
        return null;
      }
    }

    public async Task<ExitUnityResult> ExitUnityAsync(Lifetime lifetime, bool force)
    {
      var pid = TryGetUnityProcessId();
      if (pid == null) return new ExitUnityResult(true, null, null);
      try
      {
        using var process = Process.GetProcessById(pid.Value);
        process.Kill(force);
        await process.WaitForExitAsync(lifetime).ConfigureAwait(false);
        return new ExitUnityResult(true, null, null);
      }
      catch (Exception e) when (e is ArgumentException or InvalidOperationException or System.ComponentModel.Win32Exception)
      {
        return new ExitUnityResult(false, e.Message, e);
      }
    }

    public async Task<int> WaitConnectedUnityProcessId(Lifetime lifetime)
    {
      int? pid;
      while ((pid = TryGetUnityProcessId()) == null)
        await Task.Delay(100, lifetime).ConfigureAwait(false);
      return pid.Value;
    }

    public Task StartProfiler(Lifetime lifetime, FileSystemPath unityProfilerApiPath = null, bool reloadUserAssemblies = true) =>
      Task.FromException(new NotSupportedException("The game editor's profiler is not here"));

    public Task StopProfiler(Lifetime lifetime) => Task.CompletedTask;
  }
}
