// Stand-in for the vendor platform's FileBasedProgramTracker: the project of a program of one C#
// file, as the .NET SDK makes it (`dotnet run-api`, asked for the file's project), written once a
// file into a folder of the machine's temporary files.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.FileBasedPrograms
{
  [SolutionComponent]
  public class FileBasedProgramTracker
  {
    private readonly Dictionary<VirtualFileSystemPath, Task<VirtualFileSystemPath>> myProjects = new Dictionary<VirtualFileSystemPath, Task<VirtualFileSystemPath>>();

    /// <summary>The project file of the program's source file; null where the SDK makes none.</summary>
    public Task<VirtualFileSystemPath> GetOrGenerateProject(Lifetime lifetime, VirtualFileSystemPath sourceFile)
    {
      lock (myProjects)
      {
        if (!myProjects.TryGetValue(sourceFile, out var project) || project.IsCanceled)
          myProjects[sourceFile] = project = Task.Run(() => Generate(sourceFile), lifetime);
        return project;
      }
    }

    private static VirtualFileSystemPath Generate(VirtualFileSystemPath sourceFile)
    {
      var start = new ProcessStartInfo("dotnet", "run-api") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
      start.Environment["DOTNET_CLI_TELEMETRY_OPTOUT"] = "1";
      using var process = Process.Start(start)!;
      process.StandardInput.WriteLine(JsonSerializer.Serialize(new Dictionary<string, string> { ["$type"] = "GetProject", ["EntryPointFileFullPath"] = sourceFile.FullPath }));
      process.StandardInput.Close();
      process.StandardError.ReadToEndAsync();
      var answer = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      if (process.ExitCode != 0 || answer.Trim().Length == 0) return null;
      var json = JsonDocument.Parse(answer).RootElement;
      if (!json.TryGetProperty("Content", out var content)) return null;

      var key = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(sourceFile.FullPath)))[..16];
      var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FileBasedPrograms", key)).FullName;
      var projectFile = Path.Combine(folder, sourceFile.NameWithoutExtension + ".csproj");
      File.WriteAllText(projectFile, content.GetString());
      return VirtualFileSystemPath.Parse(projectFile, sourceFile.InteractionContext);
    }
  }
}
