/*
 * Collects eight solution-level services by constructor injection and exposes each one as a
 * read-only property. Code that builds the solution scope can then take this one component instead
 * of each service.
 */
using DPA.Core.Session;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Caches;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
  /// <summary>The IDE's services that the analysis' solution scope takes, gathered so that the scope is made from one component.</summary>
  [SolutionComponent]
  public class ContainerComponents
  {
    /// <summary>
    /// The container supplies every argument when it makes this component, and each is stored as
    /// passed. Adding a dependency means adding a parameter and a matching property.
    /// </summary>
    public ContainerComponents(ISolution solution, IShellLocks shellLocks, ISettingsStore settingsStore, ISolutionCaches solutionCaches,
      DpaModelContainer dpaModelContainer, INotificationsPublisher notificationsPublisher, SolutionScopeComponent solutionScopeComponent,
      ISolutionStatistics statistics)
    {
      Solution = solution;
      ShellLocks = shellLocks;
      SettingsStore = settingsStore;
      SolutionCaches = solutionCaches;
      DpaModelContainer = dpaModelContainer;
      NotificationsPublisher = notificationsPublisher;
      SolutionScopeComponent = solutionScopeComponent;
      Statistics = statistics;
    }

    public ISolution Solution { get; }
    public IShellLocks ShellLocks { get; }
    public ISettingsStore SettingsStore { get; }
    public ISolutionCaches SolutionCaches { get; }
    public DpaModelContainer DpaModelContainer { get; }
    public INotificationsPublisher NotificationsPublisher { get; }
    public SolutionScopeComponent SolutionScopeComponent { get; }
    public ISolutionStatistics Statistics { get; }
  }
}
