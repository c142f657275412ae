/*
 * Registers the IDE's own implementations in the analysis' scopes, each as a singleton that ends
 * with the lifetime passed in. The processing scope gets nothing. Classes registered AsIs stand
 * for themselves. The subscriptions and the content activator are built during setup, so they
 * start working at once.
 */
using System;
using DPA.Core.Assembler;
using DPA.Core.DataCollector;
using DPA.Core.Orchestration;
using DPA.Core.Presentation.Impl;
using DPA.Core.Settings;
using DPA.Core.Session;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Ide.Core.DpaSolutionScope;
using JetBrains.DPA.Ide.Core.IdeEvents;
using JetBrains.DPA.Ide.Core.Presentation;
using JetBrains.DPA.Ide.Rider.DpaPresentationScope;
using JetBrains.DPA.Ide.Rider.DpaSolutionScope;
using JetBrains.Lifetimes;
using BeatyBit.Armature;

namespace JetBrains.DPA.Ide.Rider.Assembler
{
  /// <summary>The IDE's own services in the analysis' scopes: the collector's mode it chose, its tool window, status bar and call stack view, and its usage statistics.</summary>
  public class RiderFrontendDpaScopeConfigurator : IDpaScopeConfigurator
  {
    public void SetupSolutionScope(SolutionScope scope, Lifetime lifetime)
    {
      var builder = scope.Builder;
      // Treat maps the interface to the Rider class, so anything built from this scope that asks
      // for the interface gets the one instance.
      builder.Treat<ICollectorControllerMode>().AsCreated<RiderCollectorControllerMode>().AsSingleton(lifetime);
      builder.Treat<IToolWindowActivator>().AsCreated<RiderToolWindowActivator>().AsSingleton(lifetime);
      builder.Treat<IStacktracePresenter>().AsCreated<RiderStacktracePresenter>().AsSingleton(lifetime);
      builder.Treat<IStatusBarInfoPresenter>().AsCreated<RiderStatusBarInfoPresenter>().AsSingleton(lifetime);
      builder.Treat<RiderFrontendStatisticsSubscription>().AsIs().AsSingleton(lifetime);
      // Built here so that the subscription exists from setup on, instead of waiting for something
      // to ask for it.
      builder.Build<RiderFrontendStatisticsSubscription>();
    }

    public void SetupProcessingScope(ProcessingScope scope, Lifetime lifetime)
    {
    }

    /// <summary>
    /// The tool window's tabs, made the first time the window shows, and the highlightings' state and
    /// switch bound to the IDE's model.
    /// </summary>
    public void SetupPresentationScope(PresentationScope scope, Lifetime lifetime)
    {
      var builder = scope.Builder;
      builder.Treat<IHighlightingSettingsService>().AsCreated<HighlightingSettingsService>().AsSingleton(lifetime);
      builder.Treat<ModifiedRangeStorage>().AsIs().AsSingleton(lifetime);
      builder.Treat<AllocationIssuesToolWindow>().AsIs().AsSingleton(lifetime);
      builder.Treat<SqlIssuesToolWindow>().AsIs().AsSingleton(lifetime);
      builder.Treat<AspIssuesToolWindow>().AsIs().AsSingleton(lifetime);
      builder.Treat<ThresholdsToolWindow>().AsIs().AsSingleton(lifetime);
      // Each Lazy builds its window through the builder the first time its Value is read and then
      // keeps it. Since the window is registered as a singleton, it is the same instance that a
      // direct build would give.
      builder.Treat<Lazy<AllocationIssuesToolWindow>>().AsInstance(new Lazy<AllocationIssuesToolWindow>(() => builder.Build<AllocationIssuesToolWindow>()));
      builder.Treat<Lazy<SqlIssuesToolWindow>>().AsInstance(new Lazy<SqlIssuesToolWindow>(() => builder.Build<SqlIssuesToolWindow>()));
      builder.Treat<Lazy<AspIssuesToolWindow>>().AsInstance(new Lazy<AspIssuesToolWindow>(() => builder.Build<AspIssuesToolWindow>()));
      builder.Treat<Lazy<ThresholdsToolWindow>>().AsInstance(new Lazy<ThresholdsToolWindow>(() => builder.Build<ThresholdsToolWindow>()));
      builder.Treat<HighlightingsSettingsSubscription>().AsIs().AsSingleton(lifetime);
      builder.Treat<RiderToolWindowContentActivator>().AsIs().AsSingleton(lifetime);
      // Built last, after every type they may need has been registered.
      builder.Build<HighlightingsSettingsSubscription>();
      builder.Build<RiderToolWindowContentActivator>();
    }
  }
}
