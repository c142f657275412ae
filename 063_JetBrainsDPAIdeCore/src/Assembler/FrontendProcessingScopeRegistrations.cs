using System;
using DPA.Core.Assembler;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.DPA.Ide.Core.IdeEvents;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using BeatyBit.Armature;

namespace JetBrains.DPA.Ide.Core.Assembler
{
  /// <summary>
  /// The IDE's side of a build configuration's processing: its processing scope in the backend's
  /// protocol, the issues the backend puts there by type, their state and counts, and the services
  /// that show them (highlightings, notifications).
  /// </summary>
  public static class FrontendProcessingScopeRegistrations
  {
    public static void RegisterFrontendProcessingScopeComponents(this ProcessingScope scope, Lifetime lifetime)
    {
      var builder = scope.Builder;
      builder.Treat<DpaProtocolProcessingScope>().AsInstance(new DpaProtocolProcessingScope());
      scope.RegisterFrontendProcessingScopeIssueComponents(lifetime);
      scope.RegisterIssueTypeServiceLocator<IIssueLoader>(lifetime);
      builder.Treat<ScopeProcessingState>().AsIs().AsSingleton(lifetime);
      builder.Treat<FrontendReadyIssuesProvider>().AsIs().AsSingleton(lifetime);
      builder.Treat<IReadyIssuesProvider>().As<FrontendReadyIssuesProvider>();
      builder.Treat<IndicatorIssuesCount>().AsIs().AsSingleton(lifetime);
      builder.Treat<HighlightingService>().AsIs().AsSingleton(lifetime);
      builder.Treat<HighlightingServiceStateUpdater>().AsIs().AsSingleton(lifetime);
      builder.Treat<DpaNotificationsService>().AsIs().AsSingleton(lifetime);
    }

    /// <summary>
    /// Starts the processing in the IDE: the processing scope joins the backend's protocol (the
    /// backend makes its side of it then), and the issues, their state and the services that show
    /// them follow it.
    /// </summary>
    public static void InitFrontend(this ProcessingScope scope, Lifetime lifetime)
    {
      var builder = scope.Builder;
      var solution = builder.Build<DpaProtocolSolution>();
      var protocolScope = builder.Build<DpaProtocolProcessingScope>();
      var scheduler = builder.Build<DpaBackendProtocolScheduler>();
      var configuration = scope.BuildConfigurationInfo;
      builder.Build<FrontendReadyIssuesProvider>();
      builder.Build<IndicatorIssuesCount>();
      builder.Build<HighlightingServiceStateUpdater>();
      builder.Build<DpaNotificationsService>();
      lifetime.Bracket(() => scheduler.Queue(() => solution.ProcessingScopes[configuration] = protocolScope),
        () => scheduler.Queue(() => solution.ProcessingScopes.Remove(configuration)));
    }
  }

  /// <summary>
  /// The issues of a build configuration as the IDE has them: those the backend puts into the
  /// processing scope's maps (each type through its loader), in the state the backend reports.
  /// </summary>
  public class FrontendReadyIssuesProvider : IReadyIssuesProvider
  {
    private static readonly IssueType[] ourIssueTypes =
    {
      IssueType.Closure, IssueType.Loh, IssueType.TopSoh, IssueType.SqlCommandCount, IssueType.SqlRecordCount, IssueType.SqlConnectionCount,
      IssueType.SqlCommandDuration, IssueType.AspControllerActionDuration, IssueType.AspHandlerDuration, IssueType.AspViewComponentDuration
    };

    private readonly DpaProtocolProcessingScope myProtocolScope;
    private readonly DpaBackendProtocolScheduler myScheduler;
    private readonly DictionaryEvents<IssueId, Issue> myActualIssues;

    public FrontendReadyIssuesProvider(DpaProtocolProcessingScope protocolScope, IIssueTypeServiceLocator<IIssueLoader> loaders,
      ScopeProcessingState processingState, DpaBackendProtocolScheduler scheduler, Lifetime lifetime)
    {
      myProtocolScope = protocolScope;
      myScheduler = scheduler;
      myActualIssues = new DictionaryEvents<IssueId, Issue>(lifetime, "IDE issues");
      State = processingState.State;
      foreach (var type in ourIssueTypes) loaders[type].Load(lifetime, myActualIssues);
      protocolScope.ProcessingState.Advise(lifetime, processingState.SetState);
    }

    public IDictionaryEvents<IssueId, Issue> ActualIssues => myActualIssues;

    public IDataProvider<ProcessingState> State { get; }

    public void OutdateIssue(IssueId issueId) => myScheduler.Queue(() => myProtocolScope.OutdateIssue.Fire(issueId));
  }
}
