// Stand-in for the vendor platform's RdStringUtil: the text by which the IDE shows a settings layer.
using JetBrains.MelbeTra.Features.ReSpeller.Settings;

namespace JetBrains.RdBackend.Common.Features.Settings.Utils
{
  public static class RdStringUtil
  {
    public static string ConvertLayer(ISettingsLayerInfo layer) => layer.DisplayName;
  }
}
