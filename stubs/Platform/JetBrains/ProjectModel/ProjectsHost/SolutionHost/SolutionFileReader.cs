// Stand-in for the vendor platform's reader of the solution structure: the project files of a
// solution folder, those that its solution file (.sln) lists or, without one, those found in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public static class SolutionFileReader
  {
    // Project("{type guid}") = "Name", "relative\path.csproj", "{project guid}"
    private static readonly Regex ProjectLine = new Regex("^Project\\(\"\\{[^}]*\\}\"\\)\\s*=\\s*\"[^\"]*\"\\s*,\\s*\"(?<path>[^\"]*)\"\\s*,\\s*\"\\{(?<guid>[^}]*)\\}\"", RegexOptions.Multiline);
    private static readonly string[] ProjectExtensions = { ".csproj", ".vbproj", ".fsproj", ".sqlproj" };

    /// <summary>The project files of the folder, each with its project's guid.</summary>
    public static IReadOnlyList<(string Path, Guid Guid)> ReadProjectFiles(string folder)
    {
      var solutionFile = Directory.GetFiles(folder, "*.sln").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
      if (solutionFile != null)
        return ProjectLine.Matches(File.ReadAllText(solutionFile))
          .Select(m => (Path: Path.GetFullPath(Path.Combine(folder, m.Groups["path"].Value.Replace('\\', Path.DirectorySeparatorChar))), Guid: Guid.Parse(m.Groups["guid"].Value)))
          .Where(p => ProjectExtensions.Contains(Path.GetExtension(p.Path), StringComparer.OrdinalIgnoreCase) && File.Exists(p.Path))
          .ToList();

      return Directory.EnumerateFiles(folder, "*.*proj", SearchOption.AllDirectories)
        .Where(f => ProjectExtensions.Contains(Path.GetExtension(f), StringComparer.OrdinalIgnoreCase))
        .Where(f => !Path.GetRelativePath(folder, f).Split(Path.DirectorySeparatorChar).Any(part => part is "bin" or "obj"))
        .OrderBy(f => f, StringComparer.Ordinal)
        .Select(f => (f, Guid.NewGuid()))
        .ToList();
    }
  }
}
