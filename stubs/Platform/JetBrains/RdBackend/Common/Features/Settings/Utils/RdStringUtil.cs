// Stand-in for the vendor platform's RdStringUtil: the text by which the IDE shows a settings layer,
// and a caption as the IDE shows it (without the access key's marker that a desktop caption has).
using JetBrains.MelbeTra.Features.ReSpeller.Settings;

namespace JetBrains.RdBackend.Common.Features.Settings.Utils
{
  public static class RdStringUtil
  {
    public static string ConvertLayer(ISettingsLayerInfo layer) => layer.DisplayName;

    /// <summary>The caption without its access key's marker (the first single '_'; "__" is one '_'), empty for none.</summary>
    public static string CleanString(string original)
    {
      if (original == null) return string.Empty;
      var text = new System.Text.StringBuilder();
      var markerSeen = false;
      for (var i = 0; i < original.Length; i++)
      {
        if (original[i] == '_' && i + 1 < original.Length && original[i + 1] == '_') { text.Append('_'); i++; continue; }
        if (original[i] == '_' && !markerSeen) { markerSeen = true; continue; }
        text.Append(original[i]);
      }
      return text.ToString();
    }
  }
}
