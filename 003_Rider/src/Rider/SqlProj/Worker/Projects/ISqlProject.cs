/*
 * SQL project with snapshots. Take one with GetSnapshot, later test it with IsSnapshotStale, and
 * apply changes asynchronously to get an update result.
 */
using System.Threading.Tasks;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Projects;

internal interface ISqlProject : IProject
{
  public SqlProjectSnapshot GetSnapshot();
  
  public bool IsSnapshotStale(SqlProjectSnapshot sqlProjectSnapshot);

  public Task<RdSqlProjectUpdateResult> ApplyChanges(RdSqlProjectChanges changes);
}
