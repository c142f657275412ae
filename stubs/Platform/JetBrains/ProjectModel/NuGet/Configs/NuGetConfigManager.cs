// Stand-in for the vendor platform's NuGetConfigManager: NuGet's settings for the solution (the
// NuGet.Config files from the solution's folder up, the user's and the machine's), the effective
// configuration read from them, the package sources they name and the credentials they store.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using NuGet.Configuration;

namespace JetBrains.ProjectModel.NuGet.Configs
{
  [SolutionComponent]
  public class NuGetConfigManager
  {
    private readonly string mySolutionDirectory;

    public NuGetConfigManager(Lifetime lifetime, ISolution solution)
    {
      mySolutionDirectory = solution.SolutionDirectory.FullPath;
      Settings = global::NuGet.Configuration.Settings.LoadDefaultSettings(mySolutionDirectory);
      EffectiveConfig = new Property<NuGetSmartConfig>(lifetime, "NuGetConfigManager.EffectiveConfig") { Value = new NuGetSmartConfig(new NuGetConfig(Settings)) };
    }

    public ISettings Settings { get; private set; }

    /// <summary>Reads the settings again (from the NuGet.Config files as they are now).</summary>
    public void EnqueueReload(string reason)
    {
      Settings = global::NuGet.Configuration.Settings.LoadDefaultSettings(mySolutionDirectory);
      EffectiveConfig.Value = new NuGetSmartConfig(new NuGetConfig(Settings));
    }

    public IProperty<NuGetSmartConfig> EffectiveConfig { get; }

    /// <summary>Fires when a NuGet.Config of the solution changes.</summary>
    public ISignal<Unit> OnChangesInConfig { get; } = new Signal<Unit>();

    /// <summary>The package sources that the settings enable, in their order.</summary>
    public IReadOnlyList<PackageSource> GetEnabledPackageSources() =>
      new PackageSourceProvider(Settings).LoadPackageSources().Where(source => source.IsEnabled).ToList();

    /// <summary>The credentials that the settings store for the package source at the address, as written (no variables expanded); null when none.</summary>
    public PackageSourceCredential GetPackageSourceCredentialsRaw(System.Uri uri)
    {
      var source = new PackageSourceProvider(Settings).LoadPackageSources().FirstOrDefault(x => x.TrySourceAsUri is { } sourceUri && sourceUri == uri);
      var item = source == null ? null : Settings.GetSection(ConfigurationConstants.CredentialsSectionName)?.Items.OfType<CredentialsItem>()
        .FirstOrDefault(x => string.Equals(x.ElementName, source.Name, System.StringComparison.OrdinalIgnoreCase));
      return item == null ? null : new PackageSourceCredential(source.Source, item.Username, item.Password, item.IsPasswordClearText, item.ValidAuthenticationTypes);
    }
  }
}
