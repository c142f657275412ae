// Stand-in for the vendor platform's reader of the solution structure: the project files of a
// solution folder, those that its solution file (.sln, or the XML .slnx) lists or, without one, those found in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public static class SolutionFileReader
  {
    // Project("{type guid}") = "Name", "relative\path.csproj", "{project guid}"
    private static readonly Regex ProjectLine = new Regex("^Project\\(\"\\{[^}]*\\}\"\\)\\s*=\\s*\"[^\"]*\"\\s*,\\s*\"(?<path>[^\"]*)\"\\s*,\\s*\"\\{(?<guid>[^}]*)\\}\"", RegexOptions.Multiline);
    private static readonly string[] ProjectExtensions = { ".csproj", ".vbproj", ".fsproj", ".sqlproj", ".wixproj", ".esproj" };

    /// <summary>The solution file of the folder (.sln or .slnx), null when it has none.</summary>
    public static string FindSolutionFile(string folder) => Directory.EnumerateFiles(folder, "*.sln*")
      .Where(f => Path.GetExtension(f) is ".sln" or ".slnx").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();

    /// <summary>The project files of the folder, each with its project's guid (a new one where a .slnx gives none).</summary>
    public static IReadOnlyList<(string Path, Guid Guid)> ReadProjectFiles(string folder)
    {
      var solutionFile = FindSolutionFile(folder);
      if (solutionFile != null)
      {
        var projects = Path.GetExtension(solutionFile) == ".slnx"
          ? XDocument.Load(solutionFile).Descendants("Project").Select(p => (Path: (string)p.Attribute("Path") ?? "", Guid: Guid.TryParse((string)p.Attribute("Id"), out var id) ? id : Guid.NewGuid()))
          : ProjectLine.Matches(File.ReadAllText(solutionFile)).Select(m => (Path: m.Groups["path"].Value, Guid: Guid.Parse(m.Groups["guid"].Value)));
        return projects
          .Select(p => (Path: Path.GetFullPath(Path.Combine(folder, p.Path.Replace('\\', Path.DirectorySeparatorChar))), p.Guid))
          .Where(p => ProjectExtensions.Contains(Path.GetExtension(p.Path), StringComparer.OrdinalIgnoreCase) && File.Exists(p.Path))
          .ToList();
      }

      return Directory.EnumerateFiles(folder, "*.*proj", SearchOption.AllDirectories)
        .Where(f => ProjectExtensions.Contains(Path.GetExtension(f), StringComparer.OrdinalIgnoreCase))
        .Where(f => !Path.GetRelativePath(folder, f).Split(Path.DirectorySeparatorChar).Any(part => part is "bin" or "obj"))
        .OrderBy(f => f, StringComparer.Ordinal)
        .Select(f => (f, Guid.NewGuid()))
        .ToList();
    }
  }
}
