/*
 * Minimal identity of a SQL project: its GUID and file path.
 */
using Rider.Sqlproj.Worker.Utils;

namespace Rider.Sqlproj.Worker.Projects;

public interface ISqlProject
{
  Guid ProjectGuid { get; }

  FileSystemPath ProjectFilePath { get; }
}
