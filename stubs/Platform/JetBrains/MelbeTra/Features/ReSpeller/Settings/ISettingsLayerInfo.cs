// Stand-in for the vendor platform's ISettingsLayerInfo: a settings layer as the user sees it: its name and icon.
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Features.ReSpeller.Settings
{
  public interface ISettingsLayerInfo
  {
    string DisplayName { get; }
    IconId Icon { get; }
  }
}
