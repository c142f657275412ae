// Stand-in for the coverage core's reading of a configuration written by
// CoverageConfiguration.Serialize: four escaped fields, the first two not empty.
using System;

namespace JetBrains.dotCover.Core.ProfilerConfigurator
{
  public static class CoverageConfigurationSerializer
  {
    public static bool TryParse(string text, out CoverageConfiguration configuration)
    {
      configuration = null;
      var fields = (text ?? "").Split(';');
      if (fields.Length != 4) return false;
      var values = Array.ConvertAll(fields, Uri.UnescapeDataString);
      if (values[0].Length == 0 || values[1].Length == 0) return false;
      configuration = new CoverageConfiguration(values[0], values[1], values[2], values[3]);
      return true;
    }
  }
}
