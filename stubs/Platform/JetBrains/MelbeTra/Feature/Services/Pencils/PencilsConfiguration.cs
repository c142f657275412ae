// Stand-in for the vendor platform's PencilsConfiguration: the least severity of the highlightings
// that the editor shows, and which filters are on.
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Feature.Services.Pencils
{
  public class PencilsConfiguration
  {
    public IViewableProperty<Severity> SeverityValue { get; } = new ViewableProperty<Severity>(Severity.HINT);
    public IViewableMap<string, bool> FiltersEnabled { get; } = new ViewableMap<string, bool>();
  }
}
