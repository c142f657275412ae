using System.Globalization;
using System.Resources;

namespace DPA.Monitoring.Resources
{
  /// <summary>The monitoring's localized strings, read from Strings.resx.</summary>
  public static class Strings
  {
    private static readonly ResourceManager ourResourceManager = new ResourceManager("DPA.Monitoring.Resources.Strings", typeof(Strings).Assembly);

    public static CultureInfo Culture { get; set; }

    private static string Get(string name) => ourResourceManager.GetString(name, Culture);

    public static string ExplainHotspotWithAITask => Get(nameof(ExplainHotspotWithAITask));
    public static string FixHotspotWithAITask => Get(nameof(FixHotspotWithAITask));
  }
}
