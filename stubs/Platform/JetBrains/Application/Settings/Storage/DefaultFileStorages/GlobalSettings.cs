// Stand-in for the vendor platform's GlobalSettings: the product's global settings layer, by the id that
// the user-friendly layers know it under (the stand-in store's application-wide layer).
namespace JetBrains.Application.Settings.Storage.DefaultFileStorages
{
  [ShellComponent]
  public class GlobalSettings
  {
    /// <summary>The id of the product's global layer.</summary>
    public const string ProductGlobalLayerIdValue = "GlobalSettingsStorage";

    public string ProductGlobalLayerId => ProductGlobalLayerIdValue;
  }
}
