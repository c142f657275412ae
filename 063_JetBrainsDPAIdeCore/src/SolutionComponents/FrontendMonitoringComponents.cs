/*
 * Collects six services for the monitoring scope and exposes each one through a read-only property
 * set once in the constructor. They include navigation by fully qualified name, the symbol cache,
 * and the filter and calculated settings.
 */
using DPA.Core.SolutionComponents;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Caches;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
  /// <summary>The IDE's services that the monitoring's scope takes, gathered so that the scope is made from one component.</summary>
  [SolutionComponent]
  public class FrontendMonitoringComponents
  {
    /// <summary>
    /// The container supplies every argument when it makes this solution component, and each one is
    /// stored without checks.
    /// </summary>
    public FrontendMonitoringComponents(IMonitoringUsagesCollector monitoringUsagesCollector, FqnNavigator fqnNavigator, ISymbolCache symbolCache,
      IFilterSettings filterSettings, ICalculatedSettingsSchema calculatedSettingsSchema, ISolutionCaches solutionCaches)
    {
      MonitoringUsagesCollector = monitoringUsagesCollector;
      FqnNavigator = fqnNavigator;
      SymbolCache = symbolCache;
      FilterSettings = filterSettings;
      CalculatedSettingsSchema = calculatedSettingsSchema;
      SolutionCaches = solutionCaches;
    }

    public IMonitoringUsagesCollector MonitoringUsagesCollector { get; }
    public FqnNavigator FqnNavigator { get; }
    public ISymbolCache SymbolCache { get; }
    public IFilterSettings FilterSettings { get; }
    public ICalculatedSettingsSchema CalculatedSettingsSchema { get; }
    public ISolutionCaches SolutionCaches { get; }
  }
}
