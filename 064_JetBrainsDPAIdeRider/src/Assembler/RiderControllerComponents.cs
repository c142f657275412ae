/*
 * Gathers nine solution-level services for the Rider controller side into one injected object, so
 * a consumer can take a single dependency. The constructor only stores what it receives and every
 * property is get-only, so the set is fixed once the component exists.
 */
using System.Collections.Generic;
using System.Linq;
using DPA.Core.ControllerScope;
using DPA.Core.Session;
using DPA.Core.SolutionComponents.DPA;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Help;
using JetBrains.DPA.Ide.Core;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.DPA.Ide.Rider.Assembler
{
  [SolutionComponent(Instantiation.LegacyDefault)]
  public class RiderControllerComponents
  {
    public RiderControllerComponents(IShellLocks shellLocks, DpaModelContainer dpaModelContainer,
      PrioritySchedulers prioritySchedulers,
      IEnumerable<IProcessorFacadeProvider> processorFacadeProviders,
      IPresentationCollectorHostProvider etwHostControllerProvider, INotificationsPublisher notificationsPublisher,
      ISettingsStore settingsStore, HelpSystem helpSystem, ISolutionStatistics statistics)
    {
      // The provider sequence is copied into an array here, so the enumerable is walked once and
      // later readers all see the same fixed set.
      ProcessorFacadeProviders = processorFacadeProviders.ToArray();
      PrioritySchedulers = prioritySchedulers;
      ShellLocks = shellLocks;
      DpaModelContainer = dpaModelContainer;
      // The parameter named for an ETW host controller is the object exposed as
      // PresentationCollectorHostProvider; the two names refer to one instance.
      PresentationCollectorHostProvider = etwHostControllerProvider;
      NotificationsPublisher = notificationsPublisher;
      SettingsStore = settingsStore;
      HelpSystem = helpSystem;
      Statistics = statistics;
    }

    public IProcessorFacadeProvider[] ProcessorFacadeProviders { get; }
    public PrioritySchedulers PrioritySchedulers { get; }
    public IShellLocks ShellLocks { get; }
    public DpaModelContainer DpaModelContainer { get; }
    public IPresentationCollectorHostProvider PresentationCollectorHostProvider { get; }

    public INotificationsPublisher NotificationsPublisher { get; }

    public ISettingsStore SettingsStore { get; }

    public HelpSystem HelpSystem { get; }

    public ISolutionStatistics Statistics { get; }
  }
}
