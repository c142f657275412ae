using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Vs;
using JetBrains.Util;
using JetBrains.Util.DevEnv;
using static JetBrains.Util.DevEnv.DevenvHostDiscovery;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace
{
  /// <summary>
  /// Component provides possible starting points for SqlProj.Worker it means that we try to find the compatible version for this system in Visual Studio and their dependencies to start the Worker there.
  /// </summary>
  [ShellComponent]
  internal class SqlProjWorkerPossibleStartupPlacesProvider
  {
    private readonly ILogger myLogger;
    private readonly IEnumerable<IVsSqlProjWorkerStartupPlaceProvider> myConfigProviders;


    public SqlProjWorkerPossibleStartupPlacesProvider([NotNull] ILogger logger,
      [NotNull] IEnumerable<IVsSqlProjWorkerStartupPlaceProvider> configProviders)
    {
      myLogger = logger;
      myConfigProviders = configProviders;
    }


    /// <summary>
    /// Tries to find compatible versions to start SqlProj.Worker. Versions are orders descending.
    /// </summary>
    /// <returns>Descending ordered collection</returns>
    public IReadOnlyCollection<SqlProjWorkerStartupPlace> GetPossibleWorkerStartupPlaces()
    {
      var res = new List<SqlProjWorkerStartupPlace>();
      // The discovery list is reversed so later-listed installations come first; the descending
      // order in the summary depends on that list being ascending.
      foreach (var vs in DevenvHostDiscovery.EnumInstalledVs().Reverse())
      {
        // An installation that no provider can load gives null and is skipped like one with no
        // places.
        var startupPlaces = GetLoader(vs)?.GetWorkerStartupPlaces(vs);

        if (startupPlaces == null || startupPlaces.Count == 0)
          continue;

        // Only installations that produced places are logged; an empty result is logged once after
        // the loop.
        LogFoundStartupPlaces(vs, startupPlaces);
        res.AddRange(startupPlaces);
      }

      if (res.Count == 0)
        myLogger.Info("Suitable SSDT were not found on the machine");

      return res;
    }


    /// <summary>
    /// The first provider whose CanLoad accepts the installation wins, so provider order decides
    /// ties.
    /// </summary>
    private IVsSqlProjWorkerStartupPlaceProvider GetLoader(DevenvHostDiscovery.InstalledVs installedVs) =>
      myConfigProviders.FirstOrDefault(x => x.CanLoad(installedVs));


    private void LogFoundStartupPlaces(DevenvHostDiscovery.InstalledVs vs,
      IEnumerable<SqlProjWorkerStartupPlace> startupPlaces) =>
      myLogger.Info(
        $"Suitable SSDT found: Vs = {vs.Version4}, Paths = {GeneralUtil.QuoteListIfNeeded(startupPlaces.Select(x => x.PrimaryPath))}");
  }
}
