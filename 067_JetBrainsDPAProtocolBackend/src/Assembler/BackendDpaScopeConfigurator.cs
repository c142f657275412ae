/*
 * Sets up the solution and processing scopes of the backend DPA pipeline, while the presentation
 * scope is not supported. The solution scope gets storage at the database path, backend settings
 * implementations and a BackendProtocolSolutionService, which receives the solution scope itself
 * as its IProcessingScopeContainer. The processing scope first looks up the protocol processing
 * scope that matches its build configuration. If none is found, setup stops with
 * OperationCanceledException. Otherwise it registers the shared backend components, persistence
 * and setters, plus the per-issue-type services, then builds the setters and finally calls
 * InitBackend.
 */
using System;
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.Assembler;
using DPA.Core.Model;
using DPA.Core.Presentation;
using DPA.Core.Processing;
using DPA.Core.SolutionComponents;
using DPA.Core.Storage;
using DPA.Core.Util.Tasks;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Protocol.Backend.DpaProcessingScope;
using JetBrains.DPA.Protocol.Backend.DpaSolutionScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.Assembler
{
  public class BackendDpaScopeConfigurator : IDpaScopeConfigurator
  {
    /// <summary>
    /// The database path given at construction; every solution scope wraps it in a new
    /// BackendStorageLocation instance.
    /// </summary>
    private FileSystemPath myDatabasePath;

    public BackendDpaScopeConfigurator(FileSystemPath databasePath)
    {
      this.myDatabasePath = databasePath;
    }

    public void SetupSolutionScope(SolutionScope scope, JetBrains.Lifetimes.Lifetime lifetime)
    {
      var builder = scope.Builder;
      builder.TreatOverride<IScopeRunner>().AsCreated<OnPlaceScopeRunner>().AsSingleton(lifetime);
      builder.Treat<IStorageLocation>().AsInstance(new BackendStorageLocation(myDatabasePath));
      builder.Treat<IThresholdSettings>().AsCreated<BackendThresholdSettings>().AsSingleton(lifetime);
      builder.Treat<IOutdateSettings>().AsCreated<BackendOutdateSettings>().AsSingleton(lifetime);
      builder.Treat<IEnableInspectionsSettings>().AsCreated<BackendEnableInspectionsSettings>().AsSingleton(lifetime);
      builder.Treat<IAspAutoDisabledSettings>().AsCreated<BackendAspAutoDisabledSettings>().AsSingleton(lifetime);
      builder.Treat<IFilterSettings>().AsCreated<DpaBackendFilterSettings>().AsSingleton(lifetime);
      // The solution scope is passed explicitly as the IProcessingScopeContainer argument, instead
      // of being resolved from the builder.
      builder.Treat<BackendProtocolSolutionService>().AsIs().UsingArguments(ForParameter.OfType<IProcessingScopeContainer>().UseValue(scope)).AsSingleton(lifetime);
      builder.Build<BackendProtocolSolutionService>(); // trigger construction
    }
    
    public void SetupProcessingScope(ProcessingScope scope, JetBrains.Lifetimes.Lifetime lifetime)
    {
      var builder = scope.Builder;

      var solution = builder.Build<DpaProtocolSolution>();
      var buildConfigurationInfo = builder.Build<BuildConfigurationInfo>();

      // The key is the BuildConfigurationInfo resolved from this processing scope's own builder,
      // so each build configuration binds to its own entry in the solution's ProcessingScopes map.
      if(solution.ProcessingScopes.TryGetValue(buildConfigurationInfo, out var dpaProcessingScope))
      {
        // Before the matched protocol scope is registered, every listed issue collection and
        // SessionInfos is switched to Async.
        dpaProcessingScope.ActualClosureAllocationIssues.Async = true;
        dpaProcessingScope.ActualLohAllocationIssues.Async = true;
        dpaProcessingScope.ActualTopSohAllocationIssues.Async = true;
        dpaProcessingScope.ActualSqlCommandCountIssues.Async = true;
        dpaProcessingScope.ActualSqlRecordCountIssues.Async = true;
        dpaProcessingScope.ActualSqlConnectionCountIssues.Async = true;
        dpaProcessingScope.ActualSqlCommandDurationIssues.Async = true;
        dpaProcessingScope.ActualAspControllerActionDurationIssues.Async = true;
        dpaProcessingScope.ActualAspHandlerDurationIssues.Async = true;
        dpaProcessingScope.ActualAspViewComponentDurationIssues.Async = true;
        dpaProcessingScope.SessionInfos.Async = true;
        builder.Treat<DpaProtocolProcessingScope>().AsInstance(dpaProcessingScope);
      }
      else
      {
        // The exception ends setup at this point, so none of the registrations below are made for
        // a build configuration that has no protocol scope.
        ourLogger.Warn($"no related protocol procesing scopes for {buildConfigurationInfo}");
        throw new OperationCanceledException("Processing scope creation cancelled due to no protocol bound entity");
      }
      
      // The registration helper receives a null prefix.
      string prefix = null;
      SolutionScopeBuilder.RegisterBackendProcessingScopeComponents(scope, lifetime, prefix);
      // ProtocolPersistence and BackendIssueSetter both get the ITaskScheduler tagged with the
      // high-priority token.
      builder.Treat<ProtocolPersistence>()
        .AsIs()
        .UsingArguments(ForParameter.OfType<ITaskScheduler>().UseTag(SchedulerPriorityTokens.SchedulerHighPriorityToken)).AsSingleton(lifetime);
      builder.Treat<BackendCompletionSetter>().AsIs().AsSingleton(lifetime);
      builder.Treat<BackendIssueSetter>().AsIs()
        .UsingArguments(ForParameter.OfType<ITaskScheduler>().UseTag(SchedulerPriorityTokens.SchedulerHighPriorityToken)).AsSingleton(lifetime);

      ProtocolIssueTypeScopesRegistrations.RegisterBackendProcessingScopeIssueComponents(scope, lifetime);
      // This runs after the issue components are registered, so each issue type's
      // IIssueProtocolPersistence can be located through its own scope.
      scope.RegisterIssueTypeServiceLocator<IIssueProtocolPersistence>(lifetime);
      builder.Build<BackendCompletionSetter>(); // trigger construction
      builder.Build<BackendIssueSetter>(); // trigger construction
      // InitBackend runs last, after both setters have been constructed.
      SolutionScopeBuilder.InitBackend(scope);
    }

    public void SetupPresentationScope(PresentationScope scope, JetBrains.Lifetimes.Lifetime lifetime)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Registers TIssueProtocolPersistence as the singleton IIssueProtocolPersistence, but only in
    /// the builder of the given issue type's scope.
    /// </summary>
    public static void RegisterIssueTypeServices<TIssueProtocolPersistence>(ProcessingScope scope,
      JetBrains.Lifetimes.Lifetime lifetime, IssueType issueType) where TIssueProtocolPersistence : IIssueProtocolPersistence
    {
      scope.GetIssueTypeScopeBuilder(issueType).Builder.Treat<IIssueProtocolPersistence>().AsCreated<TIssueProtocolPersistence>().AsSingleton(lifetime);
    }

    private static readonly ILogger ourLogger = Logger.GetLogger<BackendDpaScopeConfigurator>();
  }
}
