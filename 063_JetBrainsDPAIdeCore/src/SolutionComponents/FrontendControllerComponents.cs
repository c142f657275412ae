/*
 * Collects fourteen services for the analysis' controller and exposes each one unchanged through a
 * read-only property. They include the locks and threading, settings, statistics, the Rd
 * dispatcher and solution model, the active configuration manager and the monitoring switch. The
 * container fills all of them when it makes this component.
 */
using DPA.Core.Session;
using DPA.Core.ShellComponents;
using JetBrains.Application.changes;
using JetBrains.Application.I18n;
using JetBrains.Application.Processes;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Help;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
  /// <summary>The IDE's services that the analysis' controller scope takes, gathered so that the scope is made from one component.</summary>
  [SolutionComponent]
  public class FrontendControllerComponents
  {
    /// <summary>
    /// Every argument is stored as passed, with no checks, so a null argument would reach whoever
    /// reads the matching property.
    /// </summary>
    public FrontendControllerComponents(IShellLocks shellLocks, IThreading threading, ISettingsStore settingsStore, ISolutionStatistics statistics,
      IDpaUsagesCollector dpaUsagesCollector, IProcessStartInfoPatcher processStartInfoPatcher, ISolution solution, SolutionModel solutionModel,
      RdDispatcher rdDispatcher, ILocalizationEnvProvider localizationEnvProvider, HelpSystem helpSystem, ChangeManager changeManager,
      IActiveConfigurationManager activeConfigurationManager, IIsIdeMonitoringEnabledComponent isMonitoringEnabledComponent)
    {
      ShellLocks = shellLocks;
      Threading = threading;
      SettingsStore = settingsStore;
      Statistics = statistics;
      DpaUsagesCollector = dpaUsagesCollector;
      ProcessStartInfoPatcher = processStartInfoPatcher;
      Solution = solution;
      SolutionModel = solutionModel;
      RdDispatcher = rdDispatcher;
      LocalizationEnvProvider = localizationEnvProvider;
      HelpSystem = helpSystem;
      ChangeManager = changeManager;
      ActiveConfigurationManager = activeConfigurationManager;
      IsMonitoringEnabledComponent = isMonitoringEnabledComponent;
    }

    /// <summary>
    /// The properties are set once in the constructor and never change afterwards, since they have
    /// only getters.
    /// </summary>
    public IShellLocks ShellLocks { get; }
    public IThreading Threading { get; }
    public ISettingsStore SettingsStore { get; }
    public ISolutionStatistics Statistics { get; }
    public IDpaUsagesCollector DpaUsagesCollector { get; }
    public IProcessStartInfoPatcher ProcessStartInfoPatcher { get; }
    public ISolution Solution { get; }
    public SolutionModel SolutionModel { get; }
    public RdDispatcher RdDispatcher { get; }
    public ILocalizationEnvProvider LocalizationEnvProvider { get; }
    public HelpSystem HelpSystem { get; }
    public ChangeManager ChangeManager { get; }
    public IActiveConfigurationManager ActiveConfigurationManager { get; }
    public IIsIdeMonitoringEnabledComponent IsMonitoringEnabledComponent { get; }
  }
}
