// Stand-in for the vendor platform's texts of its backend (each key's text is its name).

namespace JetBrains.RdBackend.Common.Resources
{
  public static class Strings
  {
    public static string IndexEventsCountSettingsDescription => "IndexEventsCountSettingsDescription";
    public static string IndexClassEventsNotPersistedCountDescription => "IndexClassEventsNotPersistedCountDescription";
    public static string IndexSymbolEventsNotPersistedCountDescription => "IndexSymbolEventsNotPersistedCountDescription";
    public static string SemanticCacheSettingsDescription => "SemanticCacheSettingsDescription";
    public static string SemanticClassCacheEnabledDescription => "SemanticClassCacheEnabledDescription";
    public static string SemanticSymbolCacheEnabledDescription => "SemanticSymbolCacheEnabledDescription";
  }
}
