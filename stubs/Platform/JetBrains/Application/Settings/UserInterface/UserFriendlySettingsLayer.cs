// Stand-in for the vendor platform's UserFriendlySettingsLayer: a settings layer that the user edits: its name, priority and
// the store bound to it.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.UI.Icons;

namespace JetBrains.Application.Settings.UserInterface
{
  public class UserFriendlySettingsLayer : ISettingsLayerInfo
  {
    public UserFriendlySettingsLayer(string displayName, double priority, bool isDefault, IContextBoundSettingsStore settingsStoreContext)
    {
      DisplayName = displayName;
      Priority = priority;
      IsDefault = isDefault;
      SettingsStoreContext = settingsStoreContext;
    }

    public string DisplayName { get; }
    public IconId Icon => null;
    public double Priority { get; }
    /// <summary>Whether the layer holds the product's defaults, which the user does not edit.</summary>
    public bool IsDefault { get; }
    public IContextBoundSettingsStore SettingsStoreContext { get; }
  }
}
