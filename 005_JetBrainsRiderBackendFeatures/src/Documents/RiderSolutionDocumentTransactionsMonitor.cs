/*
 * Tracks how deeply document transaction commits are nested and publishes the title of the
 * outermost one on the CommittingTransaction protocol property. The property is reset to null when
 * the depth returns to zero. Both commit handlers assert the main thread. While any suspension
 * from SuspendSynchronization is active, both handlers return early and neither count nor send
 * anything.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel.Transactions;
using JetBrains.ProjectModel;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.ProjectModel.Properties.Common;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Documents;

[SolutionComponent]
public class RiderSolutionDocumentTransactionsMonitor
{
  private readonly ILogger myLogger;
  /// <summary>
  /// Nesting depth of commits currently in progress, counted only while no suspension is active.
  /// </summary>
  private int myTransactionLvl;
  /// <summary>
  /// Number of active suspensions; each one is released when its lifetime ends.
  /// </summary>
  private int mySuspend;

  /// <summary>
  /// Calls can nest: each call adds one suspension, and the matching lifetime termination removes
  /// it.
  /// </summary>
  public void SuspendSynchronization(Lifetime lifetime, string reason)
  {
    myLogger.Verbose($"Begin suspending pumping during transaction `{reason}`");
    Assertion.Assert(mySuspend >= 0, "mySuspend > 0");
    mySuspend++;

    lifetime.OnTermination(() =>
    {
      Assertion.Assert(mySuspend > 0, "mySuspend > 0");
      mySuspend--;
      myLogger.Verbose($"End suspending pumping during transaction `{reason}`");
    });
  }

  public RiderSolutionDocumentTransactionsMonitor(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] DocumentTransactionManager manager, [NotNull] IThreading locks, ISolution solution)
  {
    myLogger = logger;
    var committingTransaction = solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel().CommittingTransaction;
    mySuspend = 0;

    manager.BeforeTransactionCommit.Advise(lifetime, () =>
    {
      var tr = manager.CurrentTransaction;
      // Uses "unknown" as the title when no current transaction exists.
      var title = tr != null ? tr.CommandName : "unknown";
      myLogger.Verbose($"Started transaction {title} [Count: {myTransactionLvl}]");

      locks.AssertMainThread();

      if (mySuspend != 0)
      {
        myLogger.Verbose("Suspended pumping during transaction.");
        return;
      }

      Assertion.Assert(myTransactionLvl >= 0, "myUnderCommiting >= 0");
      // For nested commits, the outer commit sends its title and the depth becomes 1, and the
      // inner commit raises it to 2 without sending. The inner finish lowers it to 1, and the
      // outer finish lowers it to 0 and sends null.
      if (myTransactionLvl == 0)
      {
        myLogger.Verbose("Send CommittingTransaction=true");
        committingTransaction.SetValue(title);
      }

      myTransactionLvl++;
    });

    manager.AfterTransactionCommit.Advise(lifetime, () =>
    {
      myLogger.Verbose($"Finished transaction [Count: {myTransactionLvl}]");
      locks.AssertMainThread();

      if (mySuspend != 0)
      {
        myLogger.Verbose("Suspended pumping during transaction.");
        return;
      }

      myTransactionLvl--;
      Assertion.Assert(myTransactionLvl >= 0, "myUnderCommiting >= 0");
      if (myTransactionLvl == 0)
      {
        myLogger.Verbose("Send CommittingTransaction=false");
        committingTransaction.SetValue((string) null);
      }
    });
  }
}
