/*
 * Looks up a project by GUID, either as a general project or as a SQL project; both lookups may
 * return null.
 */
using JetBrains.Annotations;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Projects;

internal interface IProjectProvider
{
  [CanBeNull]
  IProject? GetProject(Guid projectGuid);
  
  [CanBeNull]
  ISqlProject? GetSqlProject(Guid projectGuid);
}
