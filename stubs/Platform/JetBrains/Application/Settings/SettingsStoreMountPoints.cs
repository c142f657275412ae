// Stand-in for the vendor platform's mount points of the settings store: the settings layers that
// the components provide (IProvider of ISettingsStorageMountPoint).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings.Implementation;
using JetBrains.DataFlow;

namespace JetBrains.Application.Settings
{
  public sealed class SettingsStoreMountPoints
  {
    private readonly IEnumerable<IProvider<ISettingsStorageMountPoint>> myProviders;

    public SettingsStoreMountPoints(IEnumerable<IProvider<ISettingsStorageMountPoint>> providers) { myProviders = providers; }

    public IEnumerable<ISettingsStorageMountPoint> MountPoints => myProviders.SelectMany(provider => provider.Items).ToList();
  }
}
