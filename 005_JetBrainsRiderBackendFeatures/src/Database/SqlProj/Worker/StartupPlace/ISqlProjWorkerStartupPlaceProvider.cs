/*
 * Supplies the single startup place from which the SQL project worker is launched.
 */
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace;

internal interface ISqlProjWorkerStartupPlaceProvider
{
  SqlProjWorkerStartupPlace GetWorkerStartupPlace();
}
