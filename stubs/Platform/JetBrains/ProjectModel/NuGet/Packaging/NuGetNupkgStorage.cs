// Stand-in for the vendor platform's NuGetNupkgStorage: the packages installed in the global packages
// folder that NuGet's settings for the solution name (<id>/<version>/<id>.<version>.nupkg, lower case).
// The signal of packages added to the folder is the IDE's file watcher's, which this host does not run.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.Util;
using NuGet.Configuration;
using NuGet.Packaging.Core;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  [SolutionComponent]
  public class NuGetNupkgStorage
  {
    public NuGetNupkgStorage(NuGetConfigManager configManager)
    {
      GlobalPackagesFolder = SettingsUtility.GetGlobalPackagesFolder(configManager.Settings);
    }

    public string GlobalPackagesFolder { get; }

    /// <summary>Fires when the folder's packages may have changed all at once (the IDE's file watcher's, too).</summary>
    public JetBrains.Collections.Viewable.ISignal<JetBrains.Core.Unit> Invalidated { get; } = new JetBrains.Collections.Viewable.Signal<JetBrains.Core.Unit>();

    public JetBrains.Collections.Viewable.ISignal<IReadOnlyCollection<NuGetNupkg>> NupkgAdded { get; } = new JetBrains.Collections.Viewable.Signal<IReadOnlyCollection<NuGetNupkg>>();

    /// <summary>The installed versions of the package.</summary>
    public IEnumerable<NuGetNupkg> GetAllNupkgsByName(string packageId)
    {
      var folder = Path.Combine(GlobalPackagesFolder, packageId.ToLowerInvariant());
      if (!Directory.Exists(folder)) return new List<NuGetNupkg>();
      return Directory.GetDirectories(folder).Select(Path.GetFileName).Where(v => NuGetVersion.TryParse(v, out _))
        .Select(v => Create(new PackageIdentity(packageId, NuGetVersion.Parse(v)))).ToList();
    }

    /// <summary>The package's place in the folder, whether or not it is installed.</summary>
    public NuGetNupkg GetNupkg(PackageIdentity identity) => Create(identity);

    /// <summary>The installed package whose folder holds the file, null for a file outside the folder.</summary>
    public NuGetNupkg FindNupkgContaining(VirtualFileSystemPath file)
    {
      var relative = Path.GetRelativePath(GlobalPackagesFolder, file.FullPath).Split(Path.DirectorySeparatorChar);
      if (relative.Length < 3 || relative[0] == ".." || !NuGetVersion.TryParse(relative[1], out var version)) return null;
      var nupkg = Create(new PackageIdentity(relative[0], version));
      return nupkg.Exists ? nupkg : null;
    }

    private NuGetNupkg Create(PackageIdentity identity)
    {
      var id = identity.Id.ToLowerInvariant();
      var version = identity.Version.ToNormalizedString().ToLowerInvariant();
      var folder = VirtualFileSystemPath.Parse(Path.Combine(GlobalPackagesFolder, id, version), InteractionContext.SolutionContext);
      return new NuGetNupkg(identity, folder, folder / $"{id}.{version}.nupkg");
    }
  }
}
