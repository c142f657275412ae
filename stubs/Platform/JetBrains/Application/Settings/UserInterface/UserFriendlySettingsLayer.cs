// Stand-in for the vendor platform's UserFriendlySettingsLayer: a settings layer that the user edits: its name, where it
// comes from, priority and the store bound to it.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.UI.Icons;

namespace JetBrains.Application.Settings.UserInterface
{
  public class UserFriendlySettingsLayer : ISettingsLayerInfo
  {
    public UserFriendlySettingsLayer(string displayName, double priority, bool isDefault, IContextBoundSettingsStore settingsStoreContext)
    {
      DisplayName = new JetBrains.DataFlow.Property<string>("DisplayName", displayName);
      Priority = priority;
      IsDefault = isDefault;
      SettingsStoreContext = settingsStoreContext;
    }

    public JetBrains.DataFlow.IProperty<string> DisplayName { get; }
    string ISettingsLayerInfo.DisplayName => DisplayName.Value;
    /// <summary>Where the layer comes from (its file, or the solution), as the user sees it.</summary>
    public JetBrains.DataFlow.IProperty<string> OriginText { get; } = new JetBrains.DataFlow.Property<string>("OriginText", "");
    public IconId Icon => null;
    public double Priority { get; }
    /// <summary>Whether the layer holds the product's defaults, which the user does not edit.</summary>
    public bool IsDefault { get; }
    public IContextBoundSettingsStore SettingsStoreContext { get; }
  }
}
