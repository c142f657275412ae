// Stand-in for the vendor platform's LiveTemplatesManager: the live templates of the product, as the settings hold them.
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.LiveTemplates
{
  [ShellComponent]
  public class LiveTemplatesManager
  {
    public LiveTemplatesManager(StoredTemplatesProvider storedTemplatesProvider) { StoredTemplatesProvider = storedTemplatesProvider; }

    public StoredTemplatesProvider StoredTemplatesProvider { get; }
  }
}
