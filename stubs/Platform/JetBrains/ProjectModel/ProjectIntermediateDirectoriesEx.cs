// Stand-in for the vendor platform's intermediate directories of a project: its obj folder and the
// folders below it that its builds wrote (one a configuration and target framework).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public static class ProjectIntermediateDirectoriesEx
  {
    public static IEnumerable<VirtualFileSystemPath> GetIntermediateDirectories(this IProject project)
    {
      var obj = project.Location.Combine("obj");
      if (!Directory.Exists(obj.FullPath)) return Enumerable.Empty<VirtualFileSystemPath>();
      return new[] { obj }.Concat(Directory.EnumerateDirectories(obj.FullPath, "*", SearchOption.AllDirectories)
        .Select(folder => VirtualFileSystemPath.Parse(folder, obj.InteractionContext))).ToList();
    }
  }
}
