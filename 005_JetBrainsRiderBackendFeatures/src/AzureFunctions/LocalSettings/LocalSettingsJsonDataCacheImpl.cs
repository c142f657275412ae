/*
 * Caches, per project, the parsed contents of a local.settings.json file that sits directly in the
 * project folder. The base cache decides when to rebuild, and consults ShouldProcessChangedFile
 * for each changed project file. When a file qualifies, BuildRawData reads the whole file as text
 * and parses it into a JSON object.
 */
using System.IO;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Caches;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Newtonsoft.Json.Linq;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.LocalSettings
{
  [SolutionInstanceComponent]
  internal class LocalSettingsJsonDataCacheImpl
    : ProjectFileDataCacheBase<JObject>, ILocalSettingsJsonDataCache
  {
    public LocalSettingsJsonDataCacheImpl(Lifetime lifetime,
      ISolution solution,
      ISolutionCaches caches,
      ChangeManager changeManager,
      IShellLocks locks)
      : base(lifetime, solution, caches, changeManager, locks)
    {
    }

    /// <summary>
    /// Null is passed as the fallback value, so an unreadable or malformed file leaves null data in
    /// the cache instead of throwing.
    /// </summary>
    protected override JObject BuildRawData(VirtualFileSystemPath filePath)
    {
      // usually local.settings.json is small and hand-written, so we could fail to parse,
      // but we shouldn't fail then
      return Logger.CatchSilent(() =>
        {
          using var reader = new StreamReader(filePath.OpenFileForReading());
          return JObject.Parse(reader.ReadToEnd());
        }, null);
    }

    protected override bool ShouldProcessChangedFile(IProjectFile changedFile, IProject project)
    {
      // The name is compared with the platform's path comparison, and the parent must be the
      // project itself; for example, a local.settings.json inside a subfolder is ignored.
      return changedFile.Name.Equals(LocalSettingsJsonFile.Name, FileSystemDefinition.PathStringComparison)
             && Equals(changedFile.ParentFolder, project);
    }
  }
}
