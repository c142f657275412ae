// Stand-in for the vendor platform's MelbeTraLayersProvider: the settings layers that the spell checker's dictionaries offer.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings.UserInterface;


namespace JetBrains.MelbeTra.Features.ReSpeller.Settings
{
  public class MelbeTraLayersProvider
  {
    private readonly UserFriendlySettingsLayers myLayers;

    public MelbeTraLayersProvider(UserFriendlySettingsLayers userFriendlySettingsLayers)
    {
      myLayers = userFriendlySettingsLayers;
    }

    public virtual bool NeedDecorateLayerName { get; } = false;

    public virtual IEnumerable<ISettingsLayerInfo> GetLayers() => myLayers.UserEditableLayers.Where(layer => !layer.IsDefault);
  }
}
