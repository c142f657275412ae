/*
 * Works with one installed instance found by host discovery. It reports whether the worker can
 * load from that instance and lists candidate startup places there. Both calls require a non-null
 * instance.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;
using static JetBrains.Util.DevEnv.DevenvHostDiscovery;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Vs;

internal interface IVsSqlProjWorkerStartupPlaceProvider
{
  ICollection<SqlProjWorkerStartupPlace> GetWorkerStartupPlaces(
    [NotNull] InstalledVs installedVs
  );

  bool CanLoad([NotNull] InstalledVs installedVs);
}
