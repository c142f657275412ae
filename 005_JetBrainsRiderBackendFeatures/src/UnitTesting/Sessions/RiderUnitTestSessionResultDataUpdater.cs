/*
 * Publishes the result record of the currently selected tree node to the protocol session model,
 * batching requests for updates. QueueUpdate fires a grouping event with a 50 ms window. Its
 * outgoing signal runs UpdateResultData on the main thread. That method takes the first selected
 * node id and converts it under the unit test read lock, or publishes null when nothing is
 * selected.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Logging;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.Concurrency;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Sessions
{
  public class RiderUnitTestSessionResultDataUpdater
  {
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly IShellLocks myLocks;
    [NotNull] private readonly IUnitTestSession mySession;
    [NotNull] private readonly RiderUnitTestSessionResultDataConverter mySessionResultDataConverter;
    [NotNull] private readonly RiderUnitTestTreeHost myTreeHost;
    [NotNull] private readonly RdUnitTestSession myRdSession;
    [NotNull] private readonly GroupingEvent myGroupingEvent;
    [NotNull] private readonly HotspotWatchdog myHotspotWatchdog;

    public RiderUnitTestSessionResultDataUpdater(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] IShellLocks locks,
      [NotNull] IUnitTestSession session, [NotNull] RiderUnitTestSessionResultDataConverter sessionResultDataConverter,
      [NotNull] RiderUnitTestTreeHost treeHost, [NotNull] RdUnitTestSession rdSession)
    {
      myLogger = logger;
      myLocks = locks;
      mySession = session;
      mySessionResultDataConverter = sessionResultDataConverter;
      myTreeHost = treeHost;
      myRdSession = rdSession;
      // The watchdog measures each conversion in UpdateResultData, using the interval and time
      // limit given here.
      myHotspotWatchdog = new HotspotWatchdog(lifetime, logger, "UnitTestResultDataUpdateWatchdog").WithTimeLimitOnInterval(500.Milliseconds(), 5.Second());
      
      // QueueUpdate calls that arrive close together are grouped over 50 ms before
      // UpdateResultData runs, for as long as the lifetime lasts.
      myGroupingEvent = myLocks.CreateGroupingEvent(lifetime, "UnitTestResultDateUpdateEvent", 50.Milliseconds());
      myGroupingEvent.Outgoing.Advise(lifetime, UpdateResultData);
    }

    [PublicAPI]
    public void QueueUpdate()
    {
      myGroupingEvent.FireIncoming();
    }

    private void UpdateResultData()
    {
      myLocks.AssertMainThread();
      
      myLogger.Trace($"{nameof(UpdateResultData)}");

      RdUnitTestResultData resultData;

      // When the selection is missing or empty, the published result data is set to null and
      // nothing is converted.
      if (myRdSession.TreeDescriptor.SelectedNodes.Maybe.ValueOrDefault is not {} selectedNodesIds
          || selectedNodesIds.IsEmpty())
      {
        resultData = null;
      }
      else
      {
        // If no node is found, the pair falls back to (-1, null), and the converter answers a null
        // node with its shared failed record.
        using (myHotspotWatchdog.Measure())
        using (UT.ReadLock())
        {
          (int nodeId, IUnitTestTreeNode selectedNode) = GetSelectedNode(selectedNodesIds) ?? (-1, null);
          resultData = mySessionResultDataConverter.ConvertResultData(nodeId, selectedNode, mySession);
        }
      }

      myRdSession.ResultData.SetValue(resultData);
    }

    [CanBeNull]
    private (int, IUnitTestTreeNode)? GetSelectedNode([CanBeNull] List<int> ids)
    {
      if (ids is null)
        return null;

      // Only the first selected id is used, paired with whatever the tree host returns for it. An
      // empty list would give a default tuple rather than null, but the caller has already
      // excluded that case.
      return (from id in ids select (id, myTreeHost.GetItemById<IUnitTestTreeNode>(id))).FirstOrDefault();
    }
  }
}
