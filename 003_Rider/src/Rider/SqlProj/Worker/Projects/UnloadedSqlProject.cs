/*
 * Identifies an unloaded project by GUID and file path only. It has no equality override, so the
 * storage set matches entries by reference and removal needs the same instance.
 */
using JetBrains.Collections.Viewable;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.Sqlproj.Worker.Projects.Files;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.Projects.Properties;
using Rider.Sqlproj.Worker.Projects.Utils;
using Rider.Sqlproj.Worker.Utils;

namespace Rider.Sqlproj.Worker.Projects;

public class UnloadedSqlProject : ISqlProject
{

  public UnloadedSqlProject(Guid projectGuid, FileSystemPath projectFilePath)
  {
    ProjectGuid = projectGuid;
    ProjectFilePath = projectFilePath;
  }

  public Guid ProjectGuid { get; }
  public FileSystemPath ProjectFilePath { get; }
}
