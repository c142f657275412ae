/*
 * Evaluates test counts for unit test tree nodes in the background. QueueEvaluate adds nodes and
 * fires a grouping event, which runs PerformEvaluate after a 20 ms quiet period. PerformEvaluate
 * drains the queue one node at a time under the unit test read lock, and fires Evaluated for nodes
 * with tests and for all session nodes. myQueue is the lock for both the queue and the
 * myIsProcessing flag.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.TreeModels.Revised;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.Util;
using JetBrains.Util.Concurrency;
using JetBrains.Util.Utils.Extensions.QueueExtensions;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public class RiderUnitTestNodeEvaluator
  {
    [NotNull]
    public readonly ISignal<IUnitTestTreeNode> Evaluated = new Signal<IUnitTestTreeNode>();

    private readonly Queue<IUnitTestTreeNode> myQueue = new Queue<IUnitTestTreeNode>();
    private readonly UpgradableReadWriteLock myUnitTestLock;
    private readonly FreeThreadedGroupingEvent myGroupingEvent;
    /// <summary>
    /// True while a PerformEvaluate loop is draining the queue. It is read and written only under
    /// the myQueue lock.
    /// </summary>
    private bool myIsProcessing;

    public RiderUnitTestNodeEvaluator(Lifetime lifetime, IShellLocks locks, UpgradableReadWriteLock unitTestLock)
    {
      myUnitTestLock = unitTestLock;
      // Bursts of QueueEvaluate calls are grouped, and the wait is prolonged by each event.
      myGroupingEvent = new FreeThreadedGroupingEvent(lifetime, locks.Tasks, GroupingEventProlongation.EachEvent, 20.Milliseconds());
      myGroupingEvent.Outgoing.Advise(lifetime, _ => PerformEvaluate());
    }

    public bool IsReady()
    {
      lock (myQueue)
      {
        // Returns false while nodes are still queued or the loop is still running, including while
        // the last node is being evaluated.
        return myQueue.Count == 0 && !myIsProcessing;
      }
    }

    public void QueueEvaluate([NotNull] IEnumerable<IUnitTestTreeNode> nodes)
    {
      lock (myQueue)
      {
        myQueue.EnqueueRange(nodes);
      }

      myGroupingEvent.FireIncoming();
    }

    public void Cancel()
    {
      lock (myQueue)
      {
        // Only pending nodes are dropped. A node already dequeued is still evaluated and may still
        // fire.
        myQueue.Clear();
      }
    }

    private void PerformEvaluate()
    {
      lock (myQueue)
      {
        // Only one loop drains the queue at a time. A second trigger returns here, and the running
        // loop picks up its nodes.
        if (myIsProcessing)
          return;
        myIsProcessing = true;
      }
      
      while (true)
      {
        IUnitTestTreeNode node;
        lock (myQueue)
        {
          if (!myQueue.TryDequeue(out node))
          {
            // The flag is cleared under the same lock as the empty check. Nodes queued after this
            // fire a new grouping event, which starts a fresh loop.
            myIsProcessing = false;
            break;
          }
        }

        using (myUnitTestLock.ReadLock.Using())
        {
          // Disposed nodes are skipped without firing.
          if (node.IsDisposed)
            continue;

          node.TestsCount.Evaluate();
          // Ordinary nodes fire only when they contain at least one test. Session nodes also
          // evaluate Result and always fire.
          var needsFire = node.TestsCount.Value > 0;
          if (node is IUnitTestSessionTreeNode sessionNode)
          {
            sessionNode.Result.Evaluate();
            needsFire = true;
          }

          if (needsFire)
            Evaluated.Fire(node);
        }
      }
    }
  }
}
