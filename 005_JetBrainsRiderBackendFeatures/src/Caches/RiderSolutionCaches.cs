/*
 * Solution-instance cache store that passes every dependency to SolutionCaches unchanged and
 * alters only the name of the hashed cache folder. When caches are kept next to the source files,
 * ".RD" is appended to the base name, so this folder's name differs from the one the base class
 * would use in that place.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.PersistentMap;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Caches;
using JetBrains.ProjectModel.Settings.Components;
using JetBrains.ProjectModel.Settings.Storages;
using JetBrains.Application.Threading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Caches
{
  [SolutionInstanceComponent]
  public class RiderSolutionCaches : SolutionCaches
  {
    public RiderSolutionCaches(
        Lifetime lifetime,
        ILogger logger,
        [NotNull] ISettingsStore settingsStore,
        ISolution solution,
        IApplicationHost applicationHost,
        SolutionSettingsReadyForSolutionInstanceComponent solutionSettingsReadyForSolutionInstanceComponent,
        DbDriverManager driverManager,
        PolymorphicMarshallers polymorphicMarshallers,
        [NotNull] IShellLocks taskHost)
        : base(
            lifetime,
            logger,
            settingsStore,
            solution,
            applicationHost,
            solutionSettingsReadyForSolutionInstanceComponent,
            driverManager,
            polymorphicMarshallers,
            taskHost) {}

    protected override string HashedFolderName(string solutionName)
    {
      var res = base.HashedFolderName(solutionName);
      // For any other CacheLocation the base name is returned as is. For example, a base result
      // "Sln.abc" stays "Sln.abc", and becomes "Sln.abc.RD" only for SourceFiles.
      if (CacheLocation == CachesLocationType.SourceFiles)
        res += ".RD";
      return res;
    }
  }
}
