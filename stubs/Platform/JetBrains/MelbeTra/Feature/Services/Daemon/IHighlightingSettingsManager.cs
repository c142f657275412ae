// Stand-in for the vendor platform's IHighlightingSettingsManager: the severity that the settings give
// a configurable highlighting.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IHighlightingSettingsManager
  {
    Severity GetConfigurableSeverity(string id, IPsiSourceFile sourceFile, IContextBoundSettingsStore settingsStore);
  }
}
