// Stand-in for the vendor platform's project mark: a project file of the solution, its type told by
// its extension (as the IDE tells a project file's type) and its id by its ProjectGuid property,
// else a new one.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Impl
{
  public sealed class ProjectMarkImpl : IProjectMark
  {
    public ProjectMarkImpl(VirtualFileSystemPath location)
    {
      Location = location;
      Name = Path.GetFileNameWithoutExtension(location.FullPath);
      TypeGuid = Path.GetExtension(location.FullPath).ToLowerInvariant() switch
      {
        ".sqlproj" => ProjectTypesGuid.SqlServerDatabaseProject,
        _ => ProjectTypesGuid.CSharpProject
      };
      var projectGuid = TryReadProjectGuid(location);
      Guid = Guid.TryParse(projectGuid, out var guid) ? guid : Guid.NewGuid();
    }

    public string Name { get; }
    public VirtualFileSystemPath Location { get; }
    public Guid Guid { get; }
    public Guid TypeGuid { get; }

    private static string TryReadProjectGuid(VirtualFileSystemPath location)
    {
      try
      {
        return XDocument.Load(location.FileAccessPath).Descendants().FirstOrDefault(e => e.Name.LocalName == "ProjectGuid")?.Value;
      }
      catch (Exception)
      {
        return null;
      }
    }

    public override string ToString() => $"{Name} ({Location})";
  }
}
