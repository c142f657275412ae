// Stand-in for the vendor platform's HighlightingInfo: a highlighting with the range it shows on.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public sealed class HighlightingInfo
  {
    public HighlightingInfo(DocumentRange range, IHighlighting highlighting)
    {
      Range = range;
      Highlighting = highlighting;
    }

    public DocumentRange Range { get; }
    public IHighlighting Highlighting { get; }

    /// <summary>The highlighting's own severity, else its class's static one, else the one the settings give its configurable id (not shown where it has none).</summary>
    public Severity GetSeverity(IHighlightingSettingsManager settingsManager, JetBrains.MelbeTra.Psi.IPsiSourceFile sourceFile, JetBrains.Application.Settings.IContextBoundSettingsStore settingsStore)
    {
      if (Highlighting is ICustomSeverityHighlighting custom) return custom.Severity;
      var type = Highlighting.GetType();
      if (System.Reflection.CustomAttributeExtensions.GetCustomAttribute<StaticSeverityHighlightingAttribute>(type) is { } staticSeverity) return staticSeverity.Severity;
      if (System.Reflection.CustomAttributeExtensions.GetCustomAttribute<ConfigurableSeverityHighlightingAttribute>(type) is { } configurable)
        return settingsManager.GetConfigurableSeverity(configurable.ConfigurableSeverityId, sourceFile, settingsStore);
      return Severity.DO_NOT_SHOW;
    }
  }
}
