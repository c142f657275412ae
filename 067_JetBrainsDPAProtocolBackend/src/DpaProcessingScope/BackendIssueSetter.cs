/*
 * Feeds ready issues from the core processing pipeline into per-type protocol persistence and
 * mirrors the processing state into the protocol. The constructor stores its collaborators,
 * switches the state provider to the main thread, subscribes to add and remove events of actual
 * issues on the bind-data scheduler, binds state into the processing scope's property, and
 * registers OutdateIssue as the scope's outdate callback. Each issue is routed to the persistence
 * service chosen by its issue type.
 */
using System;
using DPA.Core.Assembler;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Processing;
using DPA.Core.Util.Tasks;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Tasks;
using JetBrains.DataFlow;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Impl;

namespace JetBrains.DPA.Protocol.Backend.DpaProcessingScope
{
  [UsedImplicitly]
  public class BackendIssueSetter
  {
    private readonly IReadyIssuesProvider myReadyIssuesProvider;
    [NotNull]
    private readonly ITaskScheduler myBindDataScheduler;
    /// <summary>
    /// Indexed by issue type, so each type has its own persistence target.
    /// </summary>
    private readonly IIssueTypeServiceLocator<IIssueProtocolPersistence> myIssueProtocolPersistenceServiceLocator;

    public BackendIssueSetter(DpaProtocolProcessingScope dpaProtocolProcessingScope,
      IReadyIssuesProvider readyIssuesProvider, ProtocolPersistence protocolPersistence,
      [NotNull] ITaskScheduler bindDataScheduler,
      IIssueTypeServiceLocator<IIssueProtocolPersistence> issueProtocolPersistenceServiceLocator, Lifetime lifetime)
    {
      myReadyIssuesProvider = readyIssuesProvider;
      myBindDataScheduler = bindDataScheduler;
      myIssueProtocolPersistenceServiceLocator = issueProtocolPersistenceServiceLocator;
      State = readyIssuesProvider.State.SwitchToMainThread();
      BindIssues(lifetime);
      // When the lifetime ends, the scope's processing state is reset to default(ProcessingState),
      // since no default is passed.
      Bind(lifetime, State, dpaProtocolProcessingScope.ProcessingState);
      // Lets the processing scope outdate an issue by id through this class until the lifetime
      // ends.
      dpaProtocolProcessingScope.SetReadyOutdateIssuesFunctor(lifetime, OutdateIssue);
    }

    private void BindIssues(Lifetime lifetime)
    {

      lifetime
        .TryBracket(
          () =>
          {
            // The subscription gets its own lifetime, apart from the outer one, so it can stay
            // active after the outer lifetime ends, until the delayed terminate below runs.
            var subscriptionLifetimeDefinition = Lifetime.Define("BackendIssueSetter.BindIssues");
            var taskLifetime = new AsyncLifetime(lifetime, "BackendIssueSetter.BindIssues");
            // The subscription is made on the bind-data scheduler; AddIssue and RemoveIssue assert
            // that they run on that scheduler's thread.
            myBindDataScheduler.Schedule(taskLifetime, e =>
            {
              myReadyIssuesProvider.ActualIssues.AddRemove.Advise(subscriptionLifetimeDefinition.Lifetime, args =>
              {
                if (args.IsAdding)
                  AddIssue(args.Value.Value);
                else
                  RemoveIssue(args.Value.Value);
              });
            });
            // TryBracket hands this definition to the closing action when the outer lifetime
            // terminates.
            return subscriptionLifetimeDefinition;
          },
          lt =>
          {
            // skipping active messages from assembler
            myBindDataScheduler.ScheduleWithGlobalLifetime(_ =>
            {
              // After the outer lifetime ends, the subscription stays alive for another 5000 ms on
              // a globally lived task before it is terminated.
              System.Threading.Thread.Sleep(5000);
              lt.Terminate();
            }, "terminate BackendIssueSetter.BindIssues");
          });
    }

    private static void Bind<T>(in Lifetime lifetime, IDataProvider<T> source, RdProperty<T> destination,
      T defaultValue = default(T))
    {
      // Registered before subscribing, so on termination the destination falls back to
      // defaultValue.
      lifetime.OnTermination(() => destination.Value = defaultValue);
      source.Subscribe(lifetime, state => destination.Value = state);
    }

    private void AddIssue(Issue issue)
    {
      myBindDataScheduler.SchedulerManager.AssertCurrentThread();
      myIssueProtocolPersistenceServiceLocator[issue.Type].AddIssue(issue);
    }

    private void RemoveIssue(Issue issue)
    {
      myBindDataScheduler.SchedulerManager.AssertCurrentThread();
      // Removal goes by IssueId only, not by the whole issue.
      myIssueProtocolPersistenceServiceLocator[issue.Type].RemoveIssue(issue.IssueId);
    }

    public IDataProvider<ProcessingState> State { get; }

    /// <summary>
    /// Registered as the processing scope's outdate functor; forwards the id to the ready issues
    /// provider.
    /// </summary>
    public void OutdateIssue(IssueId issueId)
    {
      myReadyIssuesProvider.OutdateIssue(issueId);
    }
  }


}
