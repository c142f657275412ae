using System.Threading;
using BeatyBit.Armature;
using DPA.Core.Processing;
using DPA.Core.Processing.Impl;
using DPA.Core.Session;
using DPA.Core.Storage;
using DPA.Core.Storage.CollectorStorage;
using DPA.Core.Storage.Impl;
using DPA.Core.Processing.Impl.SuspicionMatcherService;
using DPA.Core.Session.Impl.Inspections;
using DPA.Core.Util.Tasks;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;

namespace DPA.Core.Assembler
{
  /// <summary>The registrations of a processing scope that every host shares.</summary>
  public static class SolutionScopeBuilder
  {
    /// <summary>
    /// Registers the processing of a build configuration's issues: the schedulers by priority, the
    /// storage of its issues (its maps named after the prefix, by default the configuration's uid),
    /// the filtering, the exclusions and the issues ready to show.
    /// </summary>
    public static void RegisterBackendProcessingScopeComponents(this ProcessingScope scope, Lifetime lifetime, string prefix)
    {
      var builder = scope.Builder;
      prefix ??= scope.BuildConfigurationInfo.Identity.Uid + ".";
      builder.Treat<IProcessingStatisticsCollector>().AsCreated<DpaProcessingStatistics>().AsSingleton(lifetime);
      builder.Treat<PrioritySchedulers>().AsIs().AsSingleton(lifetime);
      builder.Treat<ITaskScheduler>(SchedulerPriorityTokens.SchedulerLowPriorityToken).AsCreatedWith<PrioritySchedulers>(s => s.Low);
      builder.Treat<ITaskScheduler>(SchedulerPriorityTokens.SchedulerHighPriorityToken).AsCreatedWith<PrioritySchedulers>(s => s.High);
      builder.Treat<ITaskScheduler>(SchedulerPriorityTokens.SchedulerUrgentPriorityToken).AsCreatedWith<PrioritySchedulers>(s => s.Urgent);
      builder.Treat<ITaskScheduler>().AsCreatedWith<PrioritySchedulers>(s => s.Low);
      builder.Treat<IIssueStorage>().AsCreated<IssueStorage>().UsingArguments(prefix).AsSingleton(lifetime);
      builder.Treat<IIssuesFilterService>().AsCreated<IssuesFilterService>().AsSingleton(lifetime);
#pragma warning disable CS0618
      builder.Treat<IIssuesExcludeService>().AsCreated<IssuesExcludeService>().AsSingleton(lifetime);
#pragma warning restore CS0618
      builder.Treat<IReadyIssuesProvider>().AsCreated<ReadyIssuesProvider>().AsSingleton(lifetime);
      builder.Treat<CompletionSource>().AsIs().AsSingleton(lifetime);
      builder.Treat<ICompletionSource>().As<CompletionSource>();
      builder.Treat<ICollectorParametersService>().AsCreated<CollectorParametersService>().AsSingleton(lifetime);
      builder.Treat<IssuePersistenceHelper>().AsIs().AsSingleton(lifetime);
      builder.Treat<SuspicionMatcher>().AsIs().AsSingleton(lifetime);
    }

    /// <summary>
    /// Starts the processing: the exclusions are loaded, after which the issues flow; the issues
    /// stored in an earlier run are loaded on the processing scheduler, where issues are handled.
    /// </summary>
    public static void InitBackend(this ProcessingScope scope)
    {
#pragma warning disable CS0618
      scope.Builder.Build<IIssuesExcludeService>().LoadMutedIssues(CancellationToken.None);
#pragma warning restore CS0618
      scope.Builder.Build<IReadyIssuesProvider>();
      scope.Builder.Build<ITaskScheduler>().ScheduleWithGlobalLifetime(_ => scope.Builder.Build<SuspicionMatcher>(), "Load stored issues");
    }
  }
}
