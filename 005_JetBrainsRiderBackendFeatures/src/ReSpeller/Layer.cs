/*
 * Adds two extra settings layers to the ReSpeller layer list and decorates layer names. The extra
 * layers are for the application solution kind and the application global kind.
 */
using System.Collections.Generic;
using JetBrains.Application.I18n;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.UI.Icons.Special.ThemedIcons;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  public class IdeaLayer : ISettingsLayerInfo
  {
    public IdeaLayer(LayerKind layerKind)
    {
      LayerKind = layerKind;
    }

    public LayerKind LayerKind { get; }

    public string DisplayName => (LayerKind + " [Rider]").TODO();
    public IconId Icon => SpecialThemedIcons.InvalidIcon.Id;
  }

  public class RiderSettingsLayerProvider : MelbeTraLayersProvider
  {
    public RiderSettingsLayerProvider(UserFriendlySettingsLayers userFriendlySettingsLayers) : base(userFriendlySettingsLayers)
    {
    }

    public override bool NeedDecorateLayerName { get; } = true;

    /// <summary>
    /// Base layers come first, followed by the solution layer and then the global layer.
    /// </summary>
    public override IEnumerable<ISettingsLayerInfo> GetLayers()
    {
      var list = new List<ISettingsLayerInfo>();
      list.AddRange(base.GetLayers());
      list.Add(new IdeaLayer(LayerKind.ApplicationSolution));
      list.Add(new IdeaLayer(LayerKind.ApplicationGlobal));
      return list;
    }
  }
}
