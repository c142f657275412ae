// Stand-in for the vendor platform's resources of its backend: the texts that the product's files
// read, in their plainest form (each key's own name).
namespace JetBrains.RdBackend.Common.Resources
{
  public static class Strings
  {
    public static string EcmaScriptBuildPropertiesTab_Text => nameof(EcmaScriptBuildPropertiesTab_Text);
    public static string EcmaScriptDeployPropertiesTab_Text => nameof(EcmaScriptDeployPropertiesTab_Text);
    public static string General_SectionTitle => nameof(General_SectionTitle);
    public static string BuildCommand_Property => nameof(BuildCommand_Property);
    public static string ProductionBuildCommand_Property => nameof(ProductionBuildCommand_Property);
    public static string BuildOutputFolder_Property => nameof(BuildOutputFolder_Property);
    public static string CleanCommand_Property => nameof(CleanCommand_Property);
    public static string BuildCommandWorkingDirectory_Property => nameof(BuildCommandWorkingDirectory_Property);
    public static string StartupCommand_Property => nameof(StartupCommand_Property);
    public static string StartupCommandWorkingDirectory_Property => nameof(StartupCommandWorkingDirectory_Property);
    public static string IndexEventsCountSettingsDescription => "IndexEventsCountSettingsDescription";
    public static string IndexClassEventsNotPersistedCountDescription => "IndexClassEventsNotPersistedCountDescription";
    public static string IndexSymbolEventsNotPersistedCountDescription => "IndexSymbolEventsNotPersistedCountDescription";
    public static string SemanticCacheSettingsDescription => "SemanticCacheSettingsDescription";
    public static string SemanticClassCacheEnabledDescription => "SemanticClassCacheEnabledDescription";
    public static string SemanticSymbolCacheEnabledDescription => "SemanticSymbolCacheEnabledDescription";
  }
}
