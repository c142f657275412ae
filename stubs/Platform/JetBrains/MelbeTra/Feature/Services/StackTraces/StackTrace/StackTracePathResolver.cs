// Stand-in for the vendor platform's StackTracePathResolver: finds the file that a path of a stack
// trace names: the file itself when it exists, else the solution's file of that name whose path
// ends with most of the path's folders.
using JetBrains.IDE.StackTrace;
using System;
using System.IO;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace
{
  public static class StackTracePathResolver
  {
    public const string FileLinkPrefix = "ordinalfile://";

    public static void ResolvePath(PathNode node, StackTracePathResolverCache cache, ISolution solution)
    {
      if (node.IsResolved) return;
      var path = cache.Paths.GetOrAdd(node.Text, text => Find(text, solution));
      node.Path = path;
      node.Link = path == null ? null : $"{FileLinkPrefix}{path}:{node.Line}:{node.Column}";
      node.IsResolved = true;
    }

    private static string Find(string text, ISolution solution)
    {
      if (Path.IsPathRooted(text) && File.Exists(text)) return Path.GetFullPath(text);
      var parts = text.Split('/', '\\');
      return solution.GetAllProjects().SelectMany(project => project.GetAllProjectFiles())
        .Select(file => file.Location.FullPath)
        .Where(candidate => string.Equals(Path.GetFileName(candidate), parts[^1], StringComparison.OrdinalIgnoreCase))
        .OrderByDescending(candidate => CommonSuffix(candidate.Split('/', '\\'), parts))
        .FirstOrDefault();
    }

    private static int CommonSuffix(string[] a, string[] b)
    {
      var n = 0;
      while (n < a.Length && n < b.Length && string.Equals(a[a.Length - 1 - n], b[b.Length - 1 - n], StringComparison.OrdinalIgnoreCase)) n++;
      return n;
    }
  }
}
