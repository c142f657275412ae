/*
 * Chooses the folders the worker starts from for a solution. It first tries the SSDT location
 * stored in settings for this solution. If that location is absent or points at missing folders,
 * it takes the first place that the possible-places provider reports. When neither source yields
 * anything, the result is a not-suitable place rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Options;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace;

[SolutionComponent]
internal class SqlProjWorkerStartupPlaceProvider : ISqlProjWorkerStartupPlaceProvider
{
  [NotNull]
  private readonly SqlProjWorkerPossibleStartupPlacesProvider myWorkerPossibleStartupPlacesProvider;
  private readonly IContextBoundSettingsStoreLive myContextBoundSettingsStore;

  public SqlProjWorkerStartupPlaceProvider(Lifetime lifetime,
                                           [NotNull] ISolution solution,
                                           [NotNull] ISettingsStore settingsStore,
                                           [NotNull] SqlProjWorkerPossibleStartupPlacesProvider workerPossibleStartupPlacesProvider)
  {
    myWorkerPossibleStartupPlacesProvider = workerPossibleStartupPlacesProvider;

    // Binding the store to the solution's data context for this lifetime makes GetSsdtLocation
    // read the settings as they apply to this solution.
    myContextBoundSettingsStore = settingsStore.BindToContextLive(
      lifetime,
      ContextRange.Smart(solution.ToDataContext()));
  }

  public SqlProjWorkerStartupPlace GetWorkerStartupPlace()
  {
    SqlProjWorkerStartupPlace? place = TryLoadFromLocation(myContextBoundSettingsStore.GetSsdtLocation());
    if (place == null)
      return LoadFromPossiblePlaces();
    return place.Value;
  }

  private static SqlProjWorkerStartupPlace? TryLoadFromLocation(SsdtLocation ssdtLocation)
  {
    if (ssdtLocation == null)
      return null;

    FileSystemPath primaryPath = FileSystemPath.TryParse(ssdtLocation.PrimaryPath);

    if (!primaryPath.ExistsDirectory)
      return null; // all location is wrong if there is not deploy folder with deploy dlls an proj files

    var ssdtSecondaryPath = ssdtLocation.SecondaryPaths
                                        .Select(x => FileSystemPath.TryParse(x))
                                        .ToArray();

    // One missing secondary folder rejects the whole stored location; an empty list passes, since
    // All is true when there are no items.
    if (ssdtSecondaryPath.All(x => x.ExistsDirectory))
      return SqlProjWorkerStartupPlace.Suitable(primaryPath, ssdtSecondaryPath);

    return null;
  }

  private SqlProjWorkerStartupPlace LoadFromPossiblePlaces()
  {
    IReadOnlyCollection<SqlProjWorkerStartupPlace> places = myWorkerPossibleStartupPlacesProvider.GetPossibleWorkerStartupPlaces();

    if (places.Count == 0)
      return SqlProjWorkerStartupPlace.NotSuitable();

    // Only the first place is used, so the order set by the possible-places provider decides the
    // choice.
    return places.First();
  }
}
